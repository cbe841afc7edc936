/*
 * Builds acquisition remittance files for a cession and posts them to a remote API in batches.
 * ProcessarCessaoRemessa keeps querying pending operations and hands each non-empty DataSet to
 * GerarRemessaMCC. That method maps the rows and their installments into an MCCAquisicaoRemessa
 * object, writes it as XML to disk, zips and Base64-encodes it, and sends it through
 * ExecutarMethodPOST. The parsed response sets the status recorded for every row of the batch.
 * ExecutarMethodPOST audits each request and response, and logs the request body with the
 * handshake value masked, while GerarZipLastros packs a proposal's matching documents into a
 * Base64 zip.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.BLL;
using TELVOVIO.BPOCartao.DML;
using static TELVOVIO.BPOCartao.DML.TiposCartao;
using TELVOVIO.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;

namespace TELVOVIO.BPOServ.CessaoRemessa
{
    public class CessaoRemessa_MCCAquisicao
    {
        /// <summary>
        /// Processar a cessão para MCC
        /// </summary>
        public void ProcessarCessaoRemessa(Servico pServico, Cessao pCessao)
        {
            BoCessaoMCC boCessao = new BoCessaoMCC();

            // The first query runs before the loop, so an empty first table sends nothing at all.
            DataSet ds = boCessao.ConsultarOperacoesRemessaMCC(pServico.ChaveExterna, pServico.IDServico);
            // Each pass sends one remittance; an exception from GerarRemessaMCC ends the loop and
            // propagates to the caller.
            while (ds.Tables[0].Rows.Count > 0)
            {
                this.GerarRemessaMCC(pServico, pCessao, ds);

                // The loop repeats while this query still returns rows, so it relies on the rows
                // just recorded by GerarRemessaMCC no longer being returned.
                ds = boCessao.ConsultarOperacoesRemessaMCC(pServico.ChaveExterna, pServico.IDServico);
            }
        }

        /// <summary>
        /// Expects ds to hold at least one row. FIDC and _Banco are assigned only inside the row
        /// loop and are dereferenced after it, and ProcessarCessaoRemessa calls this only on a
        /// non-empty table.
        /// </summary>
        private void GerarRemessaMCC(Servico pServico, Cessao pCessao, DataSet ds)
        {
            BoCessaoMCC boCessao = new BoCessaoMCC();
            BoCessaoOperacao boCessaoOper = new BoCessaoOperacao();
            BoFIDC boFIDC = new BoFIDC();
            BoBanco boBanco = new BoBanco();

            // The whole nested object chain is created up front because the loop below writes
            // straight into Cedente and appends to the Titulo list without null checks.
            MCCAquisicaoRemessa MCCRemessa = new MCCAquisicaoRemessa();
            MCCRemessa.Instrucoes = new MCCAquisicaoRemessa_Instrucoes();
            MCCRemessa.Instrucoes.Aquisicoes = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes();
            MCCRemessa.Instrucoes.Aquisicoes.Aquisicao = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao();
            MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente();
            MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos();
            MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos.Titulo = new List<MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>();
            MCCRemessa.Identificacao = "LAYOUT002";
            // Date only, in the same dd/MM/yyyy format used for every title date below.
            MCCRemessa.DataGeracao = DateTime.Now.Date.ToString("dd/MM/yyyy");

            MCCRemessa.CNPJCustodiante = "11.222.333/0001-81";

            FIDC FIDC = null;
            Banco _Banco = null;
            Parametros Parametros = new BoParametros().ConsultarParametros();

            int sequencia = 0, codigoBanco = 0;
            double valorTotal = 0;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                //Fundo
                if (sequencia == 0)
                {
                    // The row's bank code selects the bank whose CNPJ and name fill the Cedente
                    // here and the payment holder after the loop.
                    codigoBanco = Convert.ToInt32(dr["OPCODBANCO"]);

                    FIDC = boFIDC.ConsultarFIDC(pCessao.CodigoFIDC);
                    MCCRemessa.Fundo = new MCCAquisicaoRemessa_Fundo();
                    MCCRemessa.Fundo.Nome = FIDC.Nome;
                    MCCRemessa.Fundo.CNPJ = FIDC.CNPJ;

                    _Banco = boBanco.ConsultarBanco(codigoBanco);
                    MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.TipoPessoaMF = "J";
                    MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.CPFCNPJ = _Banco.CNPJ;
                    MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Nome = _Banco.NomeBanco;

                    // Coobrigacao is "01" only for the RegulamentoFundo cession type and "02" for
                    // every other type.
                    if (pCessao.TipoDeCessao == TiposBack.TipoCessao.RegulamentoFundo)
                    {
                        MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Coobrigacao = "01";
                    }
                    else
                    {
                        MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Coobrigacao = "02";
                    }
                }

                //Parcelas
                CessaoParcelas parcelas = boCessaoOper.ConsultarCessaoParcelas(Convert.ToString(dr["CONRCESS"])
                                                                            , Convert.ToString(dr["CONROPER"])
                                                                            , Convert.ToInt32(dr["CONRSEQ"]));

                // Each installment of the row's operation becomes one Titulo, so the sacado and
                // address data from the same row are repeated for each installment.
                foreach (CessaoParcela parcela in parcelas)
                {
                    MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo titulo = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo();

                    //Sacado
                    titulo.Sacado = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado();
                    titulo.Sacado.TipoPessoaMF = Convert.ToString(dr["CLTPFJ"]);
                    titulo.Sacado.CPFCNPJ = Convert.ToString(dr["CLCPF"]);
                    // Free-text fields go through RetiraCharEspecial, while TipoPessoaMF, CPFCNPJ
                    // and UF are copied unchanged.
                    titulo.Sacado.Nome = Caracter.RetiraCharEspecial(Convert.ToString(dr["CLNOMECLI"]));

                    //Endereço
                    titulo.Sacado.Endereco = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado_Endereco();
                    // Pads the stored CEP to eight digits and splits it 5+3, so 1234567 becomes
                    // "01234-567".
                    titulo.Sacado.Endereco.CEP = string.Format("{0}-{1}", Convert.ToString(dr["CECEP"]).PadLeft(8, '0').Substring(0, 5), Convert.ToString(dr["CECEP"]).PadLeft(8, '0').Substring(5, 3));
                    titulo.Sacado.Endereco.Logradouro = Caracter.RetiraCharEspecial(Convert.ToString(dr["CEEND"]));
                    titulo.Sacado.Endereco.Numero = Caracter.RetiraCharEspecial(Convert.ToString(dr["CENREND"]));

                    titulo.Sacado.Endereco.Complemento = Caracter.RetiraCharEspecial(Convert.ToString(dr["CECMPLTO"]));
                    titulo.Sacado.Endereco.Bairro = Caracter.RetiraCharEspecial(Convert.ToString(dr["CEBAIRRO"]));
                    titulo.Sacado.Endereco.Municipio = Caracter.RetiraCharEspecial(Convert.ToString(dr["CECIDADE"]));
                    titulo.Sacado.Endereco.UF = Convert.ToString(dr["CEUF"]);

                    titulo.DadosTitulos = new MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_DadosTitulos();
                    titulo.DadosTitulos.TipoAtivo = "04";

                    // Both identifiers append the installment number left-padded to three digits,
                    // so installment 7 of operation 555 gives "555-007". PadLeft never truncates,
                    // so installment 1000 stays "1000".
                    titulo.DadosTitulos.NumeroControleParticipante = parcela.NumeroOperacaoConsignada + "-" + Convert.ToString(parcela.NumeroParcela).PadLeft(3, '0');
                    titulo.DadosTitulos.NumeroDocumento = parcela.NumeroContrato + "-" + Convert.ToString(parcela.NumeroParcela).PadLeft(3, '0');
                    // Emission and acquisition dates both come from the cession date, not from the
                    // installment.
                    titulo.DadosTitulos.DataEmissao = parcela.DataCessao.ToString("dd/MM/yyyy");
                    titulo.DadosTitulos.DataAquisicao = parcela.DataCessao.ToString("dd/MM/yyyy");
                    titulo.DadosTitulos.DataVencimento = parcela.DataVencimentoParcela.ToString("dd/MM/yyyy");

                    // The title carries the unrounded ceded value, but the total adds each value
                    // rounded to two places. For 100.123 and 50.456 the total is 100.12 + 50.46 =
                    // 150.58.
                    titulo.DadosTitulos.ValorPresente = parcela.ValorCedido;
                    titulo.DadosTitulos.ValorNominal = parcela.ValorParcela;
                    titulo.DadosTitulos.ValorCusto = 0;
                    valorTotal = valorTotal + Math.Round(parcela.ValorCedido, 2);

                    MCCRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos.Titulo.Add(titulo);
                }
            }

            MCCRemessa.Pagamentos = new MCCAquisicaoRemessa_Pagamentos();
            MCCRemessa.Pagamentos.PagamentoCessao = new MCCAquisicaoRemessa_Pagamentos_PagamentoCessao();

            // The cession payment goes to the fund's own bank account, while the holder name and
            // CNPJ come from _Banco as last assigned in the row loop.
            MCCRemessa.Pagamentos.PagamentoCessao.CodigoBanco = FIDC.Banco;
            MCCRemessa.Pagamentos.PagamentoCessao.CodigoAgencia = FIDC.Agencia;
            MCCRemessa.Pagamentos.PagamentoCessao.dvAgencia = "0";
            // With a hyphen, RetiraDigito produces the account and the last character is the check
            // digit. Without one, the last character is split off, so "123456" gives account
            // "12345" and digit "6".
            if (FIDC.Conta.IndexOf('-') > -1)
            {
                MCCRemessa.Pagamentos.PagamentoCessao.Conta = Caracter.RetiraDigito(FIDC.Conta, "-");
                MCCRemessa.Pagamentos.PagamentoCessao.dvConta = FIDC.Conta.Substring(FIDC.Conta.Length - 1);
            }
            else
            {
                MCCRemessa.Pagamentos.PagamentoCessao.Conta = FIDC.Conta.Substring(0, FIDC.Conta.Length - 1);
                MCCRemessa.Pagamentos.PagamentoCessao.dvConta = FIDC.Conta.Substring(FIDC.Conta.Length - 1);
            }
            MCCRemessa.Pagamentos.PagamentoCessao.CPFCNPJ = _Banco.CNPJ;
            MCCRemessa.Pagamentos.PagamentoCessao.NomeTitular = _Banco.NomeBanco;
            MCCRemessa.Pagamentos.PagamentoCessao.ValorTransacao = valorTotal;

            // The file name joins service id, external key and a timestamp to the second, and the
            // zip name is derived from it below.
            string arquivoXML = @"C:\BPO\LOG\RemessaMCC\" + Convert.ToString(pServico.IDServico) + @"_" + pServico.ChaveExterna + @"_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".xml";

            try
            {
                string xml = XmlUtil.Serializar<MCCAquisicaoRemessa>(MCCRemessa, true, true);
                // Order matters here. The serializer's list wrapper tags are stripped first, then
                // each item element is renamed to Titulo. Reversing the steps would delete the
                // renamed tags as well.
                xml = xml.Replace("<Titulo>", String.Empty);
                xml = xml.Replace("</Titulo>", String.Empty);
                xml = xml.Replace("<MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "<Titulo>");
                xml = xml.Replace("</MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "</Titulo>");

                using (StreamWriter writer = File.CreateText(arquivoXML))
                {
                    writer.WriteLine(xml);
                }
            }
            catch (Exception ex)
            {
                // Full exception details go only to this error file. The thrown exception keeps
                // just the message and drops the original stack.
                using (StreamWriter writer = File.CreateText(@"C:\BPO\LOG\RemessaMCC\" + Convert.ToString(pServico.IDServico) + @"_" + pServico.ChaveExterna + @"_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO" + ".txt"))
                {
                    writer.WriteLine(ex.Message);
                    if (ex.InnerException != null)
                        writer.WriteLine(ex.InnerException.Message);
                    writer.WriteLine(ex.StackTrace);
                    writer.WriteLine(ex.ToString());
                }
                throw new Exception("Erro no XML: " + ex.Message);
            }

            //POST
            MCCRemessaAquisicao MCCArquivo = new MCCRemessaAquisicao();
            // The handshake value is sent as is, but ExecutarMethodPOST masks it in the logged
            // copy of the request.
            MCCArquivo.handshake = Parametros.TokenCessaoMCC;
            MCCArquivo.tipo = "REMESSA";

            // The zip sits beside the XML and holds it as a single entry named by the XML file
            // name without its folder.
            string arquivoZip = arquivoXML.Replace(".xml", ".zip");
            using (ZipArchive zip = ZipFile.Open(arquivoZip, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(arquivoXML, Path.GetFileName(arquivoXML), CompressionLevel.Optimal);
            }

            //Ler os bytes do arquivo ZIP
            byte[] cBytes = File.ReadAllBytes(arquivoZip);
            
            //Converter para Base64
            MCCArquivo.arquivo = Convert.ToBase64String(cBytes, Base64FormattingOptions.None);

            //Hash
            MCCArquivo.hash = Util.Util.GerarHashSHA256(cBytes);

            //post
            string retornoPost = string.Empty;

            try
            {
                // Proposal number 0 is what the audit records receive, and no extra headers are
                // passed.
                retornoPost = ExecutarMethodPOST(0, MetodosAPI.MCCAquisicaoRemessa, Path.Combine(Parametros.URLApiCessaoMCC, "vxrecebiveis/integration/send-large-file"), null, MCCArquivo, pServico.LoginUsuario);
            }
            catch (Exception ex)
            {
                // Only the stack trace is written here. The message travels in the rethrown
                // exception.
                using (StreamWriter writer = File.CreateText(@"C:\BPO\LOG\RemessaMCC\" + Convert.ToString(pServico.IDServico) + @"_" + pServico.ChaveExterna + @"_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO" + ".txt"))
                {
                    writer.WriteLine(ex.StackTrace);
                }
                throw new Exception("Erro no Post MCC: " + ex.Message);
            }

            // An empty body is treated as a failure and nothing is recorded for the batch.
            if (String.IsNullOrEmpty(retornoPost))
            {
                throw new Exception("Erro no Post MCC: Resposta em branco. Este erro pode ocorrer por timeout na requisição!");
            }
            else
            {
                ResponseRemessaAquisicaoMCC ret = JsonConvert.DeserializeObject<ResponseRemessaAquisicaoMCC>(retornoPost);
                string idUnico = string.Empty, mensagem = string.Empty;
                // The status starts as pending-persist and changes only when the response carries
                // a non-blank message.
                TiposBack.StatusProcessamento statusProc = TiposBack.StatusProcessamento.BPOCessaoPersistePendencia;

                // A non-blank message field means rejection and takes precedence. Otherwise
                // mensagem and id_unico are kept when non-blank, and blank values stay empty
                // strings.
                if (!String.IsNullOrWhiteSpace(ret.message))
                {
                    statusProc = TiposBack.StatusProcessamento.BPOCessaoRejeitado;

                    mensagem = ret.message;
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(ret.mensagem))
                    {
                        mensagem = ret.mensagem;
                    }
                    if (!String.IsNullOrWhiteSpace(ret.id_unico))
                    {
                        idUnico = ret.id_unico;
                    }
                }

                // Every row of the batch is recorded with the same status, unique id and message,
                // one call per row.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    boCessao.IncluirOperacaoCessaoMCC(pServico.IDServico, Convert.ToString(dr["CONRCESS"]), Convert.ToString(dr["CONROPER"]), Convert.ToInt32(dr["CONRSEQ"]), statusProc, idUnico, mensagem);
                }
            }
        }

        /// <summary>
        /// Returns the Base64 of a zip holding the proposal's CCB22 documents whose names contain
        /// "ccb_negociavel", or an empty string when the proposal folder or its document list is
        /// missing.
        /// </summary>
        private string GerarZipLastros(int pNumeroProposta)
        {
            string fileZipName = "MCC_" + Convert.ToString(pNumeroProposta) + ".zip";

            // A missing or blank DiretorioGED setting stops the method before any file work.
            string diretorioBase = ConfigurationManager.AppSettings["DiretorioGED"];
            if (String.IsNullOrWhiteSpace(diretorioBase))
                throw new Exception("Diretório ZIP não configurado! Favor acionar o administrador do sistema!");

            string diretorioBaseZipPathLinx = Path.Combine(diretorioBase, "ZIP");
            if (!Directory.Exists(diretorioBaseZipPathLinx))
                Directory.CreateDirectory(diretorioBaseZipPathLinx);

            // Any older zip with the same name is deleted first, because ZipFile.Open in Create
            // mode fails when the file already exists.
            string fileZip = diretorioBaseZipPathLinx + "/" + fileZipName;
            if (File.Exists(fileZip))
                File.Delete(fileZip);

            string pathLinx = Path.Combine(diretorioBase, Convert.ToString(pNumeroProposta));

            if (Directory.Exists(pathLinx))
            {
                PropostaDocumentos documentos = new BoProposta().ConsultarDocumentosProposta(pNumeroProposta, TiposCartao.TipoDocumento.CCB22);
                // If documents exist but none has "ccb_negociavel" in its name, an empty archive
                // is still written and its Base64 is returned.
                if (documentos != null && documentos.Count > 0) //Encontrou que existe
                {
                    using (ZipArchive zip = ZipFile.Open(fileZip, ZipArchiveMode.Create))
                    {
                        foreach (PropostaDocumento doc in documentos)
                        {
                            if (doc.NomeArquivo.IndexOf("ccb_negociavel") > -1)
                            {
                                zip.CreateEntryFromFile(Path.Combine(pathLinx, doc.NomeArquivo), doc.NomeArquivo, CompressionLevel.Optimal);
                            }
                        }
                    }

                    return Convert.ToBase64String(File.ReadAllBytes(fileZip));
                }
                else
                {
                    return String.Empty;
                }
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Executar POST
        /// </summary>
        /// <param name="pURL">URL</param>
        /// <param name="pHeader">Cabeçalho</param>
        /// <param name="pClasseJSON">Classe a ser convertido em JSon</param>
        /// <returns>Retorno como String JSON</returns>
        private static string ExecutarMethodPOST(int pNumeroProposta, MetodosAPI pMetodo, string pURL, Dictionary<string, string> pHeader, object pClasseJSON, string pLoginUsuario)
        {
            BoBancoMaxima boLogAuditoria = new BoBancoMaxima();

            string retorno = string.Empty;
            // Any URL containing "https" anywhere sets the process-wide ServicePointManager
            // protocol flags, which then apply to other connections in the process too.
            if (pURL.IndexOf("https") > -1)
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            }

            using (HttpClient client = new HttpClient())
            {
                //Timeout de 10 minutos
                client.Timeout = TimeSpan.FromSeconds(600);

                // Custom headers are added to this client's default headers, so they go on every
                // request it sends.
                client.DefaultRequestHeaders.Add("accept", "application/json");

                if (pHeader != null && pHeader.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in pHeader)
                    {
                        client.DefaultRequestHeaders.Add(item.Key, item.Value);
                    }
                }

                string JSon = string.Empty;
                // A null body object leaves JSon empty, and an empty string is posted.
                if (pClasseJSON != null)
                {
                    JSon = JsonConvert.SerializeObject(pClasseJSON);
                }

                //Incluir auditoria
                int logBMID = 0;

                // The audit record is created before sending, and its returned id names the
                // request log file below.
                logBMID = boLogAuditoria.IncluirRequisicaoBancoMaxima(pNumeroProposta, pLoginUsuario, pMetodo, "Remessa Aquisição MCC");

                string JSonLog = JSon;
                if (!String.IsNullOrEmpty(JSon))
                {
                    // Only a top-level JSON object with a handshake property is masked. The masked
                    // text is used only for the log, and any other body is logged unchanged.
                    JToken tokenLog = JToken.Parse(JSon);
                    if (tokenLog is JObject && tokenLog["handshake"] != null)
                    {
                        tokenLog["handshake"] = "***";
                        JSonLog = tokenLog.ToString(Formatting.None);
                    }
                }

                //Gravar Arquivo JSON da requisição
                using (StreamWriter writer = File.CreateText(@"C:\BPO\LOG\RemessaMCC\" + Convert.ToString(logBMID) + "_JSON_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt"))
                {
                    writer.WriteLine(JSonLog);
                }

                // The body actually sent is the original JSon, with the real handshake value, not
                // the masked log copy.
                var content = new StringContent(JSon, Encoding.UTF8, "application/json");

                // Blocks synchronously on the post and the read. The HTTP status code is not
                // checked, so an error response body is returned as ordinary text.
                retorno = client.PostAsync(pURL, content).Result.Content.ReadAsStringAsync().Result;

                //Incluir auditoria
                boLogAuditoria.IncluirRetornoBancoMaxima(pNumeroProposta, logBMID, retorno);
            }

            return retorno;
        }
    }
}
