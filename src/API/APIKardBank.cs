using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOServ.API
{
    /// <summary>
    /// Cliente da API da KardBank (URL e credenciais nas configurações KardBankURL, KardBankUsuario
    /// e KardBankSenha).
    /// </summary>
    public class APIKardBank
    {
        #region Variaveis Privadas

        private static readonly HttpClient _http = new HttpClient();

        #endregion

        #region Metodos

        /// <summary>
        /// Consulta a autorização do Auxílio Brasil da proposta pelo seu id externo. Retorno nulo
        /// quando a KardBank não conhece o id; resposta de erro (credenciais...) gera exceção.
        /// </summary>
        public KardBankResponseConsultaAutorizacaoAuxilioBrasil ConsultarAutorizacaoAuxilioBrasil(string pIDExterno)
        {
            string strUrl = ConfigurationManager.AppSettings["KardBankURL"].TrimEnd('/') + "/auxiliobrasil/autorizacao/" + Uri.EscapeDataString(pIDExterno ?? string.Empty);
            string strCredenciais = ConfigurationManager.AppSettings["KardBankUsuario"] + ":" + ConfigurationManager.AppSettings["KardBankSenha"];

            using (HttpRequestMessage objRequisicao = new HttpRequestMessage(HttpMethod.Get, strUrl))
            {
                objRequisicao.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(strCredenciais)));

                using (HttpResponseMessage objResposta = _http.SendAsync(objRequisicao).GetAwaiter().GetResult())
                {
                    string strCorpo = objResposta.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                    if (!objResposta.IsSuccessStatusCode)
                    {
                        throw new Exception("KardBank respondeu " + (int)objResposta.StatusCode + ": " + strCorpo);
                    }

                    return JsonConvert.DeserializeObject<KardBankResponseConsultaAutorizacaoAuxilioBrasil>(strCorpo);
                }
            }
        }

        #endregion
    }
}
