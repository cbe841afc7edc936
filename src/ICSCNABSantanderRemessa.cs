/*
 * Writes a fixed-width CNAB remittance file for the proposals returned by BoCNABSantander, then
 * registers and approves those proposals on the esteira. ProcessarServico loads the
 * RMCNAB_SANTANDER routine parameters and the bank list and validates them. It then queries the
 * proposals, writes the file, stores the next sequence number, and records that number and the
 * file name as service results. The file holds a file header, a batch header, a segment A and B
 * pair per proposal, a batch trailer and a file trailer. Line counters, the line sequence and the
 * payment sum are instance fields that the writer raises and the trailer builders read, so lines
 * must be built in that order.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using TELVOVIO.Util;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.BLL;

namespace TELVOVIO.BPOServ
{
    // CLASSE DE SERVIÇO DA REMESSA DO CNAB SANTANDER
    class ICSCNABSantanderRemessa : BPOServices
    {
        #region Implementation of BPOServices

        /// <summary>
        /// Lines of the single batch: the batch header, every segment and the batch trailer.
        /// MontaLinhaTraillerLote reads it.
        /// </summary>
        private int _qtdRegistrosLote;
        /// <summary>
        /// Every line of the file, including the file trailer, which is counted before it is
        /// written. With two proposals this gives 1 header + 1 batch header + 4 segments + 1 batch
        /// trailer + 1 file trailer = 8.
        /// </summary>
        private int _qtdRegistrosArquivo;
        /// <summary>
        /// Sum of PPVLRLIQ over all proposals, each value rounded to two decimals before it is
        /// added. It is written in the batch trailer.
        /// </summary>
        private double _somaValorPagamento;
        /// <summary>
        /// Set by GerarArquivoRemessaCNAB to the formatted name and later stored as the NMARQ
        /// service result.
        /// </summary>
        private string _nomeArquivo = string.Empty;

        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        /// <summary>
        /// Scheduling does nothing for this service; all work happens in ProcessarServico.
        /// </summary>
        public void AgendarServico(int pIdServico) {}

        public void ProcessarServico(int pIdServico)
        {
            BoServicos _boServicos = new BoServicos();
            TELVOVIO.BPOCartao.BLL.BoParametrosRotina _boParametrosRotina = new TELVOVIO.BPOCartao.BLL.BoParametrosRotina();
            TELVOVIO.BPOBack.BLL.BoBanco _boBanco = new TELVOVIO.BPOBack.BLL.BoBanco();
            Servico _servico = _boServicos.ConsultarServico(pIdServico);
            Bancos _bancos;
            TELVOVIO.BPOCartao.DML.ParametrosRotina _parametrosRotina;

            // Consultar os Parametros da Rotina CNAB
            _bancos = _boBanco.ObterListaBancos();
            _parametrosRotina = _boParametrosRotina.ConsultarParametrosRotina("RMCNAB_SANTANDER");
            // A missing or empty parameter set stops the run before any file is written.
            if (_parametrosRotina == null || _parametrosRotina.Count == 0)
            {
                throw new Exception("Parâmetros da Remessa Santander não localizado! Favor cadastrar os parâmetros e solicitar a remessa novamente!");
            }
            TELVOVIO.BPOCartao.DML.ParametrosCNABSantander _parametros = ConverterParametrosRotina(_parametrosRotina);
            if (String.IsNullOrWhiteSpace(_parametros.DiretorioRemessa))
            {
                throw new Exception("Diretório de Remessa não parametrizado!");
            }
            if (String.IsNullOrWhiteSpace(_parametros.NomeArquivo))
            {
                throw new Exception("Nome do Arquivo de Remessa não parametrizado!");
            }
            // Only the first bank in the list is used later, for the CNPJ and name in both
            // headers.
            if (_bancos.Count == 0)
            {
                throw new Exception("Banco não cadastrado na tabela de Bancos. Favor cadastrar e solicitar a remessa novamente!");
            }

            // Consultar as propostas que serão enviadas na remessa
            TELVOVIO.BPOCartao.BLL.BoCNABSantander _boCNAB = new TELVOVIO.BPOCartao.BLL.BoCNABSantander();
            DataSet _DS = _boCNAB.ConsultarPropostasRemessaCNAB();
            // With no proposals, no file is created and the stored sequence is not advanced.
            if (_DS.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Não existe proposta disponível na Esteira para envio do CNAB!");
            }

            // The sequence is stored only after the file is written, so an exception during
            // generation leaves NRSEQ unchanged and the next run reuses the same number.
            GerarArquivoRemessaCNAB(_parametros, _bancos[0], _DS);
            AtualizarSequencialArquivo(_parametros);
            // Inclui o número do arquivo no serviço
            _boServicos.IncluirServicoRetorno(_servico.IDServico, "NRSEQ", Convert.ToString(_parametros.NumeroSequencial + 1));
            _boServicos.IncluirServicoRetorno(_servico.IDServico, "NMARQ", _nomeArquivo);

            // Runs last, so failures on single proposals are logged on those proposals and do not
            // undo the file or the stored sequence.
            AtualizarEsteiraPropostas(_servico, _DS);
        }

        private int _sequencialLinha = 1;
        /// <summary>
        /// Overwrites any file of the same name in DiretorioRemessa. Each counter is raised right
        /// after its line is written, except around the trailers, whose lines are counted before
        /// they are built so that they include themselves.
        /// </summary>
        private void GerarArquivoRemessaCNAB(TELVOVIO.BPOCartao.DML.ParametrosCNABSantander pParametros, TELVOVIO.BPOBack.DML.Banco pBanco, DataSet pDS)
        {
            String _dir = pParametros.DiretorioRemessa;
            _nomeArquivo = pParametros.NomeArquivo;
            _nomeArquivo = FormatarNomeArquivo(pParametros, _nomeArquivo);
            String _caminho = Path.Combine(_dir, _nomeArquivo);

            try
            {
                // First false omits the byte order mark; second false replaces invalid characters
                // instead of throwing.
                var _enc = new UTF8Encoding(false, false);
                using (TextWriter _tw = new StreamWriter(_caminho, false, _enc))
                {
                    // HEADER
                    _tw.WriteLine(MontaLinhaHeader(pParametros, pBanco));
                    _qtdRegistrosArquivo += 1;

                    // HEADER DE LOTE
                    _tw.WriteLine(MontaLinhaHeaderLote(pParametros, pBanco));
                    _qtdRegistrosLote += 1;
                    _qtdRegistrosArquivo += 1;

                    // SEGMENTOS A E B DOS BENEFICIÁRIOS
                    foreach (DataRow _item in pDS.Tables[0].Rows)
                    {
                        _tw.WriteLine(MontaLinhaSegmentoA(_item));
                        // Raised after the A line, so the B line of the same proposal carries the
                        // next number: the first proposal gets 1 and 2, the second 3 and 4.
                        _sequencialLinha += 1;
                        _qtdRegistrosLote += 1;
                        _qtdRegistrosArquivo += 1;

                        _tw.WriteLine(MontaLinhaSegmentoB(_item));
                        _sequencialLinha += 1;
                        _qtdRegistrosLote += 1;
                        _qtdRegistrosArquivo += 1;

                        _somaValorPagamento += Math.Round(Convert.ToDouble(_item["PPVLRLIQ"]), 2);
                    }

                    // TRAILLER DE LOTE
                    _qtdRegistrosLote += 1;
                    _qtdRegistrosArquivo += 1;
                    _tw.WriteLine(MontaLinhaTraillerLote());
                    // The file trailer is counted ahead of being written because it reports a
                    // total that includes itself.
                    _qtdRegistrosArquivo += 1;

                    // TRAILLER DO ARQUIVO
                    _tw.Write(MontaLinhaTrailler());

                    _tw.Flush();
                    _tw.Close();
                }

            }
            catch (Exception ex)
            {
                // Any failure, including one from the line builders, surfaces as a plain Exception
                // with only the original message. A partly written file stays on disk.
                throw new Exception("Erro na geração do arquivo: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores NumeroSequencial + 1 as the new NRSEQ, so the next run numbers its file from
        /// here.
        /// </summary>
        private void AtualizarSequencialArquivo(TELVOVIO.BPOCartao.DML.ParametrosCNABSantander pParametros)
        {
            // Atualiza o numero da última remessa na tabela de parâmetros
            TELVOVIO.BPOCartao.BLL.BoParametrosRotina _boParametrosRotina = new TELVOVIO.BPOCartao.BLL.BoParametrosRotina();
            _boParametrosRotina.AtualizarParametroRotina("RMCNAB_SANTANDER", "NRSEQ", Convert.ToString(pParametros.NumeroSequencial + 1));
        }

        // ***************************************************************************
        // Funções para montar as linhas do arquivo
        // ***************************************************************************

        private String MontaLinhaHeader(TELVOVIO.BPOCartao.DML.ParametrosCNABSantander pParametros, TELVOVIO.BPOBack.DML.Banco pBanco)
        {
            // File header: fixed fields plus the first bank's CNPJ digits and name, the agreement,
            // branch and account from the HEADER_CMP parameters, the current date and time, and
            // the next sequence number.
            StringBuilder _linha = new StringBuilder();
            _linha.Append("033");
            _linha.Append("0000");
            _linha.Append("0");
            _linha.Append(String.Empty.PadLeft(9, ' ')); // Brancos
            _linha.Append("2");
            _linha.Append(Caracter.OnlyNr(pBanco.CNPJ));
            _linha.Append(Caracter.F_PadRight(pParametros.Header.CodigoConvenioBanco, 20, ' '));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.AgenciaMantenedoraDaConta, 5, '0'));
            _linha.Append(String.Empty.PadRight(1, ' '));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.NumeroContaCorrente, 12, '0'));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.DigitoContaCorrente, 1, 'X'));
            _linha.Append(String.Empty.PadRight(1, ' '));
            _linha.Append(Caracter.F_PadRight(pBanco.NomeBanco, 30, ' '));
            _linha.Append(Caracter.F_PadRight("Banco Santander", 30, ' '));
            _linha.Append(string.Empty.PadLeft(10, ' '));
            _linha.Append("1");
            _linha.Append(DateTime.Now.Date.ToString("ddMMyyyy"));
            _linha.Append(DateTime.Now.ToString("HHmmss"));
            // Same next sequence value as the file name: a stored 41 is written as 000042.
            _linha.Append(Convert.ToString(pParametros.NumeroSequencial + 1).PadLeft(6, '0'));
            _linha.Append("060");
            _linha.Append("00000");
            _linha.Append(String.Empty.PadRight(20, ' '));
            _linha.Append(String.Empty.PadRight(20, ' '));
            _linha.Append(String.Empty.PadRight(19, ' '));
            _linha.Append(String.Empty.PadRight(10, ' '));

            return _linha.ToString();
        }

        private String MontaLinhaHeaderLote(TELVOVIO.BPOCartao.DML.ParametrosCNABSantander pParametros, TELVOVIO.BPOBack.DML.Banco pBanco)
        {
            // Batch header of the single batch written: it repeats the company and account fields
            // of the file header and takes the service type from HEADERLT_CMP1.
            StringBuilder _linha = new StringBuilder();
            _linha.Append("033");
            _linha.Append("0001");
            _linha.Append("1");
            _linha.Append("C");
            _linha.Append(Caracter.F_PadLeft(pParametros.HeaderLote.TipoServico, 2, '9'));
            _linha.Append("03");
            _linha.Append("031");
            _linha.Append(String.Empty.PadLeft(1, ' '));
            _linha.Append("2");
            _linha.Append(Caracter.OnlyNr(pBanco.CNPJ));
            _linha.Append(Caracter.F_PadRight(pParametros.Header.CodigoConvenioBanco, 20, ' '));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.AgenciaMantenedoraDaConta, 5, '0'));
            _linha.Append(String.Empty.PadRight(1, ' '));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.NumeroContaCorrente, 12, '0'));
            _linha.Append(Caracter.F_PadLeft(pParametros.Header.DigitoContaCorrente, 1, 'X'));
            _linha.Append(String.Empty.PadRight(1, ' '));
            _linha.Append(Caracter.F_PadRight(pBanco.NomeBanco, 30, ' '));
            _linha.Append(String.Empty.PadRight(40, ' '));
            _linha.Append(String.Empty.PadRight(30, ' '));
            _linha.Append(String.Empty.PadRight(5, '0'));
            _linha.Append(String.Empty.PadRight(15, ' '));
            _linha.Append(String.Empty.PadRight(20, ' '));
            _linha.Append(String.Empty.PadRight(8, '0'));
            _linha.Append(String.Empty.PadRight(2, ' '));
            _linha.Append(String.Empty.PadRight(8, ' '));
            _linha.Append(String.Empty.PadRight(10, ' '));

            return _linha.ToString();
        }

        private String MontaLinhaSegmentoA(DataRow item)
        {
            // One segment A per proposal, numbered from _sequencialLinha. It carries the
            // beneficiary's bank, branch, account, name and document, the payment date, the net
            // value PPVLRLIQ, the proposal number and the contract number in the complement text.
            StringBuilder _linha = new StringBuilder();
            string _contrato = System.Convert.ToString(item["PRNROPER"]);
            double _valorLiquido = System.Convert.ToDouble(item["PPVLRLIQ"]);

            _linha.Append("033");
            _linha.Append("0001");
            _linha.Append("3");
            // Only read here; the caller raises it after each write.
            _linha.Append(Convert.ToString(_sequencialLinha).PadLeft(5, '0'));
            _linha.Append("A");
            _linha.Append("0"); // Natureza da Movimentação
            _linha.Append("00"); // Uso exclusivo da Febraban
            _linha.Append("018");
            _linha.Append(Caracter.F_PadLeft(Convert.ToString(item["PBNRBCO"]), 3, '0'));
            _linha.Append(Caracter.F_PadLeft(Convert.ToString(item["PBNRAGE"]), 5, '0'));
            _linha.Append(String.Empty.PadLeft(1, ' '));
            _linha.Append(Caracter.F_PadLeft(Convert.ToString(item["PBNRCC"]), 12, '0'));
            _linha.Append(Caracter.F_PadLeft(Convert.ToString(item["PBDVCC"]), 1, 'X'));
            _linha.Append(String.Empty.PadLeft(1, ' '));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["PBNOMEBNF"]), 30, ' '));
            _linha.Append(Caracter.OnlyNr(Convert.ToString(item["PBCGC"])).PadRight(20, ' '));

            // DATA DE PAGAMENTO QUE DEVE SER O PRÓXIMO DIA ÚTIL
            _linha.Append(TELVOVIO.BPOBack.DML.DiaUtil.ProximoDiaUtil(System.DateTime.Now.Date).ToString("ddMMyyyy"));

            // TIPO DE MOEDA SEMPRE NACIONAL(BRL)
            _linha.Append("BRL");

            // QUANTIDADE DE DIAS (MILHONÉSIMOS) FIXO EM ZEROS
            _linha.Append(String.Empty.PadLeft(15, '0'));

            // VALOR QUE SERÁ DEPOSITADO NA CONTA DO FUNCIONÁRIO COM 15 DIGITOS
            _linha.Append(TELVOVIO.Util.Converter.DoubleToString(_valorLiquido, 2, true, true).PadLeft(15, '0'));

            // Proposal number, left-aligned in a 20-character field.
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["PRNRPROP"]), 20, ' '));

            _linha.Append(String.Empty.PadLeft(8, '0'));
            _linha.Append(String.Empty.PadLeft(15, '0'));

            // CAMPO "COMPLEMENTO DE INFORMAÇÃO"
            _linha.Append(("Pagamento do Contrato: " + _contrato).PadRight(40, ' '));

            // TIPO DE CONTA
            if (TELVOVIO.BPOCartao.DML.TiposCartao.ConverterTipoConta(Convert.ToInt32(item["PBTPCONTA"])) == TELVOVIO.BPOCartao.DML.TiposCartao.TipoConta.Credito)
            {
                // ConverterTipoConta of PBTPCONTA picks the account codes; any type other than
                // Credito takes the else branch.
                _linha.Append("11");
                _linha.Append("00010");
                _linha.Append("PP");
            }
            else
            {
                _linha.Append("01");
                _linha.Append("00010");
                _linha.Append("CC");
            }

            _linha.Append(String.Empty.PadLeft(3, ' '));
            _linha.Append("0");
            _linha.Append(String.Empty.PadLeft(10, ' '));

            return _linha.ToString();
        }
        private String MontaLinhaSegmentoB(DataRow item)
        {
            // Segment B follows the same numbering rule as segment A. It holds the document padded
            // to 14 digits and the client address columns, then the same next business day and net
            // value as the A line, so both lines of a proposal agree.
            StringBuilder _linha = new StringBuilder();
            _linha.Append("033");
            _linha.Append("0001");
            _linha.Append("3");
            _linha.Append(Convert.ToString(_sequencialLinha).PadLeft(5, '0'));
            _linha.Append("B");
            _linha.Append(String.Empty.PadLeft(3, ' '));

            _linha.Append("1");
            _linha.Append(Caracter.OnlyNr(Convert.ToString(item["PBCGC"])).PadLeft(14, '0'));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_LOGRADOURO"]), 30, ' '));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_NUMERO"]), 5, ' '));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_CMPLTO"]), 15, ' '));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_BAIRRO"]), 15, ' '));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_CIDADE"]), 20, ' '));
            _linha.Append(Caracter.F_PadLeft(Caracter.OnlyNr(Convert.ToString(item["CLIENTE_CEP"])), 8, '0'));
            _linha.Append(Caracter.F_PadRight(Convert.ToString(item["CLIENTE_UF"]), 2, ' '));

            // DATA DE PAGAMENTO QUE DEVE SER O PRÓXIMO DIA ÚTIL
            _linha.Append(TELVOVIO.BPOBack.DML.DiaUtil.ProximoDiaUtil(System.DateTime.Now.Date).ToString("ddMMyyyy"));

            // VALOR QUE SERÁ DEPOSITADO NA CONTA DO FUNCIONÁRIO COM 15 DIGITOS
            _linha.Append(TELVOVIO.Util.Converter.DoubleToString(Convert.ToDouble(item["PPVLRLIQ"]), 2, true, true).PadLeft(15, '0'));

            // OS CAMPOS ABAIXO SÃO FIXOS EM ZEROS
            _linha.Append(String.Empty.PadLeft(15, '0'));
            _linha.Append(String.Empty.PadLeft(15, '0'));
            _linha.Append(String.Empty.PadLeft(15, '0'));
            _linha.Append(String.Empty.PadLeft(15, '0'));
            // *******************************

            _linha.Append("0000");
            _linha.Append(String.Empty.PadLeft(11, ' '));

            // CAMPOS FIXOS EM ZEROS
            _linha.Append("0000");
            // ***************************
            _linha.Append("0");
            _linha.Append(String.Empty.PadLeft(1, ' '));
            _linha.Append("N");

            // CAMPOS EM BRANCO NÃO OBRIGATÓRIOS
            _linha.Append(String.Empty.PadLeft(8, ' '));

            return _linha.ToString();
        }

        private String MontaLinhaTraillerLote()
        {
            // Batch trailer: reports _qtdRegistrosLote and _somaValorPagamento, so it must be
            // built after all segments and after this line has been counted.
            StringBuilder _linha = new StringBuilder();
            _linha.Append("033");
            _linha.Append("0001");
            _linha.Append("5");
            _linha.Append(String.Empty.PadLeft(9, ' '));

            // Two proposals give 000006 here.
            _linha.Append(Convert.ToString(_qtdRegistrosLote).PadLeft(6, '0'));
            // Sum of the rounded net values, padded to 18 characters.
            _linha.Append(TELVOVIO.Util.Converter.DoubleToString(_somaValorPagamento, 2, true, true).PadLeft(18, '0'));
            _linha.Append(String.Empty.PadLeft(18, '0'));
            _linha.Append(String.Empty.PadLeft(6, '0'));

            _linha.Append(String.Empty.PadLeft(165, ' '));
            _linha.Append(String.Empty.PadLeft(10, ' '));

            return _linha.ToString();
        }

        private String MontaLinhaTrailler()
        {
            // File trailer: its line total is _qtdRegistrosArquivo, which already counts this
            // line, for example 000008 for two proposals.
            StringBuilder _linha = new StringBuilder();
            _linha.Append("033");
            _linha.Append("9999");
            _linha.Append("9");
            _linha.Append(String.Empty.PadLeft(9, ' '));

            // Fixo em 000001
            _linha.Append("1".PadLeft(6, '0'));
            // SOMA DE TODAS AS LINHAS INCLUINDO A DO TRAILLER
            _linha.Append(Convert.ToString(_qtdRegistrosArquivo).PadLeft(6, '0'));

            _linha.Append(String.Empty.PadLeft(211, ' '));

            return _linha.ToString();
        }

        // ***************************************************************************
        // ESTEIRA
        // ***************************************************************************
        private void AtualizarEsteiraPropostas(Servico pServico, DataSet pDs)
        {
            // For each proposal in the file, adds a liberation record with status Processando
            // under this service, then approves the proposal as the user who requested the
            // service. A row that throws gets the error written as an observation on that
            // proposal, and the loop goes on to the next row.
            TELVOVIO.BPOCartao.BLL.BoProposta _boProposta = new TELVOVIO.BPOCartao.BLL.BoProposta();
            // The user is looked up once from the service login, with the product taken from the
            // service's back-office code. Its CodigoUsuario signs approvals and observations.
            TELVOVIO.BPOAcesso.DML.Usuario _user = new TELVOVIO.BPOAcesso.BLL.BoUsuario(TELVOVIO.BPOAcesso.DML.TiposAcesso.ConverterTipoProduto(pServico.CodigoBackOffice)).ConsultarUsuario_Login(pServico.LoginUsuario);

            foreach (DataRow item in pDs.Tables[0].Rows)
            {
                try
                {
                    // Autoriza a Proposta para pagamento futuro
                    _boProposta.IncluirPropostaLiberacao(pServico.IDServico, Convert.ToInt32(item["PRNRPROP"]), 1, pServico.LoginUsuario,
                                                     Convert.ToDouble(item["PPVLRLIQ"]), TELVOVIO.BPOCartao.DML.TiposCartao.StatusProcessamento.Processando);
                    // Aprova a Proposta na Esteira
                    _boProposta.AprovarPropostaEsteira(Convert.ToInt32(item["PRNRPROP"]), _user.CodigoUsuario);
                }
                catch (Exception ex)
                {
                    // If writing the observation itself throws, that exception leaves the loop and
                    // the remaining proposals are not processed.
                    _boProposta.IncluirObservacaoProposta(Convert.ToInt32(item["PRNRPROP"]), "Erro no envio da Liberação da Proposta: " + ex.Message, _user.CodigoUsuario, true);
                    continue;
                }
            }

        }

        // ***************************************************************************
        // Funções Auxiliares
        // ***************************************************************************

        private TELVOVIO.BPOCartao.DML.ParametrosCNABSantander ConverterParametrosRotina(TELVOVIO.BPOCartao.DML.ParametrosRotina _paramRot)
        {
            // Maps the name/value routine parameters onto the typed object. Unlisted names are
            // ignored, a repeated name keeps its last value, and an absent name leaves its
            // property as constructed; the caller checks only the directory and the file name.
            TELVOVIO.BPOCartao.DML.ParametrosCNABSantander _retParam = new TELVOVIO.BPOCartao.DML.ParametrosCNABSantander();
            // Header and HeaderLote are created first so the HEADER_ branches can assign into
            // them.
            _retParam.Header = new TELVOVIO.BPOCartao.DML.ParametrosCNABSantanderHeader();
            _retParam.HeaderLote = new TELVOVIO.BPOCartao.DML.ParametrosCNABSantanderHeaderLote();

            foreach (TELVOVIO.BPOCartao.DML.ParametroRotina _item in _paramRot)
            {
                if (_item.NomeParametro == "NRSEQ")
                {
                    _retParam.NumeroSequencial = TELVOVIO.Util.Converter.NullToInt32Zero(_item.Conteudo);
                }
                else if (_item.NomeParametro == "DIRREM")
                {
                    _retParam.DiretorioRemessa = _item.Conteudo;
                }
                else if (_item.NomeParametro == "NMARQ")
                {
                    _retParam.NomeArquivo = _item.Conteudo;
                }
                else if (_item.NomeParametro == "URL_WSESTEIRA")
                {
                    _retParam.URLWsEsteira = _item.Conteudo;
                }
                else if (_item.NomeParametro == "USER_WSESTEIRA")
                {
                    _retParam.UsuarioWsEsteira = _item.Conteudo;
                }
                else if (_item.NomeParametro == "PASS_WSESTEIRA")
                {
                    _retParam.SenhaWsEsteira = _item.Conteudo;
                }
                else if (_item.NomeParametro == "HEADER_CMP1")
                {
                    _retParam.Header.CodigoConvenioBanco = _item.Conteudo;
                }
                else if (_item.NomeParametro == "HEADER_CMP2")
                {
                    _retParam.Header.AgenciaMantenedoraDaConta = _item.Conteudo;
                }
                else if (_item.NomeParametro == "HEADER_CMP3")
                {
                    _retParam.Header.NumeroContaCorrente = _item.Conteudo;
                }
                else if (_item.NomeParametro == "HEADER_CMP4")
                {
                    _retParam.Header.DigitoContaCorrente = _item.Conteudo;
                }
                else if (_item.NomeParametro == "HEADERLT_CMP1")
                {
                    _retParam.HeaderLote.TipoServico = _item.Conteudo;
                }
            }

            return _retParam;
        }

        private String FormatarNomeArquivo(TELVOVIO.BPOCartao.DML.ParametrosCNABSantander pParametros, String pNomeArquivo)
        {
            // Replaces date and sequence tokens, reading DateTime.Now for each one. [YY] cannot
            // match inside [YYYY], so their order does not matter. Example: day 5 gives [DD] = 05,
            // and a stored NRSEQ of 41 gives [SEQ] = 000042.
            String _nomeArquivo = pNomeArquivo;
            _nomeArquivo = _nomeArquivo.Replace("[DD]", Convert.ToString(DateTime.Now.Date.Day).PadLeft(2, '0'));
            _nomeArquivo = _nomeArquivo.Replace("[MM]", Convert.ToString(DateTime.Now.Date.Month).PadLeft(2, '0'));
            _nomeArquivo = _nomeArquivo.Replace("[YY]", Convert.ToString(DateTime.Now.Date.Year).Substring(2, 2));
            _nomeArquivo = _nomeArquivo.Replace("[YYYY]", Convert.ToString(DateTime.Now.Date.Year));
            _nomeArquivo = _nomeArquivo.Replace("[SEQ]", Convert.ToString(pParametros.NumeroSequencial + 1).PadLeft(6, '0'));

            return _nomeArquivo;
        }

        #endregion

    }
}
