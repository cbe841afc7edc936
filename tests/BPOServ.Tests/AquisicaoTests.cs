/*
 * Runs the acquisition-file integration end to end through the scheduler, and checks the Price
 * calculation directly. The constructor seeds a store hierarchy, a product and one existing
 * client, then registers one acquisition file whose id every helper shares. IncluirLinha adds
 * lines to that file. Executar queues the integration service for the file, runs one scheduler
 * pass and returns each line's status and message in line order. xUnit builds a new instance per
 * test, so each test has its own AmbienteTeste, which Dispose releases; the last test calls
 * BoCalcPropEmpr.Calcular without touching the database.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.CalcOper.BLL;
using TELVOVIO.CalcOper.DML;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Efetivação do lote de aquisição pela passagem do agendador, e a precificação Price.
    /// </summary>
    public class AquisicaoTests : IDisposable
    {
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();
        private int _intIdArquivo;

        public AquisicaoTests()
        {
            // Store 4 reaches matriz 100 through operator 3, manager 2 and promoter 1, which is
            // where the hierarchy codes asserted on operation A1 come from. Store 5 has no
            // operator, so a line using it fails. Client 50 is the existing client that the second
            // line of the first test is matched to.
            _ambiente.Executar("INSERT INTO USUARIO (USCODUSU, USLOGIN) VALUES (9, 'teste');" +
                "INSERT INTO EMPREGADOR (EMCODEMP, EMTPDIAVCTO, EMDIACORTE, EMFXCAREN) VALUES (10, 'DC', 20, 30);" +
                "INSERT INTO PROMOTORA (PTCODPROMOT, PTCODMATRIZ) VALUES (1, 100); INSERT INTO GERENTE (GRCODGER, GRCODPROMOT) VALUES (2, 1);" +
                "INSERT INTO OPERADOR (ODCODOPER, ODCODGER) VALUES (3, 2); INSERT INTO LOJA (LJCODLOJA, LJCODOPER) VALUES (4, 3), (5, NULL);" +
                "INSERT INTO PRODUTO (PDCODPROD, PDCODMODAL, PDCODBANCO) VALUES (6, 7, 33);" +
                "INSERT INTO CLIENTE (CLCODCLI, CLCPF, CLMATRICULA) VALUES (50, '111.111.111-11', 'M1')");
            // RETURNING hands back the generated file id in the same statement. IncluirLinha and
            // Executar both key on this id, so it must be read before any line is added.
            _intIdArquivo = Convert.ToInt32(_ambiente.Consultar("INSERT INTO ARQUIVO (TPARQUIVO, NMARQUIVO) VALUES (@p0, 'lote.txt') RETURNING IDARQUIVO",
                (int)TiposBack.TipoArquivo.AquisicaoLancamento).Rows[0][0]);
        }

        public void Dispose()
        {
            _ambiente.Dispose();
        }

        private void IncluirLinha(int pLinha, TiposBack.StatusProcessamento pStatus, string pOperacao, string pCPF, string pMatricula, int pLoja, double pTaxa)
        {
            // Every line shares the same terms: product 6 under employer 10, a first due date two
            // months after the base date, two installments of 633.81, 1000 financed and 950 net.
            // Only the line number, status, operation, store, rate, CPF and registration vary, so
            // every successful line yields the same financial values.
            _ambiente.Executar("INSERT INTO AQUISICAO_OPERACAO (AQIDARQ, AQNRLINHA, AQSTATUS, AQNROPER, AQCODEMP, AQCODORGAO, AQCODLOJA, AQCODPROD, AQDTBASE, AQDT1VCTO, " +
                "AQPRAZO, AQTXCL, AQVLRPARC, AQVLRFIN, AQVLRLIQCLI, AQCPF, AQNOME, AQMATRICULA, AQDTNASC, AQSEXO, AQESTCIVIL, AQCEP, AQEND, AQBANCO) " +
                "VALUES (@p0, @p1, @p2, @p3, 10, 11, @p4, 6, '2026-02-01 00:00:00', '2026-04-02 00:00:00', 2, @p5, 633.81, 1000, 950, @p6, 'Maria', @p7, " +
                "'1980-05-01 00:00:00', 2, 2, '01001-000', 'Rua A', '341')",
                _intIdArquivo, pLinha, (int)pStatus, pOperacao, pLoja, pTaxa, pCPF, pMatricula);
        }

        private DataTable Executar()
        {
            // The service key is the file id as text, and back office 2 reappears as OPTPOPBKO on
            // the created operation. The service must end in success even when some lines fail,
            // because each line's outcome is kept in AQSTATUS and AQMSG.
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.AquisicaoEfetivarLancamentos, _intIdArquivo.ToString(), pBackOffice: 2);
            _ambiente.ExecutarAgendador();
            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            return _ambiente.Consultar("SELECT AQSTATUS, AQMSG FROM AQUISICAO_OPERACAO WHERE AQIDARQ = @p0 ORDER BY AQNRLINHA", _intIdArquivo);
        }

        [Fact]
        public void EfetivaOperacoesCriandoClienteNovoELigandoOJaCadastrado()
        {
            IncluirLinha(1, TiposBack.StatusProcessamento.Pendente, "A1", "222.222.222-22", "M2", 4, 10);
            IncluirLinha(2, TiposBack.StatusProcessamento.Pendente, "A2", "111.111.111-11", "M1", 4, 10);

            DataTable dtLote = Executar();

            foreach (DataRow drLinha in dtLote.Rows)
            {
                // ItemArray holds boxed values, so the enum is cast to long, the integer type the
                // query returns, for Equal to match.
                Assert.Equal(new object[] { (long)TiposBack.StatusProcessamento.Sucesso, "Operação integrada com sucesso!" }, drLinha.ItemArray);
            }
            DataTable dtClientes = _ambiente.Consultar("SELECT CLCODCLI, CLNOMECLI, CLTPFJ, CLMATRICULA, CLSEXO, CLLOGIN FROM CLIENTE WHERE CLCPF = '222.222.222-22'");
            Assert.Single(dtClientes.Rows);
            long lngCodigoCliente = (long)dtClientes.Rows[0]["CLCODCLI"];
            // The new client takes its name, registration and sex from the line, gets 'F' as
            // person type, and gets the seeded user's login.
            Assert.Equal(new object[] { lngCodigoCliente, "Maria", "F", "M2", 2L, "teste" }, dtClientes.Rows[0].ItemArray);
            // Only two clients exist afterwards, so the line carrying client 50's CPF reused that
            // client instead of inserting another.
            Assert.Equal(2L, _ambiente.Consultar("SELECT COUNT(*) FROM CLIENTE").Rows[0][0]);
            Assert.Equal("Rua A||Rua A", _ambiente.Consultar("SELECT group_concat(CEEND, '|') FROM (SELECT CEEND FROM CLIENTE_ENDERECO WHERE CLCODCLI = @p0 ORDER BY CETPEND)", lngCodigoCliente).Rows[0][0]);
            Assert.Equal(3L, _ambiente.Consultar("SELECT COUNT(*) FROM CLIENTE_TELEFONE WHERE CLCODCLI = @p0", lngCodigoCliente).Rows[0][0]);

            DataTable dtOperacoes = _ambiente.Consultar("SELECT OPNROPER, OPCODCLI, OPTPOPBKO, OPCODBANCO, OPCODMATRIZ, OPCODPROMOT, OPCODGER, OPCODOPER, OPCODLOJA, OPCODMODAL, " +
                "OPCODUSU, OPVLRFIN, OPVLRPARC, OPVLRBRUTO, OPVLRSOL, OPCOEF, OPDTUVCTO, OPTXCLAM FROM OPERACAO ORDER BY OPNROPER");
            // Codes 100, 1, 2, 3 and 4 follow store 4's chain, 7 and 33 come from product 6, and 9
            // is the seeded user. The gross value is 2 × 633.81 = 1267.62, the requested value is
            // the net 950, and the last due date falls one month after the first.
            Assert.Equal(new object[] { "A1", lngCodigoCliente, 2L, 33L, 100L, 1L, 2L, 3L, 4L, 7L, 9L, 1000d, 633.81, 1267.62, 950d, 0.633809524, "2026-05-02 00:00:00", 10d },
                dtOperacoes.Rows[0].ItemArray);
            Assert.Equal(50L, dtOperacoes.Rows[1]["OPCODCLI"]);
            Assert.Equal(new object[] { "Maria", 950d }, _ambiente.Consultar("SELECT OBNOME, OBVALOR FROM OPERACAO_BENEFICIARIO WHERE OPNROPER = 'A1'").Rows[0].ItemArray);

            DataTable dtParcelas = _ambiente.Consultar("SELECT PANRPARC, PADTVCTO, PAVLRPARC, PAVLRPR, PAVLRJR, PASLDREM, PASLDRAP, PACNTRL, PADTLIQ FROM PARCELA WHERE OPNROPER = 'A1' ORDER BY PANRPARC");
            // Principal of installment 1 is 633.81 − 210 = 423.81, and of installment 2 it is 1000
            // − 423.81 = 576.19, so the two principals amortize exactly the financed 1000.
            Assert.Equal(new object[] { 1L, "2026-04-02 00:00:00", 633.81, 423.81, 210d, 633.81, 210d, 1L, "2079-02-02 00:00:00" }, dtParcelas.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2L, "2026-05-02 00:00:00", 633.81, 576.19, 57.62, 633.81, 57.62, 1L, "2079-02-02 00:00:00" }, dtParcelas.Rows[1].ItemArray);
        }

        [Fact]
        public void LinhasComErroOuJaProcessadasNaoGeramOperacao()
        {
            _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER) VALUES ('A9')");
            IncluirLinha(1, TiposBack.StatusProcessamento.Pendente, "A3", "333.333.333-33", "M3", 5, 10);
            // A negative client rate makes the IRR negative, and the line is rejected with that
            // message.
            IncluirLinha(2, TiposBack.StatusProcessamento.Pendente, "A4", "444.444.444-44", "M4", 4, -2);
            // A line already in error is not reprocessed: its status is kept and its message stays
            // null.
            IncluirLinha(3, TiposBack.StatusProcessamento.Erro, "A5", "555.555.555-55", "M5", 4, 10);
            IncluirLinha(4, TiposBack.StatusProcessamento.Pendente, "A9", "111.111.111-11", "M1", 4, 10);

            DataTable dtLote = Executar();

            Assert.Equal(new object[] { (long)TiposBack.StatusProcessamento.Erro, "Erro ao gerar Operação: Loja 5 não cadastrada ou sem operador!" }, dtLote.Rows[0].ItemArray);
            Assert.Equal(new object[] { (long)TiposBack.StatusProcessamento.Erro, "Taxa IRR Negativa! Favor rever as condições da Operação!" }, dtLote.Rows[1].ItemArray);
            Assert.Equal(new object[] { (long)TiposBack.StatusProcessamento.Erro, DBNull.Value }, dtLote.Rows[2].ItemArray);
            Assert.Equal(new object[] { (long)TiposBack.StatusProcessamento.Erro, "Erro ao gerar Operação: Operação A9 já cadastrada!" }, dtLote.Rows[3].ItemArray);
            Assert.Equal(1L, _ambiente.Consultar("SELECT COUNT(*) FROM OPERACAO").Rows[0][0]);
            Assert.Equal(0L, _ambiente.Consultar("SELECT COUNT(*) FROM PARCELA").Rows[0][0]);
            Assert.Equal(1L, _ambiente.Consultar("SELECT COUNT(*) FROM CLIENTE").Rows[0][0]);
        }

        [Fact]
        public void CalcularPrecificaPeloPriceComPrimeiroPeriodoProRata()
        {
            // 1000 a 10% a.m. em 2 parcelas, 1º vencimento 60 dias após a base (01/02 -> 02/04, dia 2):
            // fator = 1,1 x 0,1 / (1 - 1,1^-2) = 0,633809524; parcela 633,81; juros 1000 x (1,1^2 - 1) = 210,00
            // e 576,19 x 10% = 57,62; fluxo a 60 e 90 dias, então a TIR mensal é 10%.
            Regra objTabela = new Regra();
            // The expected factor 0.633809524 has nine decimal places, and debit day 2 is the day
            // of the month of the first due date.
            objTabela.TaxaPrazos.Vencimento.NumeroDecimais = 9;
            objTabela.TaxaPrazos.Vencimento.DiaDebito = 2;
            CondicoesFinanciamento objFinanciamento = new CondicoesFinanciamento
            {
                DataBase = new DateTime(2026, 2, 1), Vencimento1oData = new DateTime(2026, 4, 2), QuantidadeParcelas = 2,
                ValorFinanciado = 1000, TaxaCliente = 10, Carencia = 60
            };

            // Every argument except the rule and the financing terms is a default instance.
            Simulacao objSimulacao = new BoCalcPropEmpr().Calcular(ValorMeta.Apercebido, new Produto(), objTabela, new Cliente(), objFinanciamento,
                new PoliticaDespesa(), new OrigensAuxiliares(), new Liberacoes(), TiposCalculoTxCetAm.CETPadrao);

            Assert.Equal(0.633809524, objSimulacao.FatorPrice);
            Assert.Equal(633.81, objSimulacao.ValorParcela);
            Assert.Equal(1267.62, objSimulacao.ValorBruto);
            Assert.Equal(new DateTime(2026, 5, 2), objSimulacao.VencimentoUltimoData);
            SimulacaoParcela objParcela = objSimulacao.Parcelas[1];
            // Datajuros1 marks where each installment's interest starts: the base date for the
            // first installment, and the first due date for the second.
            Assert.Equal(new object[] { 2, 576.19, 57.62, 0d, new DateTime(2026, 5, 2), new DateTime(2026, 4, 2) },
                new object[] { objParcela.Numero, objParcela.PrincipalParcela, objParcela.JurosParcela, objParcela.IOCParcela, objParcela.DataVencimento, objParcela.Datajuros1 });
            Assert.Equal(new object[] { 423.81, 210d, new DateTime(2026, 2, 1) },
                new object[] { objSimulacao.Parcelas[0].PrincipalParcela, objSimulacao.Parcelas[0].JurosParcela, objSimulacao.Parcelas[0].Datajuros1 });
            // IRR and CET are compared only to four decimal places.
            Assert.Equal(10d, objSimulacao.TaxaTir, 4);
            Assert.Equal(10d, objSimulacao.Taxa.Cet.Mes, 4);
            // The annual client rate compounds 10% over twelve months, (1.1^12 − 1) × 100 ≈
            // 213.84. The nominal annual rate is the simple 10 × 12 = 120.
            Assert.Equal((Math.Pow(1.1, 12) - 1) * 100, objSimulacao.Taxa.Cl.Ano, 9);
            Assert.Equal(120d, objSimulacao.Taxa.Nominal.Ano, 9);
        }
    }
}
