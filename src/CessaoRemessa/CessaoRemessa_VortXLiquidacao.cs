/*
 * Gathers the liquidation rows between two service dates into a single VortX remittance, sends it
 * to the VortX send-file endpoint and records the result on every row. ProcessarCessaoRemessa runs
 * the sequence: database query, object tree, XML serialization with tag rewrites, a disk copy,
 * then a JSON envelope posted through ExecutarMethodPOST. ExecutarMethodPOST logs the outgoing
 * request and the raw reply. The same DataSet feeds both the title-building loop and the
 * status-saving loop, so each stored status corresponds to a title that was sent. When the API
 * rejects the batch, every row is saved with the error before the exception is raised.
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
    public class CessaoRemessa_VortXLiquidacao
    {
        /// <summary>
        /// Completes without error when the VortX API accepts the file or when the date range
        /// yields no rows; every other path throws.
        /// </summary>
        public void ProcessarCessaoRemessa(Servico pServico)
        {
            BoCessaoVortX objBoCessaoVortX = new BoCessaoVortX();
            BoFIDC objBoFIDC = new BoFIDC();
            BoBanco objBoBanco = new BoBanco();
            // Both service keys are parsed as dates for the query range; a key that does not parse
            // raises a FormatException before any work is done.
            DataSet retorno = objBoCessaoVortX.ConsultarOperacaoLiquidacaoVortX(Convert.ToDateTime(pServico.ChaveExterna), Convert.ToDateTime(pServico.ChaveExterna2));

            // An empty result ends the method silently: no XML, no request, no stored status.
            if (retorno.Tables[0].Rows.Count > 0)
            {
                // The chain down to the Titulo list must be built here, because the loop appends
                // through every level of it.
                VortXLiquidacaoRemessa objDMLVortXLiquidacaoRemessa = new VortXLiquidacaoRemessa();
                objDMLVortXLiquidacaoRemessa.Liquidacoes = new VortXLiquidacaoRemessa_Liquidacoes();
                objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao = new VortXLiquidacaoRemessa_Liquidacoes_Liquidacao();
                objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente = new VortXLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente();
                objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos = new VortXLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente_Titulos();
                objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos.Titulo = new List<VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>();
                objDMLVortXLiquidacaoRemessa.Identificacao = "LAYOUT002";
                objDMLVortXLiquidacaoRemessa.DataGeracao = DateTime.Now.Date.ToString("dd/MM/yyyy");
                objDMLVortXLiquidacaoRemessa.CNPJCustodiante = "22.610.500/0001-88";
                TELVOVIO.BPOBack.DML.FIDC objDMLFIDC = null;
                // The token and API base URL read here are used only after the XML is ready.
                Parametros parametros = new BoParametros().ConsultarParametros();
                int count = 0;
                int intBanco = 0;

                foreach (DataRow row in retorno.Tables[0].Rows)
                {
                    if (count == 0)
                    {
                        // The row's FIDC code gives the fund name and CNPJ, and its bank code
                        // gives the originator CNPJ and the cedente, fixed as a legal person "J".
                        intBanco = (Convert.ToInt32(row["OPCODBANCO"]));
                        objDMLFIDC = objBoFIDC.ConsultarFIDC(Convert.ToInt32(row["CSCODFIDC"]));

                        objDMLVortXLiquidacaoRemessa.Fundo = new VortXLiquidacaoRemessa_Fundo();
                        objDMLVortXLiquidacaoRemessa.Fundo.Nome = objDMLFIDC.Nome;
                        objDMLVortXLiquidacaoRemessa.Fundo.CNPJ = objDMLFIDC.CNPJ;

                        TELVOVIO.BPOBack.DML.Banco objBanco = objBoBanco.ConsultarBanco(intBanco);

                        objDMLVortXLiquidacaoRemessa.CNPJOriginador = objBanco.CNPJ;

                        objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.TipoPessoaMF = "J";
                        objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.CPFCNPJ = objBanco.CNPJ;
                        objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Nome = objBanco.NomeBanco;
                    }

                    VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo objDMLVortXRemessaAquisicaoTitulo = new VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo();
                    objDMLVortXRemessaAquisicaoTitulo.Sacado = new VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado();
                    objDMLVortXRemessaAquisicaoTitulo.Sacado.TipoPessoaMF = System.Convert.ToString(row["CLTPFJ"]);
                    objDMLVortXRemessaAquisicaoTitulo.Sacado.CPFCNPJ = System.Convert.ToString(row["CLCPF"]);
                    objDMLVortXRemessaAquisicaoTitulo.Sacado.Nome = System.Convert.ToString(row["CLNOMECLI"]);
                    objDMLVortXRemessaAquisicaoTitulo.TipoAtivo = "04"; //Duplicata
                    // For VortX, the title number comes from CVIDUNICO.
                    objDMLVortXRemessaAquisicaoTitulo.NumeroTitulo = System.Convert.ToString(row["CVIDUNICO"]);
                    // Installment padded to three digits after the operation number, e.g. 98765
                    // and 12 give "98765-012". Values longer than three digits are kept whole.
                    objDMLVortXRemessaAquisicaoTitulo.NumeroControleParticipante = System.Convert.ToString(row["OPOPERCONS"])  + "-" + System.Convert.ToString(row["PANRPARC"]).PadLeft(3,'0');
                    // Same format, built on CONROPER instead of OPOPERCONS.
                    objDMLVortXRemessaAquisicaoTitulo.NumeroDocumento = System.Convert.ToString(row["CONROPER"]) + "-" + System.Convert.ToString(row["PANRPARC"]).PadLeft(3, '0');
                    objDMLVortXRemessaAquisicaoTitulo.CMC7 = string.Empty;
                    objDMLVortXRemessaAquisicaoTitulo.DataVencimento = Convert.ToDateTime(row["PADTVCTO"]).ToString("dd/MM/yyyy");
                    objDMLVortXRemessaAquisicaoTitulo.ValorNominal = Convert.ToDouble(row["PAVLRPARC"]);
                    objDMLVortXRemessaAquisicaoTitulo.DataLiquidacao = Convert.ToDateTime(row["PADTMOV"]).ToString("dd/MM/yyyy");
                    objDMLVortXRemessaAquisicaoTitulo.ValorLiquidacao = Convert.ToDouble(row["PAVLRMOV"]);

                    // A PADTLIQ equal to Constantes.DataIndeterminada selects form "03" and
                    // computes a residual; any other date selects "01".
                    if (Convert.ToDateTime(row["PADTLIQ"]).Date == Constantes.DataIndeterminada)
                    {
                        objDMLVortXRemessaAquisicaoTitulo.FormaLiquidacao = "03";
                        // Rounded to two decimals, e.g. nominal 80.00 with 30.10 moved leaves
                        // 49.90.
                        objDMLVortXRemessaAquisicaoTitulo.ValorResidual = Math.Round(objDMLVortXRemessaAquisicaoTitulo.ValorNominal - objDMLVortXRemessaAquisicaoTitulo.ValorLiquidacao, 2);
                    }
                    else
                    {
                        // No residual is assigned on this branch.
                        objDMLVortXRemessaAquisicaoTitulo.FormaLiquidacao = "01";
                    }

                    

                    objDMLVortXLiquidacaoRemessa.Liquidacoes.Liquidacao.Cedente.Titulos.Titulo.Add(objDMLVortXRemessaAquisicaoTitulo);
                }

                // The file name combines the service id and a second-resolution timestamp, in the
                // RemessaVortx folder; a second run with the same id and second overwrites it.
                string CaminhoArquivo = @"C:\BPO\LOG\RemessaVortx\" + System.Convert.ToString(pServico.IDServico) + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".xml";
                string xml = string.Empty;


                //gerando  o XML normal sem a classe JSON para verificar possíveis erros
                try
                {
                    xml = TELVOVIO.Util.XmlUtil.Serializar(objDMLVortXLiquidacaoRemessa, true, true);

                    // The removals must run before the renames. Otherwise the freshly renamed
                    // <Titulo> tags would be stripped as well.
                    xml = xml.Replace("<Titulo>", string.Empty);
                    xml = xml.Replace("</Titulo>", string.Empty);
                    xml = xml.Replace("<VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "<Titulo>");
                    xml = xml.Replace("</VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "</Titulo>");

                    // Every residual that serializes as exactly 0 disappears from the output,
                    // including a "03" title with nothing left to pay.
                    xml = xml.Replace("<ValorResidual>0</ValorResidual>", string.Empty);



                    using (System.IO.StreamWriter file = System.IO.File.CreateText(CaminhoArquivo))
                    {
                        file.WriteLine(xml);
                    }
                }
                catch (Exception ex)
                {

                    // ChaveExterna loses its slashes so it can be part of the error file name,
                    // alongside the service id and timestamp.
                    using (System.IO.StreamWriter file = System.IO.File.CreateText(@"C:\BPO\LOG\RemessaVortx\" + System.Convert.ToString(pServico.IDServico) + "_" + pServico.ChaveExterna.Replace("/", string.Empty) + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO.txt"))
                    {
                        file.WriteLine(ex.Message);

                        if (ex.InnerException != null)
                            file.WriteLine(ex.InnerException.Message);

                        file.WriteLine(ex.StackTrace);
                        file.WriteLine(ex.ToString());
                    }

                    // The full exception text goes only to the _ERRO.txt file; callers see just
                    // the message.
                    throw new Exception("Erro no XML: " + ex.Message);
                }



                VortXRemessaAquisicao objDMLVortxRemessaAquisicao = new VortXRemessaAquisicao();
                objDMLVortxRemessaAquisicao.handshake = parametros.TokenVortX;
                objDMLVortxRemessaAquisicao.tipo = "REMESSA";
                // Base64 payload and SHA-256 hash are derived from one UTF-8 byte array, so the
                // receiver can verify the decoded file against the hash.
                byte[] ByteArquivo = System.Text.Encoding.UTF8.GetBytes(xml);
                objDMLVortxRemessaAquisicao.arquivo = Convert.ToBase64String(ByteArquivo);
                objDMLVortxRemessaAquisicao.hash = TELVOVIO.Util.Util.GerarHashSHA256(ByteArquivo);

                // Uses proposal number 0, no custom headers, and the send-file path appended to
                // URLApiVortX.
                ResponseRemessaLiquidacaoVortX objDMLResponseRemessaVortx = JsonConvert.DeserializeObject<ResponseRemessaLiquidacaoVortX>(ExecutarMethodPOST(0, TiposCartao.MetodosAPI.BB_VORTX_SendFile, Path.Combine(parametros.URLApiVortX, "vxrecebiveis/integration/send-file"), null, objDMLVortxRemessaAquisicao, pServico.LoginUsuario));

                string strIDUnico = string.Empty;
                string strStatusRetorno = string.Empty;
                StatusProcessamento statusProcessamento = StatusProcessamento.OperacaoExecutada;

                // An empty body or a non-empty "message" fails the whole batch; otherwise it waits
                // for a later return, keeping "mensagem" and "id_unico" when present.
                if (objDMLResponseRemessaVortx == null || !string.IsNullOrWhiteSpace(objDMLResponseRemessaVortx.message))
                {
                    statusProcessamento = StatusProcessamento.RegistroComErro;
                    strStatusRetorno = objDMLResponseRemessaVortx?.message ?? "Resposta em branco. Este erro pode ocorrer por timeout na requisição!";
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(objDMLResponseRemessaVortx.mensagem))
                        strStatusRetorno = objDMLResponseRemessaVortx.mensagem;

                    if (!string.IsNullOrWhiteSpace(objDMLResponseRemessaVortx.id_unico))
                        strIDUnico = objDMLResponseRemessaVortx.id_unico;

                    statusProcessamento = StatusProcessamento.AguardandoRetorno;
                }



                // All rows get an identical status, unique id and message for this submission.
                foreach (DataRow row in retorno.Tables[0].Rows)
                {
                    objBoCessaoVortX.IncluirLiquidacaoCessaoVortX(pServico.IDServico, Convert.ToString(row["CONRCESS"]), Convert.ToString(row["CONROPER"]), Convert.ToInt32(row["PANRPARC"]), Convert.ToInt32(row["PACNTRL"]), Convert.ToInt32(row["CONRSEQ"]), statusProcessamento, strIDUnico, strStatusRetorno);
                }

                // Throwing after the loop keeps the RegistroComErro rows persisted when the batch
                // is rejected.
                if (statusProcessamento != StatusProcessamento.AguardandoRetorno)
                    throw new Exception("Erro no Processamento da Liquidação: " + strStatusRetorno);
            }
        }

        /// <summary>
        /// Posts the object as JSON and hands back the reply body as text. The request is recorded
        /// first, and its returned id links the recorded response.
        /// </summary>
        static string ExecutarMethodPOST(int pNumeroProposta, TiposCartao.MetodosAPI pMetodo, string pURL, Dictionary<string, string> pHeader, object pClasseJSON, string pLoginUsuario)
        {
            BoBancoMaxima objBoBancoMaxima = new BoBancoMaxima();
            string retorno = string.Empty;

            // The TLS setting is process-wide. It is applied whenever the URL contains lowercase
            // "https" anywhere.
            if (pURL.IndexOf("https") > -1)
            {
                //Habilitar TLS 1.2 
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            }

            using (var client = new HttpClient())
            {
                // A timeout or transport failure surfaces as an exception from .Result, not as an
                // empty body.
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

                // With no object, the POST carries an empty string.
                if (pClasseJSON != null)
                    jsonString = JsonConvert.SerializeObject(pClasseJSON);

                int intIDAPI = 0;
                // If the POST throws, this request log entry is left without a matching response.
                intIDAPI = objBoBancoMaxima.IncluirRequisicaoBancoMaxima(pNumeroProposta, pLoginUsuario, pMetodo, "Remessa Liquidação Vortx");

                StringContent content = new StringContent(jsonString, Encoding.UTF8, "application/json");
                // The HTTP status is not inspected; error bodies are returned like successful
                // ones.
                string retornoHTTP = client.PostAsync(pURL, content).Result.Content.ReadAsStringAsync().Result;

                // Stores the raw reply under the request's log id.
                objBoBancoMaxima.IncluirRetornoBancoMaxima(pNumeroProposta, intIDAPI, retornoHTTP);

                retorno = retornoHTTP;
            }

            return retorno;
        }
    }
}
