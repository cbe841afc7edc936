/*
 * Turns one imported acquisition file into back-office operations, one per pending line.
 * ProcessarServico reads the service record, takes the file id from its ChaveExterna, and walks
 * the acquisition rows of that file. For each row still pending, CalcularOperacaoCartao runs the
 * payroll-card loan calculator with the row's own terms and fixed parameters. If the resulting IRR
 * is not negative, GerarOperacaoBackOffice finds or creates the client and resolves the store's
 * sales hierarchy. It then saves the operation with its installments. Each row ends with a status
 * of success or error and a message.
 */
using System;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Service implementation driven through the BPOServices members below; it keeps no state
    /// between calls, and every business object is created per call.
    /// </summary>
    class LANTAVIAAquisicaoEfetivarLancamentos : BPOServices
    {
        #region BPOServices Members

        /// <summary>
        /// Returns false, so a service of this kind is declared as not reprocessable.
        /// </summary>
        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        /// <summary>
        /// Has an empty body, so scheduling this service does no work here.
        /// </summary>
        public void AgendarServico(int pIdServico)
        {
        }

        /// <summary>
        /// Processes every pending acquisition row of the file named by the service; a failure on
        /// one row is recorded on that row and the loop moves on to the next.
        /// </summary>
        public void ProcessarServico(int pIdServico)
        {
            BPOBack.DML.Servico servico = new BPOBack.BLL.BoServicos().ConsultarServico(pIdServico);
            // ChaveExterna holds the file id as text; Convert.ToInt32 throws FormatException on
            // non-numeric text and returns 0 for a null string.
            BPOBack.DML.Arquivo arquivoImportacao = new BPOBack.BLL.BoArquivos().ConsultarArquivo(Convert.ToInt32(servico.ChaveExterna));
            BPOBack.BLL.BoAquisicaoOperacao boAquisicaoOperacao = new BPOBack.BLL.BoAquisicaoOperacao();

            // Rows are fetched by the file's IdArquivo, so only the lines of this import are
            // visited.
            foreach (BPOBack.DML.AquisicaoOperacao aquisicao in boAquisicaoOperacao.ConsultarAquisicaoLote(arquivoImportacao.IdArquivo))
            {
                // Rows already marked Sucesso or Erro are skipped, so each row's status is written
                // at most once per run.
                if (aquisicao.StatusProcessamento == BPOBack.DML.TiposBack.StatusProcessamento.Pendente)
                {
                    // The simulation comes back for every pending row, and its TaxaTir decides
                    // whether the operation is generated at all.
                    CalcOper.DML.Simulacao simulacao = CalcularOperacaoCartao(aquisicao);

                    // A zero IRR passes this test, and only a strictly negative one is rejected.
                    if (simulacao.TaxaTir >= 0)
                    {
                        // Both the generation and the success update sit inside the try. A failure
                        // while looking up or saving data leaves the row marked Erro with the
                        // exception message instead of Sucesso.
                        try
                        {
                            GerarOperacaoBackOffice(aquisicao, simulacao, servico.LoginUsuario, servico.CodigoBackOffice);
                            boAquisicaoOperacao.AtualizarAquisicaoOperacao(aquisicao.IDArquivo, aquisicao.NumeroLinha, aquisicao.NumeroOperacao, BPOBack.DML.TiposBack.StatusProcessamento.Sucesso, "Operação integrada com sucesso!");
                        }
                        catch(Exception ex)
                        {
                            boAquisicaoOperacao.AtualizarAquisicaoOperacao(aquisicao.IDArquivo, aquisicao.NumeroLinha, aquisicao.NumeroOperacao, BPOBack.DML.TiposBack.StatusProcessamento.Erro, string.Format("Erro ao gerar Operação: {0}", ex.Message));
                        }
                    }
                    else
                    {
                        // The row is marked Erro without building an operation, so no client,
                        // operation or installments are created for it.
                        boAquisicaoOperacao.AtualizarAquisicaoOperacao(aquisicao.IDArquivo, aquisicao.NumeroLinha, aquisicao.NumeroOperacao, BPOBack.DML.TiposBack.StatusProcessamento.Erro, "Taxa IRR Negativa! Favor rever as condições da Operação!");
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the full input set for BoCalcPropEmpr.Calcular from the acquisition row and its
        /// employer. It pins the rate, term, dates and payroll rules to the row's values and leaves
        /// client, expense policy, auxiliary origins and releases as empty objects.
        /// </summary>
        private CalcOper.DML.Simulacao CalcularOperacaoCartao(BPOBack.DML.AquisicaoOperacao pOperacao)
        {
            #region BoCalcularOperacao

            CalcOper.BLL.BoCalcPropEmpr boCalcularOperacao = new CalcOper.BLL.BoCalcPropEmpr();

            #endregion

            #region BoEmpregador

            BPOCartao.BLL.BoEmpregador boEmpregador = new BPOCartao.BLL.BoEmpregador();

            #endregion

            #region Variaveis Dependentes

            // The employer supplies the payroll closing day, the day-type for closing and the
            // grace band used in the due-date rules below.
            BPOCartao.DML.Empregador empregador = boEmpregador.ConsultarEmpregador(pOperacao.CodigoEmpregador);

            #endregion

            #region Variaveis Chumbadas

            // IOC type and calculation method are fixed here rather than read from the row, so
            // every acquisition is calculated as simple IOC with the pro rata method.
            Modulos.DML.TipoIOC TipoIOC = Modulos.DML.TipoIOC.Simples;
            CalcOper.DML.TiposMetodoParaCalculo TiposMetodoParaCalculo = CalcOper.DML.TiposMetodoParaCalculo.ProRata;

            #endregion

            // Only the product's late-interest type is set; every other product field keeps its
            // default.
            CalcOper.DML.Produto Produto = new CalcOper.DML.Produto
            {
                Condicoes = new CalcOper.DML.ProdutoCondicoes { MoraTipo = CalcOper.DML.TiposMoraProduto.SalvarMoraRebate }
            };

            CalcOper.DML.Regra Tabela = new CalcOper.DML.Regra();
            // The IOF/IOC rule has value 0 and neither finances nor debits the tax, so no tax
            // amount is folded into the loan by this rule.
            Tabela.TaxaPrazos.Iof = new CalcOper.DML.RegraIOF { IocRegra = new CalcOper.DML.IOC { Financia = false, Debita = false, TipoIOC = TipoIOC, Valor = 0 }, Tipo = TipoIOC };
            Tabela.TaxaPrazos.MetodoCalculo = TiposMetodoParaCalculo;
            Tabela.TaxaPrazos.Vencimento.PeriodicidadeVencimento = CalcOper.DML.TiposPeriodicidadeVencimento.Mensal;
            // Due-date calculations carry 9 decimal places.
            Tabela.TaxaPrazos.Vencimento.NumeroDecimais = 9;
            // A single rate band covers installments 1 through 99, with a rate range whose start
            // and end are both TaxaCL. Any term in that span therefore resolves to the row's
            // client rate, for example a 36-installment row at TaxaCL 2.5 uses 2.5.
            Tabela.TaxaPrazos.Taxas.Add(new CalcOper.DML.TaxaRegra
            {
                FaixaParcela = new CalcOper.DML.FaixaParcelas { new CalcOper.DML.FaixaParcela { Inicial = 1, Final = 99 } },
                FaixaTaxas = new CalcOper.DML.FaixaTaxas { new CalcOper.DML.FaixaTaxa { Inicial = pOperacao.TaxaCL, Final = pOperacao.TaxaCL } },
                TaxaTabelao = pOperacao.TaxaCL
            });
            // The validity table has one entry with the indeterminate date constant and the same
            // TaxaCL, so the rate never expires for this calculation.
            Tabela.TaxaPrazos.Taxas.FaixasValidade.Add(
                 new CalcOper.DML.TaxasPorValidade
                 {
                     new CalcOper.DML.TaxaPorValidade
                     {
                         FaixaTaxa = "0,00-10,00",
                         Validade = TELVOVIO.Util.Constantes.DataIndeterminada,
                         Taxa = pOperacao.TaxaCL
                     }
                 }
             );

            Tabela.TaxaPrazos.Vencimento.CalculoParaVencimento = CalcOper.DML.TiposCalculoParaVencimento.D15A30;
            // The debit day is the day of month of the first due date; a first due date on the
            // 10th gives DiaDebito 10, and days 1 to 31 always fit the byte cast.
            Tabela.TaxaPrazos.Vencimento.DiaDebito = (byte)pOperacao.Data1Vcto.Day;
            // Payroll closing is fixed per benefit on the employer's DiaCorte. The cast to byte
            // assumes the stored cut day lies between 0 and 255.
            Tabela.TaxaPrazos.Vencimento.FechamentoFolha = new CalcOper.DML.ParametroFechamentoFolha { FechamentoFolha = CalcOper.DML.TiposFechamentoFolha.FixoPorBeneficio, DiaFechamentoFixoFolha = (byte)empregador.DiaCorte };
            Tabela.TaxaPrazos.Vencimento.DuDcFechamento = empregador.TipoDiaVencimento;
            // The grace band collapses to one value, the employer's FaixaDeCarencia, at both ends;
            // the casts to short assume it fits.
            Tabela.TaxaPrazos.Vencimento.FaixaCarenciaFolhaPagamento =
                new CalcOper.DML.FaixasCarencia { new CalcOper.DML.FaixaCarencia { Inicial = (short)empregador.FaixaDeCarencia, Final = (short)empregador.FaixaDeCarencia } };
            // Payroll closing days are given as the literal "DC", while DuDcFechamento above comes
            // from the employer.
            Tabela.TaxaPrazos.Vencimento.DuDcFechamentoFolha = "DC";

            #region Cliente

            // Client, expense policy, auxiliary origins and releases are passed as new, empty
            // objects, so the calculator gets no client-specific data, expenses or releases.
            CalcOper.DML.Cliente Cliente = new CalcOper.DML.Cliente();

            #endregion

            #region Financiamento

            // Financing terms copy base date, first due date, term, installment value, financed
            // value and client rate straight from the acquisition row.
            CalcOper.DML.CondicoesFinanciamento Financiamento = new CalcOper.DML.CondicoesFinanciamento();
            Financiamento.DataBase = pOperacao.DataBase;
            Financiamento.Vencimento1oTipo = CalcOper.DML.Tipo1oVencimento.Data;
            Financiamento.Vencimento1oData = pOperacao.Data1Vcto;
            Financiamento.QuantidadeParcelas = pOperacao.Prazo;
            Financiamento.ValorParcela = pOperacao.ValorParcela;
            Financiamento.ValorFinanciado = pOperacao.ValorFinanciado;
            Financiamento.TaxaCliente = pOperacao.TaxaCL;
            // Grace is the whole number of days from base date to first due date. A first due date
            // 45 days after the base date gives 45. Convert.ToInt32 rounds a fractional day count
            // to the nearest integer, with halves going to the even one.
            Financiamento.Carencia = Convert.ToInt32(Financiamento.Vencimento1oData.Subtract(Financiamento.DataBase).TotalDays);
            // A first due date earlier than the base date would give a negative count, for example
            // -3; it is clamped to 0.
            if (Financiamento.Carencia < 0) { Financiamento.Carencia = 0; }

            #endregion

            #region PoliticaDespesa

            CalcOper.DML.PoliticaDespesa PoliticaDespesa = new CalcOper.DML.PoliticaDespesa();

            #endregion

            #region OrigensAuxiliares

            CalcOper.DML.OrigensAuxiliares OrigensAuxiliares = new CalcOper.DML.OrigensAuxiliares();

            #endregion

            #region Liberacoes

            CalcOper.DML.Liberacoes Liberacoes = new CalcOper.DML.Liberacoes();

            #endregion
            // The calculation targets the net amount (Apercebido) with the standard CET method;
            // the returned Simulacao feeds both the IRR check in ProcessarServico and the
            // operation built in GerarOperacaoBackOffice.
            return boCalcularOperacao.Calcular(
                CalcOper.DML.ValorMeta.Apercebido,
                Produto,
                Tabela,
                Cliente,
                Financiamento,
                PoliticaDespesa,
                OrigensAuxiliares,
                Liberacoes,
                CalcOper.DML.TiposCalculoTxCetAm.CETPadrao);
        }

        /// <summary>
        /// Persists one acquisition row as a back-office operation. It finds the client by CPF and
        /// benefit number or creates one from the row's data. It walks store to operator to manager
        /// to promoter to get the hierarchy codes. Amounts and dates come from both the row and the
        /// simulation. Any lookup or save failure is thrown back to ProcessarServico, which marks
        /// the row Erro.
        /// </summary>
        private void GerarOperacaoBackOffice(BPOBack.DML.AquisicaoOperacao pAquisicao, CalcOper.DML.Simulacao pSimulacao, string pLoginUsuario, int pCodigoBackOffice)
        {
            #region BoUsuario

            // The user business object is scoped to the product type derived from the service's
            // back-office code.
            BPOAcesso.BLL.BoUsuario boUsuario = new BPOAcesso.BLL.BoUsuario(BPOAcesso.DML.TiposAcesso.ConverterTipoProduto(pCodigoBackOffice));

            #endregion

            #region BoCliente

            BPOCartao.BLL.BoCliente boCliente = new BPOCartao.BLL.BoCliente();

            #endregion

            #region BoLoja

            BPOCartao.BLL.BoLoja boLoja = new BPOCartao.BLL.BoLoja();

            #endregion

            #region BoOperador

            BPOCartao.BLL.BoOperador boOperador = new BPOCartao.BLL.BoOperador();

            #endregion

            #region BoGerente

            BPOCartao.BLL.BoGerente boGerente = new BPOCartao.BLL.BoGerente();

            #endregion

            #region BoPromotora

            BPOCartao.BLL.BoPromotora boPromotora = new BPOCartao.BLL.BoPromotora();

            #endregion

            #region BoProduto

            BPOCartao.BLL.BoProduto boProduto = new BPOCartao.BLL.BoProduto();

            #endregion

            #region Variaveis Dependentes

            // CPF can map to several client records, one per benefit; the loop below picks the one
            // whose benefit number equals the row's Matricula.
            BPOCartao.DML.Clientes clientes = boCliente.ConsultarCliente_CPF(pAquisicao.DadosCliente.CPF);
            // Zero means no matching client yet and triggers creation further down.
            int CodigoClienteBackOffice = 0;

            #endregion

            // The first record whose NumeroBeneficio equals the Matricula wins; with no CPF match
            // or no benefit match, the code stays 0.
            for (int i = 0; i < clientes.Count; i++)
            {
                if (pAquisicao.DadosCliente.Matricula == clientes[i].DadosCliente.DadosEmpresa.NumeroBeneficio)
                {
                    CodigoClienteBackOffice = clientes[i].CodigoCliente;
                    break;
                }
            }

            // Each lookup in this chain uses a code from the previous result (store to operator,
            // operator to manager, manager to promoter), so a store without an operator breaks
            // every later step.
            BPOAcesso.DML.Usuario usuario = boUsuario.ConsultarUsuario_Login(pLoginUsuario);
            BPOCartao.DML.Loja loja = boLoja.ConsultarLoja_Codigo(pAquisicao.CodigoLoja);
            BPOCartao.DML.Operador operador = boOperador.ConsultarOperador_Codigo(loja.OperadorLoja.Codigo);
            BPOCartao.DML.Gerente gerente = boGerente.ConsultarGerente_Codigo(operador.GerenteOperador.Codigo);
            BPOCartao.DML.Promotora promotora = boPromotora.ConsultarPromotora_Codigo(gerente.PromotoraGerente.Codigo);
            BPOCartao.DML.Produto produto = boProduto.ConsultarProduto(pAquisicao.CodigoProduto);

            // Only reached when no existing client matched, so an existing client's stored data is
            // never overwritten from the file.
            if (CodigoClienteBackOffice == 0)
            {
                BPOCartao.DML.Enderecos enderecos = new BPOCartao.DML.Enderecos();
                // The residential address is copied from the row's address; latitude and longitude
                // are left empty.
                enderecos.Add
                (
					new BPOCartao.DML.Endereco
					{
						TipoEndereco = BPOCartao.DML.TiposCartao.TipoEndereco.Residencial,
						CEP = pAquisicao.DadosCliente.Endereco.CEP,
						Logradouro = pAquisicao.DadosCliente.Endereco.Logradouro,
						Numero = pAquisicao.DadosCliente.Endereco.Numero,
						Complemento = pAquisicao.DadosCliente.Endereco.Complemento,
						Bairro = pAquisicao.DadosCliente.Endereco.Bairro,
						Cidade = pAquisicao.DadosCliente.Endereco.Cidade,
						UF = pAquisicao.DadosCliente.Endereco.UF,
						Latitude = string.Empty,
						Longitude = string.Empty
					}
                );

                // A commercial address entry is added with every field empty.
                enderecos.Add
                (
                    new BPOCartao.DML.Endereco
                    {
                        TipoEndereco = BPOCartao.DML.TiposCartao.TipoEndereco.Comercial,
                        CEP = string.Empty,
                        Logradouro = string.Empty,
                        Numero = string.Empty,
                        Complemento = string.Empty,
                        Bairro = string.Empty,
                        Cidade = string.Empty,
                        UF = string.Empty,
                        Latitude = string.Empty,
                        Longitude = string.Empty

                    }
                );

                // The correspondence address repeats the residential data from the row.
                enderecos.Add
				(
					new BPOCartao.DML.Endereco
					{
						TipoEndereco = BPOCartao.DML.TiposCartao.TipoEndereco.Correspondencia,
						CEP = pAquisicao.DadosCliente.Endereco.CEP,
						Logradouro = pAquisicao.DadosCliente.Endereco.Logradouro,
						Numero = pAquisicao.DadosCliente.Endereco.Numero,
						Complemento = pAquisicao.DadosCliente.Endereco.Complemento,
						Bairro = pAquisicao.DadosCliente.Endereco.Bairro,
						Cidade = pAquisicao.DadosCliente.Endereco.Cidade,
						UF = pAquisicao.DadosCliente.Endereco.UF,
						Latitude = string.Empty,
						Longitude = string.Empty
					}
                );


                // Three phone entries (mobile, commercial, residential) are added, all with empty
                // DDD and number.
                BPOCartao.DML.Telefones telefones = new BPOCartao.DML.Telefones();
                telefones.Add(new BPOCartao.DML.Telefone { DDD = string.Empty, NumeroTelefone = string.Empty, TipoTelefone = BPOCartao.DML.TiposCartao.TipoTelefone.Celular });
                telefones.Add(new BPOCartao.DML.Telefone { DDD = string.Empty, NumeroTelefone = string.Empty, TipoTelefone = BPOCartao.DML.TiposCartao.TipoTelefone.Comercial });
                telefones.Add(new BPOCartao.DML.Telefone { DDD = string.Empty, NumeroTelefone = string.Empty, TipoTelefone = BPOCartao.DML.TiposCartao.TipoTelefone.Residencial });

                // Sex defaults to SemDefinicao and changes only for Masculino or Feminino in the
                // row.
                BPOCartao.DML.TiposCartao.Sexo sexo = BPOCartao.DML.TiposCartao.Sexo.SemDefinicao;
                if (pAquisicao.DadosCliente.Sexo == BPOBack.DML.TiposBack.Sexo.Masculino)
                {
                    sexo = BPOCartao.DML.TiposCartao.Sexo.Masculino;
                }
                else if (pAquisicao.DadosCliente.Sexo == BPOBack.DML.TiposBack.Sexo.Feminino)
                {
                    sexo = BPOCartao.DML.TiposCartao.Sexo.Feminino;
                }

                // Marital status defaults to Solteiro, so any back-office value not listed below
                // is stored as single.
                BPOCartao.DML.TiposCartao.EstadoCivil estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Solteiro;
                if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Solteiro)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Solteiro;
                }
                else if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Divorciado)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Divorciado;
                }
                else if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Separação_judicial)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Separação_judicial;
                }
                else if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Casado_parcial)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Casado_parcial;
                }
                else if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Casado)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Casado;
                }
                else if (pAquisicao.DadosCliente.EstadoCivil == BPOBack.DML.TiposBack.EstadoCivil.Viuvo)
                {
                    estadoCivil = BPOCartao.DML.TiposCartao.EstadoCivil.Viuvo;
                }

                // The new client's code replaces the 0 and is used as the operation's
                // CodigoCliente. The client is created as a natural person, with the row's
                // identity, income, benefit number, bank account and email; most other fields get
                // empty strings, zeros or the indeterminate date.
                CodigoClienteBackOffice = boCliente.IncluirCliente
                    (
                        false,
                        pAquisicao.DadosCliente.Nome,
                        pAquisicao.DadosCliente.Nome,
                        BPOCartao.DML.TiposCartao.TipoPessoa.Fisica,
                        pAquisicao.DadosCliente.CPF,
                        pAquisicao.DadosCliente.DataDeNascimento,
                        pAquisicao.DadosCliente.RG,
                        pAquisicao.DadosCliente.DataEmissao,
                        pAquisicao.DadosCliente.OrgaoEmissor,
                        pAquisicao.DadosCliente.UFRG,
                        pAquisicao.DadosCliente.Naturalidade,
                        pAquisicao.DadosCliente.NaturalidadeUF,
                        sexo,
                        estadoCivil,
                        BPOCartao.DML.TiposCartao.TipoResidencia.SemInformacao,
                        "00",
                        false,
                        string.Empty,
                        pAquisicao.DadosCliente.NomeMae,
                        BPOCartao.DML.TiposCartao.NaturezaOcupacao.NaoDefinido,
                        string.Empty,
                        TELVOVIO.Util.Constantes.DataIndeterminada,
                        0,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        pAquisicao.DadosCliente.Renda,
                        0,
                        pAquisicao.DadosCliente.Matricula,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        BPOCartao.DML.TiposCartao.TipoConta.Corrente,
                        pAquisicao.DadosCliente.Banco,
                        pAquisicao.DadosCliente.Agencia,
                        pAquisicao.DadosCliente.Conta,
                        pAquisicao.DadosCliente.DVConta,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        TELVOVIO.Util.Constantes.DataIndeterminada,
                        0,
						pAquisicao.DadosCliente.Email,
						string.Empty,
						BPOCartao.DML.TiposCartao.TipoInstalacao.Nenhum,
                        enderecos,
                        telefones,
                        pLoginUsuario
					);
            }

            #region Operacao Backoffice

            // Fields of the operation record sent to BoOperacao.GerarOperacaoBackOffice together
            // with its installments.
            BPOBack.DML.Operacao Operacao = new BPOBack.DML.Operacao();

            Operacao.NumeroOperacao = pAquisicao.NumeroOperacao;
            // Operation type is converted from the same back-office code used for the user lookup.
            Operacao.TipoOperacaoBackOffice = BPOBack.DML.TiposBack.ConverterTipoOperacaoBackOffice(pCodigoBackOffice);
            Operacao.NumeroProposta = "0";
            Operacao.TipoProposta = BPOBack.DML.TiposBack.TipoProposta.Produtos;
            Operacao.CodigoCliente = CodigoClienteBackOffice;
            Operacao.DataBase = pAquisicao.DataBase;
            // Requested and net amounts both take the row's ValorLiquidoCliente. Financed value,
            // term, installment and gross value come from the simulation, so they can differ from
            // the figures in the file.
            Operacao.ValorSolicitado = pAquisicao.ValorLiquidoCliente;
            Operacao.ValorIOF = pAquisicao.ValorIOF;
            Operacao.ValorFinanciado = pSimulacao.ValorPrincipal;
            Operacao.Prazo = pSimulacao.QuantidadeParcelas;
            Operacao.ValorParcela = pSimulacao.ValorParcela;
            Operacao.ValorBruto = pSimulacao.ValorBruto;
            Operacao.ValorLiquido = pAquisicao.ValorLiquidoCliente;
            // Purchase, expense and commission values are fixed at zero for acquisitions.
            Operacao.ValorCompra = 0;
            Operacao.ValorDespesas = 0;
            Operacao.ValorTC = pAquisicao.ValorTC;
            Operacao.ValorComissao = 0;
            // Matrix, promoter, manager, operator and store codes come from the hierarchy lookups
            // rather than from the row, except the store, which was looked up by the row's
            // CodigoLoja.
            Operacao.CodigoMatriz = promotora.MatrizPromotora.Codigo;
            Operacao.CodigoPromotora = promotora.Codigo;
            Operacao.CodigoGerente = gerente.Codigo;
            Operacao.CodigoOperador = operador.Codigo;
            Operacao.CodigoLoja = loja.Codigo;
            Operacao.CodigoEmpregador = pAquisicao.CodigoEmpregador;
            Operacao.CodigoOrgao = pAquisicao.CodigoOrgao;
            Operacao.CodigoTabela = string.Empty;
            // The Price factor is rounded to 9 decimals, so 0.0345678912 becomes 0.034567891.
            Operacao.Coeficiente = Math.Round(pSimulacao.FatorPrice, 9);
            Operacao.Data1Vcto = pSimulacao.Vencimento1oData;
            Operacao.DataUltVcto = pSimulacao.VencimentoUltimoData;
            Operacao.CodigoProponente = 0;
            Operacao.CodigoUsuario = usuario.CodigoUsuario;
            // Rates are rounded to 4 decimals with Math.Round's default midpoint-to-even rule;
            // 2.34565 becomes 2.3456 if stored exactly, and 2.34575 becomes 2.3458.
            Operacao.TaxaCL_AM = Math.Round(pSimulacao.Taxa.Cl.Mes, 4);
            Operacao.TaxaCL_AA = Math.Round(pSimulacao.Taxa.Cl.Ano, 4);
            Operacao.TaxaAP_AM = Math.Round(pSimulacao.Taxa.Ap.Mes, 4);
            Operacao.TaxaAP_AA = Math.Round(pSimulacao.Taxa.Ap.Ano, 4);
            Operacao.TaxaNOM_AM = Math.Round(pSimulacao.Taxa.Nominal.Mes, 4);
            Operacao.TaxaNOM_AA = Math.Round(pSimulacao.Taxa.Nominal.Ano, 4);
            Operacao.TaxaCET_AM = Math.Round(pSimulacao.Taxa.Cet.Mes, 4);
            Operacao.TaxaCET_AA = Math.Round(pSimulacao.Taxa.Cet.Ano, 4);
            Operacao.IDTabela = 0;
            Operacao.ValorRefin = 0;
            Operacao.CodigoProduto = pAquisicao.CodigoProduto;
            Operacao.NumeroOperacaoConsignada = string.Empty;
            Operacao.ADE = string.Empty;
            Operacao.CodigoModalidade = produto.CodigoModalidade;
            Operacao.NumeroAutorizacao = pAquisicao.NumeroAutorizacao;
            Operacao.NumeroCompromisso = pAquisicao.NumeroCompromisso;

            #endregion

            #region Adiciona Beneficiario

            // A beneficiary entry is added only when there is a positive net amount to pay the
            // client. With zero or less, Beneficiarios is left as the new Operacao set it.
            if (pAquisicao.ValorLiquidoCliente > 0)
            {
                BPOBack.DML.OperacaoBeneficiario beneficiario = new BPOBack.DML.OperacaoBeneficiario();
                beneficiario.NumeroOperacao = pAquisicao.NumeroOperacao;
                beneficiario.TipoBeneficiario = BPOBack.DML.TiposBack.TipoBeneficiario.Cliente;
                beneficiario.NomeBeneficiario = pAquisicao.DadosCliente.Nome;
                beneficiario.CPF_CNPJ = pAquisicao.DadosCliente.CPF;
                beneficiario.NumeroBanco = pAquisicao.DadosCliente.Banco;
                beneficiario.NumeroAgencia = pAquisicao.DadosCliente.Agencia;
                beneficiario.NumeroConta = pAquisicao.DadosCliente.Conta;
                beneficiario.DigitoConta = pAquisicao.DadosCliente.DVConta;
                beneficiario.TipoConta = BPOBack.DML.TiposBack.TipoConta.Corrente;
                beneficiario.Valor = pAquisicao.ValorLiquidoCliente;
                beneficiario.DataStatus = pAquisicao.DataBase;
                beneficiario.CodigoLiberacao = 0;
                // The beneficiary is the client, paid into the same bank, branch and account given
                // in the row as a checking account.
                Operacao.Beneficiarios = new BPOBack.DML.OperacaoBenecifiarios() { beneficiario };
            }

            #endregion

            #region Adiciona Parcelas

            // Installments are built from the simulation, not from the file.
            BPOBack.DML.Parcelas parcelas = new BPOBack.DML.Parcelas();

            for (int i = 0; i < pSimulacao.Parcelas.Count; i++)
            {
                // One installment per simulated installment, all with control 1 and valid from the
                // row's base date. Outstanding principal and IOC start at the full installment
                // amounts. The installment's interest goes into SaldoRAP, while SaldoJR,
                // late-interest and fine balances start at 0.
                parcelas.Add(new BPOBack.DML.Parcela
                {
                    NumeroOperacao = pAquisicao.NumeroOperacao,
                    NumeroParcela = pSimulacao.Parcelas[i].Numero,
                    Controle = 1,
                    ValorPR = pSimulacao.Parcelas[i].PrincipalParcela,
                    ValorJR = pSimulacao.Parcelas[i].JurosParcela,
                    ValorIOC = pSimulacao.Parcelas[i].IOCParcela,
                    DataDeVencimento = pSimulacao.Parcelas[i].DataVencimento,
                    DataDeValidadeInicio = pAquisicao.DataBase,
                    Data1JR = pSimulacao.Parcelas[i].Datajuros1,
                    Data2JR = pSimulacao.Parcelas[i].Datajuros2,
                    SaldoPR = pSimulacao.Parcelas[i].PrincipalParcela,
                    SaldoJR = 0,
                    SaldoRAP = pSimulacao.Parcelas[i].JurosParcela,
                    SaldoMR = 0,
                    SaldoMLT = 0,
                    SaldoIOC = pSimulacao.Parcelas[i].IOCParcela,
                    CodigoUsuario = usuario.CodigoUsuario
                });
            }

            #endregion

            // Operation and installments are saved in one call; an exception here reaches the try
            // in ProcessarServico and marks the row Erro.
            new BPOBack.BLL.BoOperacao().GerarOperacaoBackOffice(Operacao, parcelas);
        }
    }
}
