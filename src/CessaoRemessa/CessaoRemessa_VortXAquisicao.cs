/*
 * Builds acquisition remittance batches of ceded installments and posts them to a remote
 * receivables API. ProcessarCessaoRemessa keeps fetching operations and passes each non-empty
 * DataSet to GerarRemessaVortX. GerarRemessaVortX turns every row's installments into XML titles
 * and attaches a Base64 document zip from GerarZipLastros to each row's first title. It then
 * writes the XML under C:\BPO\LOG\RemessaVortx, zips and Base64-encodes it, and sends it through
 * ExecutarMethodPOST. The JSON reply decides the status, id and message recorded for every row of
 * the batch. XML and POST failures are written to an _ERRO.txt file and rethrown, and any
 * exception ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.BLL;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Configuration;
using System.IO.Compression;

namespace TELVOVIO.BPOServ.CessaoRemessa
{
    /// <summary>
    /// Classe para montar o XML de Remessa e gravar o retorno do VORTX
    /// </summary>
    public class CessaoRemessa_VortXAquisicao
    {
        /// <summary>
        /// Processa as informações do cedente VorTX e envia para a URI.
        /// </summary>
        /// <param name="pServico">Dados do serviço que será processado.</param>
        /// <param name="pCessao">Dados da cessão do desembolso VortX.</param>
        public void ProcessarCessaoRemessa(Servico pServico, Cessao pCessao)
        {
            BoCessaoVortX bo = new BoCessaoVortX();

            // The first query runs before the loop, so an empty first result sends nothing and
            // records nothing.
            DataSet ds = bo.ConsultarOperacoesRemessaVortX(pServico.ChaveExterna, pServico.IDServico);
            // The loop ends only when the query returns no rows. The only per-batch state change
            // made here is the recording of each row through IncluirOperacaoCessaoVortX, so the
            // query has to stop returning rows once they are recorded.
            while (ds.Tables[0].Rows.Count > 0)
            {
                // Any exception thrown while building, sending or recording a batch leaves this
                // method, so later batches are not attempted.
                this.GerarRemessaVortX(pServico, pCessao, ds);
                ds = bo.ConsultarOperacoesRemessaVortX(pServico.ChaveExterna, pServico.IDServico);
            }
        }

        /// <summary>
        /// Gera o arquivo XML da remessa e envia ao VortX.
        /// </summary>
        /// <param name="pServico">Dados do serviço que será processado.</param>
        /// <param name="pCessao">Dados da cessão a ser enviada na remessa.</param>
        /// <param name="ds">Dados das cessões a serem enviadas na remessa.</param>
        private void GerarRemessaVortX(Servico pServico, Cessao pCessao, DataSet ds)
        {
            BoCessaoVortX boCessaoVortX = new BoCessaoVortX();
            BoCessaoOperacao boOper = new BoCessaoOperacao();
            BoFIDC boFIDC = new BoFIDC();
            BoBanco boBanco = new BoBanco();
                
            // Every nested level has to be created before titles can be added to the Titulo list.
            VortXAquisicaoRemessa _XMLRemessa = new VortXAquisicaoRemessa();
            _XMLRemessa.Instrucoes = new VortXAquisicaoRemessa_Instrucoes();
            _XMLRemessa.Instrucoes.Aquisicoes = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes();
            _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao();
            _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente();
            _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos();
            _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos.Titulo = new List<VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>();
            _XMLRemessa.Identificacao = "LAYOUT002";
            _XMLRemessa.DataGeracao = DateTime.Now.Date.ToString("dd/MM/yyyy");
            _XMLRemessa.CNPJCustodiante = "22.610.500/0001-88";

            FIDC fidcobj = null;
            Banco banco = null;
            // Parameters are read once per batch and supply both the token for the request body
            // and the base URL of the API.
            Parametros parametros = new BoParametros().ConsultarParametros();

            //Descarregando o dataset no documento de trabalho.
            int linhaNum = 0;
            int opCodBanco = 0;
            // Running total of the rounded ceded values of all installments in the batch; it
            // becomes ValorTransacao in the payment block.
            double valorRemessa = 0;

            foreach (DataRow linha in ds.Tables[0].Rows)
            {
                // linhaNum never changes, so this block runs for every row: fund, seller bank and
                // co-obligation data end up taken from the last row, and the fund and bank lookups
                // repeat once per row. Every row in the batch is assumed to share the same
                // OPCODBANCO. If the dataset is empty, fidcobj and banco stay null and the payment
                // block below fails.
                if (linhaNum == 0)
                {
                    opCodBanco = Convert.ToInt32(linha["OPCODBANCO"]);
                    fidcobj = boFIDC.ConsultarFIDC(pCessao.CodigoFIDC);
                    _XMLRemessa.Fundo = new VortXAquisicaoRemessa_Fundo();
                    _XMLRemessa.Fundo.Nome = fidcobj.Nome;
                    _XMLRemessa.Fundo.CNPJ = fidcobj.CNPJ;
                    // The bank found through the row's OPCODBANCO acts as the seller here and is
                    // reused later as holder of the payment.
                    banco = boBanco.ConsultarBanco( opCodBanco );
                    _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.TipoPessoaMF = "J";
                    _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.CPFCNPJ = banco.CNPJ;
                    _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Nome = banco.NomeBanco;

                    // Any cession type other than SemCoobrigacao is sent as "02".
                    if (pCessao.TipoDeCessao == TiposBack.TipoCessao.SemCoobrigacao)
                    {
                        _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Coobrigacao = "01";
                    }
                    else
                    {
                        _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Coobrigacao = "02";
                    }
                }

                // Installments are looked up by the CONRCESS, CONROPER and CONRSEQ triple, the
                // same key used to record the row's result at the end.
                CessaoParcelas vCessaoParcelas = boOper.ConsultarCessaoParcelas(Convert.ToString(linha["CONRCESS"]), Convert.ToString(linha["CONROPER"]), Convert.ToInt32(linha["CONRSEQ"]));
                // Reset for each row, so every operation gets its own first title carrying the
                // document zip.
                int contParcela = 0;
                foreach (CessaoParcela parcela in vCessaoParcelas)
                {
                    VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo tit = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo();
                    tit.Sacado = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado();
                    // Debtor data comes from the row, so every installment of one operation
                    // repeats the same debtor and address.
                    tit.Sacado.TipoPessoaMF = Convert.ToString(linha["CLTPFJ"]);
                    tit.Sacado.CPFCNPJ = Convert.ToString(linha["CLCPF"]);
                    // Free-text fields go through RetiraCharEspecial, while person type, CPF/CNPJ
                    // and UF are copied as they are.
                    tit.Sacado.Nome = Caracter.RetiraCharEspecial(Convert.ToString(linha["CLNOMECLI"]));
                    tit.Sacado.Endereco = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado_Endereco();
                    // The CEP is left-padded to 8 digits and split 5+3, for example 1310100
                    // becomes 01310100 and then "01310-100". A value longer than 8 characters
                    // keeps its extra characters out of the result.
                    tit.Sacado.Endereco.CEP = String.Format("{0}-{1}",Convert.ToString(linha["CECEP"]).PadLeft(8, '0').Substring(0, 5),Convert.ToString(linha["CECEP"]).PadLeft(8, '0').Substring(5, 3));
                    tit.Sacado.Endereco.Logradouro = Caracter.RetiraCharEspecial(Convert.ToString(linha["CEEND"]));
                    tit.Sacado.Endereco.Numero = Caracter.RetiraCharEspecial(Convert.ToString(linha["CENREND"]));
                    tit.Sacado.Endereco.Complemento = Caracter.RetiraCharEspecial(Convert.ToString(linha["CECMPLTO"]));
                    tit.Sacado.Endereco.Bairro = Caracter.RetiraCharEspecial(Convert.ToString(linha["CEBAIRRO"]));
                    tit.Sacado.Endereco.Municipio = Caracter.RetiraCharEspecial(Convert.ToString(linha["CECIDADE"]));
                    tit.Sacado.Endereco.UF = Convert.ToString(linha["CEUF"]);
                    tit.DadosTitulos = new VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_DadosTitulos();
                    tit.DadosTitulos.TipoAtivo = "04";
                    // The installment number is padded to three digits, so operation 12345 with
                    // installment 7 gives "12345-007"; NumeroDocumento applies the same pattern to
                    // the contract number.
                    tit.DadosTitulos.NumeroControleParticipante = parcela.NumeroOperacaoConsignada + "-" + Convert.ToString(parcela.NumeroParcela).PadLeft(3, '0');
                    tit.DadosTitulos.NumeroDocumento = parcela.NumeroContrato + "-" + Convert.ToString(parcela.NumeroParcela).PadLeft(3, '0');
                    // Emission and acquisition dates both take the cession date; only the due date
                    // comes from the installment's maturity.
                    tit.DadosTitulos.DataEmissao = parcela.DataCessao.ToString("dd/MM/yyyy");
                    tit.DadosTitulos.DataAquisicao = parcela.DataCessao.ToString("dd/MM/yyyy");
                    tit.DadosTitulos.DataVencimento = parcela.DataVencimentoParcela.ToString("dd/MM/yyyy");
                    // ValorPresente is the unrounded ceded value and ValorNominal is the
                    // installment's face value.
                    tit.DadosTitulos.ValorPresente = parcela.ValorCedido;
                    tit.DadosTitulos.ValorNominal = parcela.ValorParcela;
                    tit.DadosTitulos.ValorCusto = 0;
                    // Each ceded value is rounded before it is added, so 10.004 and 5.001 add up
                    // to 15.00, not 15.005. This total can therefore differ from the sum of the
                    // unrounded ValorPresente fields.
                    valorRemessa = valorRemessa + Math.Round(parcela.ValorCedido,2);

                    //Inclui os LASTROS juntamente com a primeira parcela
                    if (contParcela == 0)
                    {
                        // GerarZipLastros throws when the document directory setting is missing,
                        // and that exception is not caught here. Installments other than the first
                        // keep ZipLastros unset.
                        tit.ZipLastros = this.GerarZipLastros(Convert.ToInt32(linha["OPNRPROP"]));
                    }

                    //adiciona o titulo
                    _XMLRemessa.Instrucoes.Aquisicoes.Aquisicao.Cedente.Titulos.Titulo.Add(tit);

                    contParcela++;
                }
            }

            // This block reads fidcobj and banco, which are set only inside the row loop.
            _XMLRemessa.Pagamentos = new VortXAquisicaoRemessa_Pagamentos();
            _XMLRemessa.Pagamentos.PagamentoCessao = new VortXAquisicaoRemessa_Pagamentos_PagamentoCessao();
            _XMLRemessa.Pagamentos.PagamentoCessao.CodigoBanco = fidcobj.Banco;
            _XMLRemessa.Pagamentos.PagamentoCessao.CodigoAgencia = fidcobj.Agencia;
            _XMLRemessa.Pagamentos.PagamentoCessao.dvAgencia = "0";
            // When the account has a hyphen, the last character becomes the check digit and
            // RetiraDigito builds the number.
            if (fidcobj.Conta.IndexOf("-") > -1)
            {
                _XMLRemessa.Pagamentos.PagamentoCessao.Conta = Caracter.RetiraDigito(fidcobj.Conta,"-");
                _XMLRemessa.Pagamentos.PagamentoCessao.dvConta = fidcobj.Conta.Substring(fidcobj.Conta.Length - 1);
            }
            else
            {
                // Without a hyphen, the last character is still taken as the check digit, so
                // "1234567" gives Conta "123456" and dvConta "7".
                _XMLRemessa.Pagamentos.PagamentoCessao.Conta = fidcobj.Conta.Substring(0, fidcobj.Conta.Length - 1);
                _XMLRemessa.Pagamentos.PagamentoCessao.dvConta = fidcobj.Conta.Substring(fidcobj.Conta.Length - 1);
            }
            // The payment holder is the seller bank from the row loop, not the fund whose bank
            // details fill the fields above.
            _XMLRemessa.Pagamentos.PagamentoCessao.CPFCNPJ = banco.CNPJ;
            _XMLRemessa.Pagamentos.PagamentoCessao.NomeTitular = banco.NomeBanco;
            _XMLRemessa.Pagamentos.PagamentoCessao.ValorTransacao = valorRemessa;

            //Gerando XML da Remessa
            string caminhoXML = @"C:\BPO\LOG\RemessaVortx\" + Convert.ToString(pServico.IDServico) + "_" + pServico.ChaveExterna + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".xml";
            // The file is named IDServico_ChaveExterna_timestamp.xml with second precision. The
            // zip and the error files reuse this pattern.
            try
            {
                //cria o objeto e prepara o serializer                
                string xml = XmlUtil.Serializar(_XMLRemessa, true, true);
                // All <Titulo> tags are removed before the element named after the title class is
                // renamed to <Titulo>. In the reverse order the removal would also delete the
                // renamed tags.
                xml = xml.Replace("<Titulo>", string.Empty);
                xml = xml.Replace("</Titulo>", string.Empty);
                xml = xml.Replace("<VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "<Titulo>");
                xml = xml.Replace("</VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo>", "</Titulo>");
                using (StreamWriter outputFile = File.CreateText(caminhoXML))
                {
                    outputFile.WriteLine(xml);
                }
            }
            catch (Exception ex)
            {
                // The error file name is built with a fresh timestamp, so it can differ from the
                // XML file name by a second.
                using (StreamWriter outputFile = File.CreateText(@"C:\BPO\LOG\RemessaVortx\" + Convert.ToString(pServico.IDServico) + "_" + pServico.ChaveExterna + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO.txt"))
                {
                    outputFile.WriteLine(ex.Message);
                    if (ex.InnerException != null)
                    {
                        outputFile.WriteLine(ex.InnerException.Message);
                    }
                    outputFile.WriteLine(ex.StackTrace);
                    outputFile.WriteLine(ex.ToString());
                }
                // The new exception keeps only the message. The details stay in the error file,
                // and no row of this batch is recorded.
                throw new Exception("Erro no XML: " + ex.Message);
            }

            VortXRemessaAquisicao _vortXRemessaAquisicao = new VortXRemessaAquisicao();
            // The token travels in the JSON body; ExecutarMethodPOST masks it only in its log
            // copy.
            _vortXRemessaAquisicao.handshake = parametros.TokenVortX;
            _vortXRemessaAquisicao.tipo = "REMESSA";

            //Codificando o arquivo em Base64
            string nomeArqZIP = caminhoXML.Replace(".xml", ".zip");
            // The archive holds one entry named after the XML file. Create mode fails if a zip
            // with the same name already exists.
            using (ZipArchive zip = ZipFile.Open(nomeArqZIP, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(caminhoXML, Path.GetFileName(caminhoXML), CompressionLevel.Optimal);
            }

            //infos extraidas dos exemplos
            byte[] bytes = File.ReadAllBytes(nomeArqZIP);
            // The Base64 text and the SHA-256 hash are both built from the same zip bytes, so both
            // fields describe one payload.
            _vortXRemessaAquisicao.arquivo = Convert.ToBase64String(bytes, Base64FormattingOptions.None);
            _vortXRemessaAquisicao.hash = Util.Util.GerarHashSHA256(bytes);

            string responseString = string.Empty;
            try
            {
                // The proposal number is passed as 0. Path.Combine inserts a backslash unless
                // URLApiVortX ends with '/', so the base URL setting needs a trailing slash to
                // form a valid address.
                responseString = ExecutarMethodPOST(
                    0
                    , TiposCartao.MetodosAPI.GET_VortXAquisition
                    , Path.Combine(parametros.URLApiVortX, @"vxrecebiveis/integration/send-large-file")
                    , null
                    , _vortXRemessaAquisicao
                    , pServico.LoginUsuario);
            }
            catch (Exception ex)
            {
                using (StreamWriter outputFile = File.CreateText(@"C:\BPO\LOG\RemessaVortx\" + Convert.ToString(pServico.IDServico) + "_" + pServico.ChaveExterna + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "_ERRO.txt"))
                {
                    outputFile.WriteLine(ex.StackTrace);
                }
                throw new Exception("Erro no Post Vortx: " + ex.Message);
            }

            // ExecutarMethodPOST returns the body whatever the HTTP status, so only an empty body
            // is treated as a failure here.
            if (string.IsNullOrEmpty(responseString))
            {
                throw new Exception("Erro no Post Vortx: Resposta em branco. Este erro pode ocorrer por timeout na requisição!");
            }

            // A reply with a non-blank "message" marks the batch as ERRO with that text. Otherwise
            // the status stays Retorno, and "mensagem" and "id_unico" are kept when present.
            ResponseRemessaAquisicaoVortX ret = JsonConvert.DeserializeObject<ResponseRemessaAquisicaoVortX>(responseString);
            string idunico = string.Empty;
            string mensagem = string.Empty;
            TiposBack.StatusProcessamento status = TiposBack.StatusProcessamento.Retorno;
            if (!string.IsNullOrWhiteSpace(ret.message))
            {
                status = TiposBack.StatusProcessamento.ERRO;
                mensagem = ret.message;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(ret.mensagem))
                {
                    mensagem = ret.mensagem;
                }
                if (!string.IsNullOrWhiteSpace(ret.id_unico))
                {
                    idunico = ret.id_unico;
                }
            }

            // Every row of the batch gets the same status, id and message, because the batch is
            // sent as a single file.
            foreach (DataRow linha in ds.Tables[0].Rows)
            {
                boCessaoVortX.IncluirOperacaoCessaoVortX(pServico.IDServico, Convert.ToString(linha["CONRCESS"]), Convert.ToString(linha["CONROPER"]), Convert.ToInt32(linha["CONRSEQ"]), status, idunico, mensagem);
            }
        }

        /// <summary>
        /// Returns a Base64 zip of the proposal's documents whose file names contain
        /// "ccb_negociavel", or an empty string when the proposal directory, its document list or a
        /// matching document is missing. It throws when the DiretorioGED setting is blank.
        /// </summary>
        private string GerarZipLastros(int pNumeroProposta)
        {
            //monta o nome do arquivo .ZIP
            string nomeArqZIP = "VortX_" + Convert.ToString(pNumeroProposta) + ".zip";

            string diretorioBase = ConfigurationManager.AppSettings["DiretorioGED"];
            if (string.IsNullOrWhiteSpace(diretorioBase))
            {
                throw new Exception("Diretório ZIP não configurado! Favor acionar o administrador do sistema!");
            }

            string diretorioZip = Path.Combine(diretorioBase, @"ZIP");
            if (!Directory.Exists(diretorioZip))
            {
                Directory.CreateDirectory(diretorioZip);
            }
            string arquivoZip = diretorioZip + @"/" + nomeArqZIP;
            // ZipArchiveMode.Create refuses an existing file, so a zip left by an earlier call for
            // the same proposal is deleted first.
            if (File.Exists(arquivoZip))
            {
                File.Delete(arquivoZip);
            }

            // Documents are read from a folder named after the proposal number under the
            // DiretorioGED base directory.
            string diretorioProposta = Path.Combine(diretorioBase, Convert.ToString(pNumeroProposta));
            if (Directory.Exists(diretorioProposta))
            {
                PropostaDocumentos documentos = new BoProposta().ConsultarDocumentosProposta(pNumeroProposta, TiposCartao.TipoDocumento.VortXDocumentos);
                if (documentos != null && documentos.Count > 0)
                {
                    // The match is case-sensitive and runs on the names returned by
                    // ConsultarDocumentosProposta for the VortXDocumentos type.
                    var lastros = documentos.Where(a => a.NomeArquivo.IndexOf("ccb_negociavel") > -1);
                    if (lastros != null && lastros.Count() > 0)
                    {
                        for (int j = 0; j < lastros.Count(); j++)
                        {
                            if (j + 1 == lastros.Count())
                            {
                                using (ZipArchive zip = ZipFile.Open(arquivoZip, ZipArchiveMode.Create))
                                {
                                    zip.CreateEntryFromFile(Path.Combine(diretorioProposta, lastros.ElementAt(j).NomeArquivo), lastros.ElementAt(j).NomeArquivo, CompressionLevel.Optimal);
                                }
                            }
                        }
                        // The whole archive file is read back and returned as one Base64 string,
                        // which is placed in the title's ZipLastros.
                        return Convert.ToBase64String(File.ReadAllBytes(arquivoZip));                        
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the object as JSON by POST and returns the raw response body. It logs a masked
        /// copy of the request to disk and stores the request and the response through
        /// BoBancoMaxima.
        /// </summary>
        private static string ExecutarMethodPOST(int pNumeroProposta, TiposCartao.MetodosAPI pMetodo, string pURL, Dictionary<string, string> pHeader, object pClasseJSON, string pLoginUsuario)
        {
            BoBancoMaxima bm = new BoBancoMaxima();
            string retorno = string.Empty;
            if (pURL.IndexOf("https") > -1)
            {
                // The check looks for "https" anywhere in the URL. SecurityProtocol is
                // process-wide, so this setting applies to every later connection in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            using (var httpClient = new HttpClient())
            {
                // Large remittance files can take up to 600 seconds. On timeout, the blocking
                // .Result below throws, wrapped in an AggregateException.
                httpClient.Timeout = TimeSpan.FromSeconds(600);
                httpClient.DefaultRequestHeaders.Add("accept", "application/json");
                if (pHeader != null && pHeader.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in pHeader)
                    {
                        httpClient.DefaultRequestHeaders.Add(item.Key, item.Value);
                    }
                }
                string json = string.Empty;
                if (pClasseJSON != null)
                {
                    json = JsonConvert.SerializeObject(pClasseJSON);
                }
                string jsonLog = json;
                // Only the log copy has its "handshake" value replaced with "***"; the json
                // variable still holds the real token.
                JObject objLog = string.IsNullOrEmpty(json) ? null : JToken.Parse(json) as JObject;
                if (objLog != null && objLog["handshake"] != null)
                {
                    objLog["handshake"] = "***";
                    jsonLog = objLog.ToString(Formatting.None);
                }
                int IDMensagem = 0;
                // The request is recorded before sending, and the returned id names the JSON log
                // file and links the response stored below.
                IDMensagem = bm.IncluirRequisicaoBancoMaxima(pNumeroProposta, pLoginUsuario, pMetodo, "Remessa Aquisição VortX");                
                using (StreamWriter outputFile = File.CreateText(@"C:\BPO\LOG\RemessaVortx\" + Convert.ToString(IDMensagem) + "_JSON_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt"))
                {
                    outputFile.WriteLine(jsonLog);
                }
                // When pClasseJSON is null, an empty body is posted.
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // PostAsync does not throw on error status codes, so a non-success reply still
                // gives back its body as the result.
                var result = httpClient.PostAsync(pURL, content).Result;
                string resultContent = result.Content.ReadAsStringAsync().Result;
                // The response is stored under the same message id before it is returned to the
                // caller, which parses it.
                bm.IncluirRetornoBancoMaxima(pNumeroProposta, IDMensagem, resultContent);
                retorno = resultContent;
            }
            return retorno;
        }
    }
}
