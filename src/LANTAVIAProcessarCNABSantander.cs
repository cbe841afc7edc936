/*
 * Reads the stored lines of a CNAB 240 return file in order, checks each line's layout and records
 * a per-line status and message through BoArquivos. The file header (record type 0) must be a
 * return file; its sequence number finds the remittance service. Its return code, and that of the
 * lot header (type 1), are kept in locals that later segment A detail lines (type 3) read, so the
 * line order matters. Segment A details find a proposal by contract number, update its release
 * status and call the card pipeline web service with Liberar or NaoLiberar. Return codes become
 * readable text through ObterDescricaoRetorno and DescricaoCodigoRetorno, and the web service
 * address and credentials come from routine parameters mapped by ConverterParametrosRotina.
 */
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Util;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Has no fields: all state lives in locals of ProcessarArquivo, so each call handles one file
    /// on its own, and the three private methods only support that call.
    /// </summary>
    internal class LANTAVIAProcessarCNABSantander : ArquivosProcessamento
    {
        /// <summary>
        /// Throws before any line is marked if the routine parameters or any web-service setting is
        /// missing. A layout error stops the loop after marking the offending line, and the method
        /// then throws that line's message.
        /// </summary>
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            #region Variaveis

            BoArquivos vBoArquivo = new BoArquivos();
            // Used for proposal updates on segment A lines; the contract lookup below creates its
            // own instance.
            TELVOVIO.BPOCartao.BLL.BoProposta vBoProposta = new BPOCartao.BLL.BoProposta();
            BoServicos vBoServ = new BoServicos();

            // A null or empty parameter list aborts the whole file before any line gets a status,
            // as the message asks for the parameters to be registered and the remittance requested
            // again.
            ParametrosRotina vParamRotina = new BPOCartao.BLL.BoParametrosRotina().ConsultarParametrosRotina("RMCNAB_SANTANDER");
            if ((vParamRotina == null) || (vParamRotina.Count == 0))
            {
                throw new Exception("Parâmetros do Santander não localizado! Favor cadastrar os parâmetros e solicitar a remessa novamente!");
            }

            // Only URLWsEsteira, UsuarioWsEsteira and SenhaWsEsteira of the converted parameters
            // are read here; they are passed unchanged to every AcionarEsteiraCartao call.
            ParametrosCNABSantander vParametrosSantander = ConverterParametrosRotina(vParamRotina);

            // These three checks run up front so that a missing setting fails the whole file at
            // once, instead of failing each title separately inside the per-line try block further
            // down.
            if (string.IsNullOrWhiteSpace(vParametrosSantander.URLWsEsteira))
            {
                throw new Exception("URL do WsEsteira não parametrizado!");
            }

            if (string.IsNullOrWhiteSpace(vParametrosSantander.UsuarioWsEsteira))
            {
                throw new Exception("Usuário do WsEsteira não parametrizado!");
            }

            if (string.IsNullOrWhiteSpace(vParametrosSantander.SenhaWsEsteira))
            {
                throw new Exception("Senha do WsEsteira não parametrizado!");
            }

            // Lines are processed in the order this collection returns them; header codes must be
            // read before the details that depend on them.
            LinhasArquivo vListLinhasArquivo = vBoArquivo.ConsultarDetalheArquivo(pArquivo.IdArquivo);

            // Set only by layout errors. The loop then stops, and vResultado, which holds that
            // line's message at that point, is thrown after the loop.
            bool vErroLinha = false;

            // Shared across iterations, so a line that does not assign it is finalized with the
            // text left by an earlier line.
            string vResultado = string.Empty;

            int vNumeroSequencial = 0;

            // Trimmed return codes of the most recent file header and lot header. They persist
            // across iterations so that detail lines can inherit a header rejection; blank or
            // exactly "00" means no error.
            string vRetornoHeaderArquivo = string.Empty;
            string vRetornoHeaderLote = string.Empty;

            // Return code of the current detail line, read from the same positions as the header
            // codes.
            string vRetornoTitulo = string.Empty;

            // Remittance service id found from the file header and passed to
            // PropostaLiberacaoAtualizar; it stays 0 if a detail line comes before any file
            // header.
            int vIdServicoRemessa = 0;

            #endregion

            foreach (LinhaArquivo vLinha in vListLinhasArquivo)
            {
                // Empty or whitespace-only lines are skipped and get no status at all.
                if (!string.IsNullOrWhiteSpace(vLinha.Conteudo))
                {
                    #region Header do Lote

                    // This check comes before every Substring call below, and those calls reach
                    // the last character (Substring(230, 10) ends at position 240), so a short
                    // line would otherwise throw. A wrong length is treated as a layout error that
                    // stops the file.
                    if (vLinha.Conteudo.Length != 240)
                    {
                        vResultado = "Layout inválido! A linha deve conter 240 caracteres!";

                        vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);

                        vErroLinha = true;

                        break;
                    }
                    else
                    {
                        // Character 8 (index 7) is the record type: 0 for the file header, 1 for
                        // the lot header, 3 for a detail line. Any other type, such as a trailer,
                        // falls through without a status being recorded.
                        if (vLinha.Conteudo.Substring(7, 1) == "0")
                        {
                            // Character 143 must be "2", which marks a return file; anything else
                            // stops processing.
                            if (vLinha.Conteudo.Substring(142, 1) != "2")
                            {
                                vResultado = "Arquivo não é do tipo Retorno!";

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);

                                vErroLinha = true;

                                break;
                            }

                            #region Obter IdServico da Remessa

                            // Characters 158-163 hold the file sequence number. Convert.ToInt32
                            // throws FormatException on non-digits; that exception is not caught
                            // here and leaves this line unmarked. Leading zeros are dropped, e.g.
                            // "000123" becomes 123.
                            vNumeroSequencial = Convert.ToInt32(vLinha.Conteudo.Substring(157, 6));

                            // Looks for the generation service whose NRSEQ value equals the number
                            // as text without leading zeros, so "000123" is searched as "123".
                            ServicoRetorno vServicoRetorno = vBoServ.ConsultarRetornoServico(BPOBack.DML.TiposBack.TipoServico.GeracaoCNAB, "NRSEQ", Convert.ToString(vNumeroSequencial));

                            // A null result or an IDServico of 0 both count as not found, and the
                            // file stops because details could not be tied to a remittance.
                            if ((vServicoRetorno == null) || (vServicoRetorno.IDServico == 0))
                            {
                                vResultado = string.Format("Não foi encontrado o serviço de Remessa para o Arquivo Sequencial {0}", vNumeroSequencial);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);

                                vErroLinha = true;

                                break;
                            }

                            // Kept for every following detail line until another file header
                            // replaces it.
                            vIdServicoRemessa = vServicoRetorno.IDServico;

                            #endregion

                            #region Obter informação de Erro

                            // The last 10 characters (positions 231-240) hold up to five
                            // two-character return codes. After trimming, blank or "00" counts as
                            // success. Both branches call ObterDescricaoRetorno so that a valid
                            // header still gets a readable message, e.g. "00" gives "00-Crédito ou
                            // Débito Efetivado".
                            vRetornoHeaderArquivo = vLinha.Conteudo.Substring(230, 10).Trim();
                            if (!string.IsNullOrWhiteSpace(vRetornoHeaderArquivo) && vRetornoHeaderArquivo != "00")
                            {
                                vResultado = ObterDescricaoRetorno(vRetornoHeaderArquivo);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);
                            }
                            else
                            {
                                vResultado = ObterDescricaoRetorno(vRetornoHeaderArquivo);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Valido, vResultado);
                            }

                            #endregion
                        }
                        else if (vLinha.Conteudo.Substring(7, 1) == "1")
                        {
                            #region Obter informação de Erro

                            // Stored before the checks so that later detail lines see this lot's
                            // code.
                            vRetornoHeaderLote = vLinha.Conteudo.Substring(230, 10).Trim();
                            // The file header's code is checked first, so a rejected file marks
                            // each lot header as an error with the file's description even when
                            // the lot's own code is clean.
                            if (!string.IsNullOrWhiteSpace(vRetornoHeaderArquivo) && vRetornoHeaderArquivo != "00")
                            {
                                vResultado = ObterDescricaoRetorno(vRetornoHeaderArquivo);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);
                            }
                            else if (!string.IsNullOrWhiteSpace(vRetornoHeaderLote) && vRetornoHeaderLote != "00")
                            {
                                vResultado = ObterDescricaoRetorno(vRetornoHeaderLote);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vResultado);
                            }
                            else
                            {
                                // A blank lot code trims to length 0, so the message becomes
                                // "Processado com Sucesso!".
                                vResultado = ObterDescricaoRetorno(vRetornoHeaderLote);

                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Valido, vResultado);
                            }

                            #endregion
                        }
                    #endregion

                    #region Detalhe 3
                        
                        else if (vLinha.Conteudo.Substring(7, 1) == "3")
                        {
                            // Reset on every detail line so that a previous title's codes and
                            // status never carry over.
                            string vCodigosRetornoTitulo = string.Empty;
                            // Starts as Indefinido and is set to Erro or Valido only on the
                            // segment A path.
                            TiposCartao.StatusProcessamento vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Indefinido;
                            vRetornoTitulo = vLinha.Conteudo.Substring(230, 10).Trim();

                            // Stays 0 when the contract is not found, which skips the proposal
                            // update and the pipeline call below.
                            int vNumeroProposta = 0;
                      
#region Titulos Pagos
                            // Character 14 is the segment code. Only A and B are handled; a detail
                            // line with any other segment gets no status.
                            if (vLinha.Conteudo.Substring(13, 1) == "A")
                            {
                                // Payment date is eight digits at positions 94-101 in day, month,
                                // year order. The paid value is 15 digits at positions 120-134
                                // with two implied decimals.
                                string vDataPagamento = vLinha.Conteudo.Substring(93, 8);
                                string vValorPago = vLinha.Conteudo.Substring(119, 15);
                                // Positions 178-217 are trimmed, the label is removed and the
                                // result is trimmed again, e.g. "Pagamento do Contrato: 123456   "
                                // becomes "123456".
                                string vNumeroContrato = vLinha.Conteudo.Substring(177, 40).Trim().Replace("Pagamento do Contrato:", string.Empty).Trim();

                                Proposta vProposta = new BPOCartao.BLL.BoProposta().ConsultarPropostaContrato(vNumeroContrato);
                                // A missing proposal marks the title as Erro but updates nothing.
                                // The file line itself is still recorded as Valido further down,
                                // with the not-found message.
                                if ((vProposta == null) || (vProposta.NumeroProposta == 0))
                                {
                                    vResultado = string.Format("Contrato {0} não localizado na Esteira!", vNumeroContrato);
                                    vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Erro;
                                }
                                else
                                {
                                    vNumeroProposta = vProposta.NumeroProposta;

                                    // Precedence is file header, then lot header, then the title's
                                    // own code. The first one that is neither blank nor "00"
                                    // decides the error message and is stored as the title's
                                    // codes. Example: file "00", lot blank, title "AGBD" gives
                                    // Erro with "AG-Agência/Conta Corrente/DV Inválido;
                                    // BD-Inclusão Efetuada com Sucesso".
                                    if (!string.IsNullOrWhiteSpace(vRetornoHeaderArquivo) && vRetornoHeaderArquivo != "00")
                                    {
                                        vResultado = ObterDescricaoRetorno(vRetornoHeaderArquivo);
                                        vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Erro;
                                        vCodigosRetornoTitulo = vRetornoHeaderArquivo;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(vRetornoHeaderLote) && vRetornoHeaderLote != "00")
                                    {
                                        vResultado = ObterDescricaoRetorno(vRetornoHeaderLote);
                                        vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Erro;
                                        vCodigosRetornoTitulo = vRetornoHeaderLote;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(vRetornoTitulo) && vRetornoTitulo != "00")
                                    {
                                        vResultado = ObterDescricaoRetorno(vRetornoTitulo);
                                        vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Erro;
                                        vCodigosRetornoTitulo = vRetornoTitulo;
                                    }
                                    else
                                    {
                                        // Reached only when all three codes are blank or "00". The
                                        // message is "00-Crédito ou Débito Efetivado" for "00", or
                                        // "Processado com Sucesso!" for a blank code.
                                        vStProcessamentoTitulo = TiposCartao.StatusProcessamento.Valido;

                                        vResultado = ObterDescricaoRetorno(vRetornoTitulo);
                                        vCodigosRetornoTitulo = vRetornoTitulo;
                                    }
                                }

                                // Covers the date and value conversions, the proposal update and
                                // the web service call. Any exception marks only this line as Erro
                                // with the exception message, and the loop continues without
                                // setting vErroLinha.
                                try
                                {
                                    if (vNumeroProposta > 0)
                                    {
                                        if (vStProcessamentoTitulo == TiposCartao.StatusProcessamento.Valido)
                                        {
                                            // The first two, next two and last four characters are
                                            // joined with slashes, and Convert.ToDateTime parses
                                            // the result with the current culture. A malformed
                                            // date throws here and is caught below.
                                            DateTime vDataOper = Convert.ToDateTime(vDataPagamento.Substring(0, 2) + "/" + vDataPagamento.Substring(2, 2) + "/" + vDataPagamento.Substring(4, 4));
                                            
                                            vBoProposta.PropostaLiberacaoAtualizar(vIdServicoRemessa, vNumeroProposta, TiposCartao.StatusProcessamento.Valido, vDataOper, Convert.ToDouble(vValorPago) / 100, vCodigosRetornoTitulo, vResultado);

                                            // Liberar na Esteira do Cartão
                                            EsteiraCartao.AcionarEsteiraCartao(vParametrosSantander.URLWsEsteira, vParametrosSantander.UsuarioWsEsteira, vParametrosSantander.SenhaWsEsteira, vNumeroProposta, 
                                                vResultado, TiposCartao.TipoAcaoEsteira.Liberar, false);
                                        }
                                        else
                                        {
                                            // The error path stores Constantes.DataIndeterminada
                                            // and a value of 0, then sends NaoLiberar with
                                            // vResultado as the reason text.
                                            vBoProposta.PropostaLiberacaoAtualizar(vIdServicoRemessa, vNumeroProposta, TiposCartao.StatusProcessamento.Erro, Constantes.DataIndeterminada, 0, vCodigosRetornoTitulo, vResultado);
                                            
                                            // Erro não Liberar na Esteira do Cartão
                                            EsteiraCartao.AcionarEsteiraCartao(vParametrosSantander.URLWsEsteira, vParametrosSantander.UsuarioWsEsteira, vParametrosSantander.SenhaWsEsteira, vNumeroProposta, 
                                                vResultado, TiposCartao.TipoAcaoEsteira.NaoLiberar, false);
                                        }
                                    }

                                    // Reached only when nothing threw, and it records Valido even
                                    // for titles whose status is Erro. The title's outcome is
                                    // carried by vResultado and by the proposal update.
                                    vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Valido, vResultado);
                                }
                                catch (Exception vEx)
                                {
                                    // Only this line is marked; earlier lines keep their statuses
                                    // and later lines are still processed.
                                    vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Erro, vEx.Message);
                                }
                            }
