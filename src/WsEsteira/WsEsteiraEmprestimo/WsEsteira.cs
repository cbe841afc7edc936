using System;

namespace TELVOVIO.BPOServ.WsEsteiraEmprestimo
{
    /// <summary>
    /// Cliente do serviço web da esteira de propostas de empréstimo.
    /// </summary>
    public class WsEsteira
    {
        #region Propriedades

        /// <summary>
        /// Endereço do serviço.
        /// </summary>
        public string Url { get; set; }

        #endregion

        #region Metodos

        /// <summary>
        /// Pede à esteira a ação sobre a proposta.
        /// </summary>
        public ResponseEsteira AcionarEsteira(string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, TipoAcaoEsteira pTipoAcao)
        {
            string strMensagemErro;
            ResponseEsteira objResposta = new ResponseEsteira();
            objResposta.StatusProcessamento = new StatusProcessamento();
            objResposta.StatusProcessamento.Status = SoapEsteira.Chamar(Url, "AcionarEsteira", pUsuario, pSenha, pNumeroProposta, pObservacao, pTipoAcao.ToString(), out strMensagemErro);
            objResposta.StatusProcessamento.MensagemErro = strMensagemErro;
            return objResposta;
        }

        #endregion
    }
}
