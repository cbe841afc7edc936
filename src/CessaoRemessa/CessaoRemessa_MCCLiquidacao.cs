/*
 * Turns the liquidation rows for a date range into one MCC remittance, posts it to the MCC
 * send-file API and stores the outcome on each row. ProcessarCessaoRemessa drives the flow: it
 * queries the rows, builds the nested remittance objects, rewrites the serialized XML and writes a
 * copy to disk. It then wraps the XML in a JSON envelope and sends it through ExecutarMethodPOST,
 * which logs both the request and the raw response. The query result is walked twice, once to
 * build titles and once to save each row's status, so both passes cover the same rows. An API
 * rejection is saved on every row before the method throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOCartao.BLL;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Util;
using Newtonsoft.Json;

namespace TELVOVIO.BPOServ.CessaoRemessa
{
    public class CessaoRemessa_MCCLiquidacao
    {
        /// <summary>
        /// Returns normally only when the API accepted the batch or the query found no rows. XML or
        /// file errors and API rejections end in an exception.
        /// </summary>
        public void ProcessarCessaoRemessa(Servico pServico)
        {
            BoCessaoMCC objBoCessaoMCC = new BoCessaoMCC();
            BoFIDC objBoFIDC = new BoFIDC();
            BoBanco objBoBanco = new BoBanco();
            // ChaveExterna and ChaveExterna2 must parse as dates, because they bound the query;
            // text that is not a date throws a FormatException here.
            DataSet retorno = objBoCessaoMCC.ConsultarOperacaoLiquidacaoMCC(Convert.ToDateTime(pServico.ChaveExterna), Convert.ToDateTime(pServico.ChaveExterna2));

            // With no rows, nothing is built, written, posted or stored, and no exception is
            // raised.
            if (retorno.Tables[0].Rows.Count > 0)
            {
                // Every level of the tree is created before the loop, because the loop adds titles
                // through Liquidacoes.Liquidacao.Cedente.Titulos.Titulo and a missing level would
                // throw a NullReferenceException.
                MCCLiquidacaoRemessa objDMLMCCLiquidacaoRemessa = new MCCLiquidacaoRemessa();
                objDMLMCCLiquidacaoRemessa.Liquidacoes = new MCCLiquidacaoRemessa_Liquidacoes();
                objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao = new MCCLiquidacaoRemessa_Liquidacoes_Liquidacao();
                objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente = new MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente();
                objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos = new MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente_Titulos();
                objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos.Titulo = new List<MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>();
                objDMLMCCLiquidacaoRemessa.Identificacao = "LAYOUT002";
                objDMLMCCLiquidacaoRemessa.DataGeracao = DateTime.Now.Date.ToString("dd/MM/yyyy");
                objDMLMCCLiquidacaoRemessa.CNPJCustodiante = "22.610.500/0001-88";
                TELVOVIO.BPOBack.DML.FIDC objDMLFIDC = null;
                // Parametros supplies the MCC token and base URL that are used after the XML is
                // built.
                Parametros parametros = new BoParametros().ConsultarParametros();
                int count = 0;
                int intBanco = 0;

                foreach (DataRow row in retorno.Tables[0].Rows)
                {
                    if (count == 0)
                    {
                        // The row's bank and FIDC codes fill the fund, the originator CNPJ and the
                        // cedente, which is always a legal person ("J") with the bank's CNPJ and
                        // name.
                        intBanco = (Convert.ToInt32(row["OPCODBANCO"]));
                        objDMLFIDC = objBoFIDC.ConsultarFIDC(Convert.ToInt32(row["CSCODFIDC"]));

                        objDMLMCCLiquidacaoRemessa.Fundo = new MCCLiquidacaoRemessa_Fundo();
                        objDMLMCCLiquidacaoRemessa.Fundo.Nome = objDMLFIDC.Nome;
                        objDMLMCCLiquidacaoRemessa.Fundo.CNPJ = objDMLFIDC.CNPJ;

                        TELVOVIO.BPOBack.DML.Banco objBanco = objBoBanco.ConsultarBanco(intBanco);

                        objDMLMCCLiquidacaoRemessa.CNPJOriginador = objBanco.CNPJ;

                        objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.TipoPessoaMF = "J";
                        objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.CPFCNPJ = objBanco.CNPJ;
                        objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Nome = objBanco.NomeBanco;
                    }

                    MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo objDMLMCCRemessaAquisicaoTitulo = new MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo();
                    objDMLMCCRemessaAquisicaoTitulo.Sacado = new MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado();
                    objDMLMCCRemessaAquisicaoTitulo.Sacado.TipoPessoaMF = System.Convert.ToString(row["CLTPFJ"]);
                    objDMLMCCRemessaAquisicaoTitulo.Sacado.CPFCNPJ = System.Convert.ToString(row["CLCPF"]);
                    objDMLMCCRemessaAquisicaoTitulo.Sacado.Nome = System.Convert.ToString(row["CLNOMECLI"]);
                    objDMLMCCRemessaAquisicaoTitulo.TipoAtivo = "04"; //Duplicata
                    objDMLMCCRemessaAquisicaoTitulo.NumeroTitulo = System.Convert.ToString(row["CMIDUNICO"]);
                    // Operation number plus the installment number padded to three digits, e.g.
                    // OPOPERCONS 12345 and PANRPARC 7 give "12345-007". PadLeft never truncates,
                    // so installment 1234 stays "1234".
                    objDMLMCCRemessaAquisicaoTitulo.NumeroControleParticipante = System.Convert.ToString(row["OPOPERCONS"])  + "-" + System.Convert.ToString(row["PANRPARC"]).PadLeft(3,'0');
                    // Same suffix rule, but built on the contract operation number CONROPER.
                    objDMLMCCRemessaAquisicaoTitulo.NumeroDocumento = System.Convert.ToString(row["CONROPER"]) + "-" + System.Convert.ToString(row["PANRPARC"]).PadLeft(3, '0');
                    objDMLMCCRemessaAquisicaoTitulo.CMC7 = string.Empty;
                    objDMLMCCRemessaAquisicaoTitulo.DataVencimento = Convert.ToDateTime(row["PADTVCTO"]).ToString("dd/MM/yyyy");
                    objDMLMCCRemessaAquisicaoTitulo.ValorNominal = Convert.ToDouble(row["PAVLRPARC"]);
                    objDMLMCCRemessaAquisicaoTitulo.DataLiquidacao = Convert.ToDateTime(row["PADTMOV"]).ToString("dd/MM/yyyy");
                    objDMLMCCRemessaAquisicaoTitulo.ValorLiquidacao = Convert.ToDouble(row["PAVLRMOV"]);

                    // A PADTLIQ equal to Constantes.DataIndeterminada is treated as a partial
                    // movement: form "03", with a residual balance.
                    if (Convert.ToDateTime(row["PADTLIQ"]).Date == Constantes.DataIndeterminada)
                    {
                        objDMLMCCRemessaAquisicaoTitulo.FormaLiquidacao = "03";
                        // Residual is nominal minus the amount moved, rounded to cents, e.g.
                        // 150.00 − 100.25 = 49.75.
                        objDMLMCCRemessaAquisicaoTitulo.ValorResidual = Math.Round(objDMLMCCRemessaAquisicaoTitulo.ValorNominal - objDMLMCCRemessaAquisicaoTitulo.ValorLiquidacao, 2);
                    }
                    else
                    {
                        // Form "01" sets no residual, so that field keeps whatever value the new
                        // title object starts with.
                        objDMLMCCRemessaAquisicaoTitulo.FormaLiquidacao = "01";
                    }

                    objDMLMCCLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos.Titulo.Add(objDMLMCCRemessaAquisicaoTitulo);
                }

                // One XML copy per run, named with the service id and a second-resolution
                // timestamp; File.CreateText overwrites an existing file with the same name.
                string CaminhoArquivo = @"C:\BPO\LOG\RemessaMCC\" + System.Convert.ToString(pServico.IDServico) + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".xml";
                string xml = string.Empty;


                //gerando  o XML normal sem a classe JSON para verificar possíveis erros
                try
                {
                    xml = TELVOVIO.Util.XmlUtil.Serializar(objDMLMCCLiquidacaoRemessa, true, true);

                    // The order matters: the plain <Titulo> tags are removed before the per-item
                    // element is renamed to <Titulo>. Reversing the steps would delete the renamed
                    // tags too.
                    xml = xml.Replace("<Titulo>", string.Empty);
                    xml = xml.Replace("</Titulo>", string.Empty);
                    xml = xml.Replace("<MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "<Titulo>");
                    xml = xml.Replace("</MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "</Titulo>");

                    // A residual that serializes as exactly 0 is removed from the XML, which also
                    // covers a "03" title whose residual rounds to zero.
                    xml = xml.Replace("<ValorResidual>0</ValorResidual>", string.Empty);



                    using (System.IO.StreamWriter file = System.IO.File.CreateText(CaminhoArquivo))
                    {
                        file.WriteLine(xml);
                    }
                }
                catch (Exception ex)
                {

                    // The error file takes its name from the service id and ChaveExterna with
                    // slashes removed, so a key containing slashes can be used in a file name.
                    using (System.IO.StreamWriter file = System.IO.File.CreateText(@"C:\BPO\LOG\RemessaMCC\" + System.Convert.ToString(pServico.IDServico) + "_" + pServico.ChaveExterna.Replace("/", string.Empty) + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO.txt"))
                    {
                        file.WriteLine(ex.Message);

                        if (ex.InnerException != null)
                            file.WriteLine(ex.InnerException.Message);

                        file.WriteLine(ex.StackTrace);
                        file.WriteLine(ex.ToString());
                    }

                    // Only the message travels in the new exception. The stack trace and inner
                    // exception are kept only in the _ERRO.txt file.
                    throw new Exception("Erro no XML: " + ex.Message);
                }



                MCCRemessaAquisicao objDMLMCCRemessaAquisicao = new MCCRemessaAquisicao();
                objDMLMCCRemessaAquisicao.handshake = parametros.TokenCessaoMCC;
                objDMLMCCRemessaAquisicao.tipo = "REMESSA";
                // The Base64 payload and the SHA-256 hash come from the same UTF-8 bytes, so the
                // hash matches the decoded file exactly.
                byte[] ByteArquivo = System.Text.Encoding.UTF8.GetBytes(xml);
                objDMLMCCRemessaAquisicao.arquivo = Convert.ToBase64String(ByteArquivo);
                objDMLMCCRemessaAquisicao.hash = TELVOVIO.Util.Util.GerarHashSHA256(ByteArquivo);

                // Proposal number 0 and no extra headers are passed. The endpoint path is joined
                // onto URLApiCessaoMCC.
                ResponseRemessaLiquidacaoMCC objDMLResponseRemessaMCC = JsonConvert.DeserializeObject<ResponseRemessaLiquidacaoMCC>(ExecutarMethodPOST(0, TiposCartao.MetodosAPI.BB_MCC_Cessao_SendFile, Path.Combine(parametros.URLApiCessaoMCC, "vxrecebiveis/integration/send-file"), null, objDMLMCCRemessaAquisicao, pServico.LoginUsuario));

                string strIDUnico = string.Empty;
                string strStatusRetorno = string.Empty;
                StatusProcessamento statusProcessamento = StatusProcessamento.OperacaoExecutada;

                // An empty body or a non-empty "message" in the response marks the whole batch as
                // failed; otherwise it waits for a later return, with "mensagem" and "id_unico" kept
                // when present.
                if (objDMLResponseRemessaMCC == null || !string.IsNullOrWhiteSpace(objDMLResponseRemessaMCC.message))
                {
                    statusProcessamento = StatusProcessamento.RegistroComErro;
                    strStatusRetorno = objDMLResponseRemessaMCC?.message ?? "Resposta em branco. Este erro pode ocorrer por timeout na requisição!";
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(objDMLResponseRemessaMCC.mensagem))
                        strStatusRetorno = objDMLResponseRemessaMCC.mensagem;

                    if (!string.IsNullOrWhiteSpace(objDMLResponseRemessaMCC.id_unico))
                        strIDUnico = objDMLResponseRemessaMCC.id_unico;

                    statusProcessamento = StatusProcessamento.AguardandoRetorno;
                }



                // Every row receives the same status, unique id and message, whether the batch was
                // accepted or rejected.
                foreach (DataRow row in retorno.Tables[0].Rows)
                {
                    objBoCessaoMCC.IncluirLiquidacaoCessaoMCC(pServico.IDServico, Convert.ToString(row["CONRCESS"]), Convert.ToString(row["CONROPER"]), Convert.ToInt32(row["PANRPARC"]), Convert.ToInt32(row["PACNTRL"]), Convert.ToInt32(row["CONRSEQ"]), statusProcessamento, strIDUnico, strStatusRetorno);
                }

                // The rows are stored before this throw, so a rejected batch stays recorded with
                // RegistroComErro.
                if (statusProcessamento != StatusProcessamento.AguardandoRetorno)
                    throw new Exception("Erro no Processamento da Liquidação: " + strStatusRetorno);
            }
        }

        /// <summary>
        /// Serializes pClasseJSON, posts it, and returns the raw response body. Each call is logged
        /// through BoBancoMaxima as a request followed by its response, linked by the id that the
        /// request insert returns.
        /// </summary>
        static string ExecutarMethodPOST(int pNumeroProposta, TiposCartao.MetodosAPI pMetodo, string pURL, Dictionary<string, string> pHeader, object pClasseJSON, string pLoginUsuario)
        {
            BoBancoMaxima objBoBancoMaxima = new BoBancoMaxima();
            string retorno = string.Empty;

            // Setting ServicePointManager.SecurityProtocol affects the whole process, not only
            // this client. The check is a case-sensitive "https" anywhere in the URL.
            if (pURL.IndexOf("https") > -1)
            {
                //Habilitar TLS 1.2 
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            }

            using (var client = new HttpClient())
            {
                // If the 60-second timeout expires or the network fails, the blocking .Result
                // below throws instead of returning a body.
                client.Timeout = TimeSpan.FromSeconds(60);
                client.DefaultRequestHeaders.Add("accept", "application/json");

                if (pHeader != null && pHeader.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in pHeader)
                    {
                        client.DefaultRequestHeaders.Add(item.Key, item.Value);
                    }
                }

                string jsonString = string.Empty;

                // A null object is sent as an empty body.
                if (pClasseJSON != null)
                    jsonString = JsonConvert.SerializeObject(pClasseJSON);

                int intIDAPI = 0;
                // The request is logged before it is sent, so an exception during the POST leaves
                // a request entry with no response.
                intIDAPI = objBoBancoMaxima.IncluirRequisicaoBancoMaxima(pNumeroProposta, pLoginUsuario, pMetodo, "Remessa Liquidação MCC");

                StringContent content = new StringContent(jsonString, Encoding.UTF8, "application/json");
                // The body is read and returned whatever the HTTP status code is. The caller
                // judges success only from the JSON content.
                string retornoHTTP = client.PostAsync(pURL, content).Result.Content.ReadAsStringAsync().Result;

                // The response body is stored under the id returned when the request was logged.
                objBoBancoMaxima.IncluirRetornoBancoMaxima(pNumeroProposta, intIDAPI, retornoHTTP);

                retorno = retornoHTTP;
            }

            return retorno;
        }
    }
}