#endregion
#region Titulos Pendentes
                            else if (vLinha.Conteudo.Substring(13, 1) == "B")
                            {
                                // Segment B lines update no proposal. They are marked Valido with
                                // whatever vResultado currently holds, which comes from an earlier
                                // line.
                                vBoArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, vLinha.NrLinha, TiposBack.StatusProcessamento.Valido, vResultado);
                            }
#endregion
                        }

                        #endregion
                    }
                }
            }

            // When the loop stopped early, the stopping line is already marked Erro, and the lines
            // before it keep their statuses and proposal updates. Lines after it get no status at
            // all.
            if(vErroLinha)
            {
                throw new Exception(vResultado);
            }
        }

        /// <summary>
        /// Obter Descrição do(s) código(s) de retorno
        /// </summary>
        /// <param name="pCodigosRetorno">Códigos de Retorno (2, 4, 6, 8 ou 10 caracteres)</param>
        /// <returns>Descrição(ões) do(s) código(s) de retorno</returns>
        private string ObterDescricaoRetorno(string pCodigosRetorno)
        {
            // This default is returned for any length other than 2, 4, 6, 8 or 10. That includes
            // the empty string left by trimming a blank field, and odd lengths such as "AGB". A
            // null argument would throw at Length, but callers always pass trimmed substrings.
            string vDescricao = "Processado com Sucesso!";

            // Each length is split into consecutive two-character codes, and each code is
            // translated separately and joined with "; ". For example, "AGBD" gives
            // "AG-Agência/Conta Corrente/DV Inválido; BD-Inclusão Efetuada com Sucesso".
            if (pCodigosRetorno.Length == 2)
            {
                vDescricao = DescricaoCodigoRetorno(pCodigosRetorno);
            }
            else if (pCodigosRetorno.Length == 4)
            {
                string vCodigo = pCodigosRetorno.Substring(0, 2);

                vDescricao = DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(2, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo);
            }
            else if (pCodigosRetorno.Length == 6)
            {
                string vCodigo = pCodigosRetorno.Substring(0, 2);

                vDescricao = DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(2, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(4, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo);
            }
            else if (pCodigosRetorno.Length == 8)
            {
                string vCodigo = pCodigosRetorno.Substring(0, 2);

                vDescricao = DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(2, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(4, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(6, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo);
            }
            else if (pCodigosRetorno.Length == 10)
            {
                // Ten characters is the full width of the trimmed return field, so five codes is
                // the most a field can hold.
                string vCodigo = pCodigosRetorno.Substring(0, 2);

                vDescricao = DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(2, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(4, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(6, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo) + "; ";

                vCodigo = pCodigosRetorno.Substring(8, 2);

                vDescricao += DescricaoCodigoRetorno(vCodigo);
            }

            return vDescricao;
        }

        /// <summary>
        /// Obter Descrição de Retorno
        /// </summary>
        /// <param name="pCodigoRetorno">Código de Retorno (2 caracteres)</param>
        /// <returns>Descrição do Retorno</returns>
        private string DescricaoCodigoRetorno(string pCodigoRetorno)
        {
            // Codes not listed below return this empty string. In multi-code output that leaves an
            // empty part between separators, e.g. "QQ00" gives "; 00-Crédito ou Débito Efetivado".
            string vDescricao = string.Empty;

            // Comparisons use == and are exact and case-sensitive, so "ag" matches nothing and
            // yields an empty description.
            if (pCodigoRetorno == "00")
            {
                vDescricao = "00-Crédito ou Débito Efetivado";
            }
            else if (pCodigoRetorno == "01")
            {
                vDescricao = "01-Insuficiência de Fundos - Débito Não Efetuado";
            }
            else if (pCodigoRetorno == "02")
            {
                vDescricao = "02-Crédito ou Débito Cancelado pelo Pagador/Credor";
            }
            else if (pCodigoRetorno == "03")
            {
                vDescricao = "03-Débito Autorizado pela Agência - Efetuado";
            }
            else if (pCodigoRetorno == "AA")
            {
                vDescricao = "AA-Controle Inválido";
            }
            else if (pCodigoRetorno == "AB")
            {
                vDescricao = "AB-Tipo de Operação Inválido";
            }
            else if (pCodigoRetorno == "AC")
            {
                vDescricao = "AC-Tipo de Serviço Inválido";
            }
            else if (pCodigoRetorno == "AD")
            {
                vDescricao = "AD-Forma de Lançamento Inválida";
            }
            else if (pCodigoRetorno == "AE")
            {
                vDescricao = "AE-Tipo/Número de Inscrição Inválido (gerado na crítica ou para informar rejeição)*";
            }
            else if (pCodigoRetorno == "AF")
            {
                vDescricao = "AF-Código de Convênio Inválido";
            }
            else if (pCodigoRetorno == "AG")
            {
                vDescricao = "AG-Agência/Conta Corrente/DV Inválido";
            }
            else if (pCodigoRetorno == "AH")
            {
                vDescricao = "AH-Número Seqüencial do Registro no Lote Inválido";
            }
            else if (pCodigoRetorno == "AI")
            {
                vDescricao = "AI-Código de Segmento de Detalhe Inválido";
            }
            else if (pCodigoRetorno == "AJ")
            {
                vDescricao = "AJ-Tipo de Movimento Inválido";
            }
            else if (pCodigoRetorno == "AK")
            {
                vDescricao = "AK-Código da Câmara de Compensação do Banco do Favorecido/Depositário Inválido";
            }
            else if (pCodigoRetorno == "AL")
            {
                vDescricao = "AL-Código do Banco do Favorecido, Instituição de Pagamento ou Depositário Inválido";
            }
            else if (pCodigoRetorno == "AM")
            {
                vDescricao = "AM-Agência Mantenedora da Conta Corrente do Favorecido Inválida";
            }
            else if (pCodigoRetorno == "AN")
            {
                vDescricao = "AN-Conta Corrente/DV /Conta de Pagamento do Favorecido Inválido";
            }
            else if (pCodigoRetorno == "AO")
            {
                vDescricao = "AO-Nome do Favorecido não Informado";
            }
            else if (pCodigoRetorno == "AP")
            {
                vDescricao = "AP-Data Lançamento Inválida/Vencimento Inválido/Data de Pagamento não permitida.";
            }
            else if (pCodigoRetorno == "AQ")
            {
                vDescricao = "AQ-Tipo/Quantidade da Moeda Inválido";
            }
            else if (pCodigoRetorno == "AR")
            {
                vDescricao = "AR-Valor do Lançamento Inválido/Divergente/Zerado";
            }
            else if (pCodigoRetorno == "AS")
            {
                vDescricao = "AS-Aviso ao Favorecido - Identificação Inválida";
            }
            else if (pCodigoRetorno == "AT")
            {
                vDescricao = "AT-Tipo/Número de Inscrição do Favorecido/Contribuinte Inválido";
            }
            else if (pCodigoRetorno == "AU")
            {
                vDescricao = "AU-Logradouro do Favorecido não Informado";
            }
            else if (pCodigoRetorno == "AV")
            {
                vDescricao = "AV-Número do Local do Favorecido não Informado";
            }
            else if (pCodigoRetorno == "AW")
            {
                vDescricao = "AW-Cidade do Favorecido não Informada";
            }
            else if (pCodigoRetorno == "AX")
            {
                vDescricao = "AX-CEP/Complemento do Favorecido Inválido";
            }
            else if (pCodigoRetorno == "AY")
            {
                vDescricao = "AY-Sigla do Estado do Favorecido Inválido";
            }
            else if (pCodigoRetorno == "AZ")
            {
                vDescricao = "AZ-Código/Nome do Banco Depositário Inválido";
            }
            else if (pCodigoRetorno == "BA")
            {
                vDescricao = "BA-Código/Nome da Agência Depositário não Informado";
            }
            else if (pCodigoRetorno == "BB")
            {
                vDescricao = "BB-Número do Documento Inválido(Seu Número)";
            }
            else if (pCodigoRetorno == "BC")
            {
                vDescricao = "BC-Nosso Número Invalido";
            }
            else if (pCodigoRetorno == "BD")
            {
                vDescricao = "BD-Inclusão Efetuada com Sucesso";
            }
            else if (pCodigoRetorno == "BE")
            {
                vDescricao = "BE-Alteração Efetuada com Sucesso";
            }
            else if (pCodigoRetorno == "BF")
            {
                vDescricao = "BF-Exclusão Efetuada com Sucesso";
            }
            else if (pCodigoRetorno == "BG")
            {
                vDescricao = "BG-Agência/Conta Impedida Legalmente";
            }
            else if (pCodigoRetorno == "B1")
            {
                vDescricao = "B1-Bloqueado Pendente de Autorização";
            }
            else if (pCodigoRetorno == "B3")
            {
                vDescricao = "B3-Bloqueado pelo cliente";
            }
            else if (pCodigoRetorno == "B4")
            {
                vDescricao = "B4-Bloqueado pela captura de título da cobrança";
            }
            else if (pCodigoRetorno == "B8")
            {
                vDescricao = "B8-Bloqueado pela Validação de Tributos";
            }
            else if (pCodigoRetorno == "CA")
            {
                vDescricao = "CA-Código de barras - Código do Banco Inválido";
            }
            else if (pCodigoRetorno == "CB")
            {
                vDescricao = "CB-Código de barras - Código da Moeda Inválido";
            }
            else if (pCodigoRetorno == "CC")
            {
                vDescricao = "CC-Código de barras - Dígito Verificador Geral Inválido";
            }
            else if (pCodigoRetorno == "CD")
            {
                vDescricao = "CD-Código de barras - Valor do Título Inválido";
            }
            else if (pCodigoRetorno == "CE")
            {
                vDescricao = "CE-Código de barras - Campo Livre Inválido";
            }
            else if (pCodigoRetorno == "CF")
            {
                vDescricao = "CF-Valor do Documento/Principal/menor que o mínimo Inválido";
            }
            else if (pCodigoRetorno == "CH")
            {
                vDescricao = "CH-Valor do Desconto Inválido";
            }
            else if (pCodigoRetorno == "CI")
            {
                vDescricao = "CI-Valor de Mora Inválido";
            }
            else if (pCodigoRetorno == "CJ")
            {
                vDescricao = "CJ-Valor da Multa Inválido";
            }
            else if (pCodigoRetorno == "CK")
            {
                vDescricao = "CK-Valor do IR Inválido";
            }
            else if (pCodigoRetorno == "CL")
            {
                vDescricao = "CL-Valor do ISS Inválido";
            }
            else if (pCodigoRetorno == "CG")
            {
                vDescricao = "CG-Valor do Abatimento inválido";
            }
            else if (pCodigoRetorno == "CM")
            {
                vDescricao = "CM-Valor do IOF Inválido";
            }
            else if (pCodigoRetorno == "CN")
            {
                vDescricao = "CN-Valor de Outras Deduções Inválido";
            }
            else if (pCodigoRetorno == "CO")
            {
                vDescricao = "CO-Valor de Outros Acréscimos Inválido";
            }
            else if (pCodigoRetorno == "HA")
            {
                vDescricao = "HA-Lote Não Aceito";
            }
            else if (pCodigoRetorno == "HB")
            {
                vDescricao = "HB-Inscrição da Empresa Inválida para o Contrato";
            }
            else if (pCodigoRetorno == "HC")
            {
                vDescricao = "HC-Convênio com a Empresa Inexistente/Inválido para o Contrato";
            }
            else if (pCodigoRetorno == "HD")
            {
                vDescricao = "HD-Agência/Conta Corrente da Empresa Inexistente/Inválida para o Contrato";
            }
            else if (pCodigoRetorno == "HE")
            {
                vDescricao = "HE-Tipo de Serviço Inválido para o Contrato";
            }
            else if (pCodigoRetorno == "HF")
            {
                vDescricao = "HF-Conta Corrente da Empresa com Saldo Insuficiente";
            }
            else if (pCodigoRetorno == "HG")
            {
                vDescricao = "HG-Lote de Serviço fora de Seqüência";
            }
            else if (pCodigoRetorno == "HH")
            {
                vDescricao = "HH-Lote de Serviço Inválido";
            }
            else if (pCodigoRetorno == "HI")
            {
                vDescricao = "HI-Arquivo não aceito";
            }
            else if (pCodigoRetorno == "HJ")
            {
                vDescricao = "HJ-Tipo de Registro Inválido";
            }
            else if (pCodigoRetorno == "HL")
            {
                vDescricao = "HL-Versão de Layout Inválida";
            }
            else if (pCodigoRetorno == "HU")
            {
                vDescricao = "HU-Data / hora de Envio Inválida";
            }
            else if (pCodigoRetorno == "IA")
            {
                vDescricao = "IA-Pagamento exclusive em Cartório.";
            }
            else if (pCodigoRetorno == "IJ")
            {
                vDescricao = "IJ-Competência ou Período de Referencia ou Número da Parcela invalido";
            }
            else if (pCodigoRetorno == "IL")
            {
                vDescricao = "IL-Código Pagamento / Receita não numérico ou com zeros";
            }
            else if (pCodigoRetorno == "IM")
            {
                vDescricao = "IM-Município Invalido";
            }
            else if (pCodigoRetorno == "IN")
            {
                vDescricao = "IN-Número Declaração Invalido";
            }
            else if (pCodigoRetorno == "IO")
            {
                vDescricao = "IO-Número Etiqueta invalido";
            }
            else if (pCodigoRetorno == "IP")
            {
                vDescricao = "IP-Número Notificação invalido";
            }
            else if (pCodigoRetorno == "IQ")
            {
                vDescricao = "IQ-Inscrição Estadual invalida";
            }
            else if (pCodigoRetorno == "IR")
            {
                vDescricao = "IR-Dívida Ativa Invalida";
            }
            else if (pCodigoRetorno == "IS")
            {
                vDescricao = "IS-Valor Honorários ou Outros Acréscimos invalido";
            }
            else if (pCodigoRetorno == "IT")
            {
                vDescricao = "IT-Período Apuração invalido";
            }
            else if (pCodigoRetorno == "IU")
            {
                vDescricao = "IU-Valor ou Percentual da Receita invalido";
            }
            else if (pCodigoRetorno == "IV")
            {
                vDescricao = "IV-Número referência invalida";
            }
            else if (pCodigoRetorno == "PA")
            {
                vDescricao = "PA-Pix não efetivado";
            }
            else if (pCodigoRetorno == "PB")
            {
                vDescricao = "PB-Transação interrompida devido a erro no PSP do Recebedor";
            }
            else if (pCodigoRetorno == "PC")
            {
                vDescricao = "PC-Número da conta transacional encerrada no PSP do Recebedor";
            }
            else if (pCodigoRetorno == "PD")
            {
                vDescricao = "PD-Tipo incorreto para a conta transacional especificada";
            }
            else if (pCodigoRetorno == "PE")
            {
                vDescricao = "PE-Tipo de transação não é suportado/autorizado na conta transacional especificada";
            }
            else if (pCodigoRetorno == "PF")
            {
                vDescricao = "PF-CPF/CNPJ do usuário recebedor não é consistente com o titular da conta transacional especificada";
            }
            else if (pCodigoRetorno == "PG")
            {
                vDescricao = "PG-CPF/CNPJ do usuário recebedor incorreto";
            }
            else if (pCodigoRetorno == "PH")
            {
                vDescricao = "PH-Ordem rejeitada pelo PSP do Recebedor";
            }
            else if (pCodigoRetorno == "PI")
            {
                vDescricao = "PI-ISPB do PSP do Pagador inválido ou inexistente";
            }
            else if (pCodigoRetorno == "PJ")
            {
                vDescricao = "PJ-Chave não cadastrada no DICT";
            }
            else if (pCodigoRetorno == "SC")
            {
                vDescricao = "SC-Validação parcial";
            }
            else if (pCodigoRetorno == "TA")
            {
                vDescricao = "TA-Lote não Aceito - Totais do Lote com Diferença";
            }
            else if (pCodigoRetorno == "XB")
            {
                vDescricao = "XB-Número de Inscrição do Contribuinte Inválido";
            }
            else if (pCodigoRetorno == "XC")
            {
                vDescricao = "XC-Código do Pagamento ou Competência ou Número de Inscrição Inválido";
            }
            else if (pCodigoRetorno == "XF")
            {
                vDescricao = "XF-Código do Pagamento ou Competência não Numérico ou igual a zeros";
            }
            else if (pCodigoRetorno == "YA")
            {
                vDescricao = "YA-Título não Encontrado";
            }
            else if (pCodigoRetorno == "YB")
            {
                vDescricao = "YB-Identificação Registro Opcional Inválido";
            }
            else if (pCodigoRetorno == "YC")
            {
                vDescricao = "YC-Código Padrão Inválido";
            }
            else if (pCodigoRetorno == "YD")
            {
                vDescricao = "YD-Código de Ocorrência Inválido";
            }
            else if (pCodigoRetorno == "YE")
            {
                vDescricao = "YE-Complemento de Ocorrência Inválido";
            }
            else if (pCodigoRetorno == "YF")
            {
                vDescricao = "YF-Alegação já Informada";
            }
            else if (pCodigoRetorno == "ZA")
            {
                vDescricao = "ZA-Transferência Devolvida";
            }
            else if (pCodigoRetorno == "ZB")
            {
                vDescricao = "ZB-Transferência mesma titularidade não permitida";
            }
            else if (pCodigoRetorno == "ZC")
            {
                vDescricao = "ZC-Código pagamento Tributo inválido";
            }
            else if (pCodigoRetorno == "ZD")
            {
                vDescricao = "ZD-Competência Inválida";
            }
            else if (pCodigoRetorno == "ZE")
            {
                vDescricao = "ZE-Título Bloqueado na base";
            }
            else if (pCodigoRetorno == "ZF")
            {
                vDescricao = "ZF-Sistema em Contingência – Título com valor maior que referência";
            }
            else if (pCodigoRetorno == "ZG")
            {
                vDescricao = "ZG-Sistema em Contingência – Título vencido (pagamento de cobrança)";
            }
            else if (pCodigoRetorno == "ZG")
            {
                vDescricao = "ZG-Banco destino não Recebe DOC/Pix (pagamentos/transferências)";
            }
            else if (pCodigoRetorno == "ZH")
            {
                vDescricao = "ZH-Sistema em contingência - Título indexado";
            }
            else if (pCodigoRetorno == "ZI")
            {
                vDescricao = "ZI-Beneficiário divergente";
            }
            else if (pCodigoRetorno == "ZJ")
            {
                vDescricao = "ZJ-Limite de pagamentos parciais excedido";
            }
            else if (pCodigoRetorno == "ZK")
            {
                vDescricao = "ZK-Título já liquidado";
            }
            else if (pCodigoRetorno == "ZT")
            {
                vDescricao = "ZT-Valor outras entidades inválido";
            }
            else if (pCodigoRetorno == "ZU")
            {
                vDescricao = "ZU-Sistema Origem Inválido";
            }
            else if (pCodigoRetorno == "ZW")
            {
                vDescricao = "ZW-Banco Destino não recebe DOC";
            }
            else if (pCodigoRetorno == "ZX")
            {
                vDescricao = "ZX-Banco Destino inoperante para DOC";
            }
            else if (pCodigoRetorno == "ZY")
            {
                vDescricao = "ZY-Código do Histórico de Credito Invalido";
            }
            else if (pCodigoRetorno == "ZV")
            {
                vDescricao = "ZV-Autorização iniciada no Internet Banking";
            }
            else if (pCodigoRetorno == "Z0")
            {
                vDescricao = "Z0-Conta com bloqueio*";
            }
            else if (pCodigoRetorno == "Z1")
            {
                vDescricao = "Z1-Conta fechada. É necessário ativar a conta*";
            }
            else if (pCodigoRetorno == "Z2")
            {
                vDescricao = "Z2-Conta com movimento controlado*";
            }
            else if (pCodigoRetorno == "Z3")
            {
                vDescricao = "Z3-Conta cancelada*";
            }
            else if (pCodigoRetorno == "Z4")
            {
                vDescricao = "Z4-Registro inconsistente (Título)*";
            }
            else if (pCodigoRetorno == "Z5")
            {
                vDescricao = "Z5-Apresentação indevida (Título)*";
            }
            else if (pCodigoRetorno == "Z6")
            {
                vDescricao = "Z6-Dados do destinatário inválidos*";
            }
            else if (pCodigoRetorno == "Z7")
            {
                vDescricao = "Z7-Agência ou conta destinatária do crédito inválida*";
            }
            else if (pCodigoRetorno == "Z8")
            {
                vDescricao = "Z8-Divergência na titularidade*";
            }
            else if (pCodigoRetorno == "Z9")
            {
                vDescricao = "Z9-Conta destinatária do crédito encerrada*";
            }

            return vDescricao;
        }

        /// <summary>
        /// Converter lista dos parâmetros em parâmetros específicos de geração do CNAB
        /// </summary>
        /// <param name="_paramRot">Lista de parâmetros</param>
        /// <returns>Parâmetros específicos na geração do CNAB</returns>
        private ParametrosCNABSantander ConverterParametrosRotina(ParametrosRotina _paramRot)
        {            
            // Header and HeaderLote are created before the loop so their properties can be
            // assigned. Properties with no matching parameter keep their defaults.
            ParametrosCNABSantander vRetorno = new ParametrosCNABSantander();
            vRetorno.Header = new ParametrosCNABSantanderHeader();
            vRetorno.HeaderLote = new ParametrosCNABSantanderHeaderLote();

            // Parameter names are compared exactly. Names not listed are ignored, and if a name
            // repeats, the last occurrence overwrites the earlier ones.
            foreach (var _item in _paramRot)
            {
                #region Sequencia Remessa, Diretorio e NomeArquivo, WS
                if (_item.NomeParametro == "NRSEQ")
                {
                    // NRSEQ is the only parameter converted to a number; every other value is
                    // stored as raw text.
                    vRetorno.NumeroSequencial = Converter.NullToInt32Zero(_item.Conteudo);
                }
                else if (_item.NomeParametro == "DIRREM")
                {
                    vRetorno.DiretorioRemessa = _item.Conteudo;
                }
                else if (_item.NomeParametro == "NMARQ")
                {
                    vRetorno.NomeArquivo = _item.Conteudo;
                }
                else if (_item.NomeParametro == "URL_WSESTEIRA")
                {
                    // URL, user and password are the three settings ProcessarArquivo requires to
                    // be non-blank before it reads any line.
                    vRetorno.URLWsEsteira = _item.Conteudo;
                }
                else if (_item.NomeParametro == "USER_WSESTEIRA")
                {
                    vRetorno.UsuarioWsEsteira = _item.Conteudo;
                }
                else if (_item.NomeParametro == "PASS_WSESTEIRA")
                {
                    vRetorno.SenhaWsEsteira = _item.Conteudo;
                }
                #endregion

                #region Header Arquivo

                // Número do contrato da empresa com o Banco
                else if (_item.NomeParametro == "HEADER_CMP1")
                {
                    vRetorno.Header.CodigoConvenioBanco = _item.Conteudo;
                }

                // Código da Agência Mantenedora da Conta
                else if (_item.NomeParametro == "HEADER_CMP2")
                {
                    vRetorno.Header.AgenciaMantenedoraDaConta = _item.Conteudo;
                }

                // Número da Conta Corrente da Empresa
                else if (_item.NomeParametro == "HEADER_CMP3")
                {
                    vRetorno.Header.NumeroContaCorrente = _item.Conteudo;
                }

                // Dígito da Conta Corrente da Empresa
                else if (_item.NomeParametro == "HEADER_CMP4")
                {
                    vRetorno.Header.DigitoContaCorrente = _item.Conteudo;
                }
                #endregion

                #region Header Lote
                // Código de Serviço
                else if (_item.NomeParametro == "HEADERLT_CMP1")
                {
                    vRetorno.HeaderLote.TipoServico = _item.Conteudo;
                }
                #endregion
            }

            // The result is never null, though any of its string properties may be null when the
            // matching parameter is absent.
            return vRetorno;
        }
    }
}
