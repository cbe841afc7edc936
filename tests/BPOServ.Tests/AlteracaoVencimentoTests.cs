/*
 * Checks due-date changes from an AlteracaoVencimento file end to end, and checks the
 * TELVOVIO.Calc rate math against figures worked by hand. Operations and installments are inserted
 * straight into OPERACAO and PARCELA. The file is then registered and captured, and two scheduler
 * passes run: the first captures the file and queues its processing, and the second processes the
 * lines. Assertions read back installment dates, principal and interest balances, and operation
 * rates. The last test calls the calculation classes directly to pin down the numbers that the
 * file test depends on.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Calc;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Arquivo de alteração de vencimento pela passagem do agendador, e as contas de TELVOVIO.Calc.
    /// </summary>
    public class AlteracaoVencimentoTests : IDisposable
    {
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();

        public void Dispose()
        {
            _ambiente.Dispose();
        }

        /// <summary>
        /// Installments come as flat triples (due date, value, settlement date or null), so OPPRAZO
        /// is the array length divided by three. Both OPVLRSOL and OPVLRFIN get pFinanciado.
        /// </summary>
        private void IncluirOperacao(string pNumero, int pTipo, int pEmpregador, DateTime pDataBase, double pFinanciado, params object[] pParcelas)
        {
            _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER, OPTPOPBKO, OPCODEMP, OPDTBASE, OPVLRSOL, OPVLRFIN, OPPRAZO) VALUES (@p0, @p1, @p2, @p3, @p4, @p4, @p5)",
                pNumero, pTipo, pEmpregador, pDataBase, pFinanciado, pParcelas.Length / 3);
            for (int i = 0; i < pParcelas.Length; i += 3)
            {
                // Installment number is the triple index plus one. PASLDREM starts equal to the
                // installment value, and a null settlement date is stored as
                // Util.Constantes.DataIndeterminada.
                _ambiente.Executar("INSERT INTO PARCELA (OPNROPER, PANRPARC, PADTVCTO, PAVLRPARC, PASLDREM, PADTLIQ) VALUES (@p0, @p1, @p2, @p3, @p3, @p4)",
                    pNumero, i / 3 + 1, pParcelas[i], pParcelas[i + 1], pParcelas[i + 2] ?? Util.Constantes.DataIndeterminada);
            }
        }

        private int ProcessarArquivo(string pConteudo)
        {
            int intIdArquivo = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.AlteracaoVencimento, "vencimento.txt", pConteudo);
            // Same keys as the capture tests. The date text and the number are expected to appear
            // as PADTPRORR and PACODUSU on each changed installment.
            _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intIdArquivo.ToString(), "13/12/2026", "7");
            // Two passes are needed: the first runs the capture, which queues the processing
            // service, and the second runs that service.
            _ambiente.ExecutarAgendador();
            _ambiente.ExecutarAgendador();
            return intIdArquivo;
        }

        [Fact]
        public void AlteraVencimentosDeDoisContratosERecalculaTaxas()
        {
            // Employer 10 with 'DU' is the business-day rule that contract C1 uses. The FERIADO
            // row makes the target date of C1's installment 3 a non-business day.
            _ambiente.Executar("INSERT INTO EMPREGADOR (EMCODEMP, EMTPDIAVCTO) VALUES (10, 'DU')");
            _ambiente.Executar("INSERT INTO FERIADO (FEDATA) VALUES (@p0)", new DateTime(2026, 6, 10));
            // Cartão, dia útil: parcela 1 paga fica; 2 e 3 vão para 10/05 (domingo) e 10/06 (feriado).
            IncluirOperacao("C1", 2, 10, new DateTime(2026, 1, 1), 1000,
                new DateTime(2026, 2, 1), 400d, new DateTime(2026, 2, 1), new DateTime(2026, 3, 1), 400d, null, new DateTime(2026, 4, 1), 400d, null);
            // Empréstimo, dias corridos: 550 em 30 dias e 605 em 60 dias contra 1000 dá 10% ao mês.
            IncluirOperacao("C2", 1, 0, new DateTime(2026, 5, 16), 1000,
                new DateTime(2026, 5, 1), 550d, null, new DateTime(2026, 6, 1), 605d, null);
            // C3's only installment is already settled, so its file line finds nothing open.
            IncluirOperacao("C3", 1, 0, new DateTime(2026, 1, 1), 100, new DateTime(2026, 2, 1), 110d, new DateTime(2026, 2, 1));

            // One line per contract. Each line names the first open installment to move, and the
            // expected results show that later open installments keep the same one-month spacing
            // after it.
            int intIdArquivo = ProcessarArquivo("contrato;parcela;vencimento\nC1;2;2026-05-10\nC2;1;2026-06-15\nC3;1;2026-06-01\n");

            Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, _ambiente.Consultar("SELECT STATUS FROM ARQUIVO WHERE IDARQUIVO = @p0", intIdArquivo).Rows[0][0]);
            DataTable dtLinhas = _ambiente.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 ORDER BY NRLINHA", intIdArquivo);
            foreach (DataRow drLinha in dtLinhas.Rows)
            {
                Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, drLinha["STATUS"]);
            }
            // Rows are C1, C2 and C3 in order, since the header is not stored. C3's line still
            // succeeds, but with a nothing-open message.
            Assert.Equal("Alteração de vencimento realizada com sucesso!", dtLinhas.Rows[1]["MENSAGEM"]);
            Assert.Equal("Não há parcelas em aberto para este Contrato!", dtLinhas.Rows[2]["MENSAGEM"]);

            DataTable dtC1 = _ambiente.Consultar("SELECT PADTVCTO, PATPMOV, ROUND(PASLDPR + PASLDRAP, 2), PADTPRORR, PACODUSU FROM PARCELA WHERE OPNROPER = 'C1' ORDER BY PANRPARC");
            // The settled installment keeps its date and PATPMOV 1, and gets null for the balance,
            // PADTPRORR and PACODUSU.
            Assert.Equal(new object[] { "2026-02-01 00:00:00", 1L, DBNull.Value, DBNull.Value, DBNull.Value }, dtC1.Rows[0].ItemArray);
            // The requested Sunday moves to Monday under the business-day rule. The principal and
            // interest balances still add up to the 400 installment value.
            Assert.Equal(new object[] { "2026-05-11 00:00:00", 2L, 400d, "2026-12-13 00:00:00", 7L }, dtC1.Rows[1].ItemArray);
            // The holiday target likewise moves one day forward.
            Assert.Equal("2026-06-11 00:00:00", dtC1.Rows[2]["PADTVCTO"]);

            DataTable dtC2 = _ambiente.Consultar("SELECT PADTVCTO, PASLDPR, PASLDRAP FROM PARCELA WHERE OPNROPER = 'C2' ORDER BY PANRPARC");
            // Calendar days: the base date to the new first due date is 30 days, so at 10% a month
            // the 550 installment holds 1000 x 10% = 100 of interest and 450 of principal. The
            // second installment, 60 days out, holds 10% of the remaining 550, that is 55 of
            // interest against 605.
            Assert.Equal(new object[] { "2026-06-15 00:00:00", 450d, 100d }, dtC2.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2026-07-15 00:00:00", 550d, 55d }, dtC2.Rows[1].ItemArray);

            DataRow drC2 = _ambiente.Consultar("SELECT OPTXAPAM, OPTXNOMAA, OPTXCETAM, OPDT1VCTO, OPDTUVCTO FROM OPERACAO WHERE OPNROPER = 'C2'").Rows[0];
            // Expected rates: 10 per month, 120 nominal per year (10 x 12) and a CET of 10,
            // checked to six decimals.
            Assert.Equal(10d, Convert.ToDouble(drC2["OPTXAPAM"]), 6);
            Assert.Equal(120d, Convert.ToDouble(drC2["OPTXNOMAA"]), 6);
            Assert.Equal(10d, Convert.ToDouble(drC2["OPTXCETAM"]), 6);
            Assert.Equal("2026-06-15 00:00:00", drC2["OPDT1VCTO"]);
            Assert.Equal("2026-07-15 00:00:00", drC2["OPDTUVCTO"]);
            DataRow drC1 = _ambiente.Consultar("SELECT OPDT1VCTO, OPDTUVCTO FROM OPERACAO WHERE OPNROPER = 'C1'").Rows[0];
            // For C1 the test expects OPDT1VCTO to hold the date as written in the file, and
            // OPDTUVCTO to hold the adjusted due date of the last installment.
            Assert.Equal(new object[] { "2026-05-10 00:00:00", "2026-06-11 00:00:00" }, drC1.ItemArray);
        }

        [Fact]
        public void LinhaSemTresColunasFalhaOArquivo()
        {
            // A single open installment. Its due date is checked at the end to show that no line
            // of the file was applied.
            IncluirOperacao("C2", 1, 0, new DateTime(2026, 5, 16), 1000, new DateTime(2026, 6, 1), 1100d, null);

            // The first data line has only two fields, which fails the whole file with a fixed
            // layout message, even though the next line is valid.
            int intIdArquivo = ProcessarArquivo("contrato;parcela;vencimento\nC2;1\nC2;1;2026-06-15\n");

            DataRow drArquivo = _ambiente.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO WHERE IDARQUIVO = @p0", intIdArquivo).Rows[0];
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, drArquivo["STATUS"]);
            Assert.Equal("ERRO: Arquivo inválido! O layout do arquivo deve conter 3 colunas!", drArquivo["MENSAGEM"]);
            // The short line, at NRLINHA 2, is marked Erro and the installment keeps its original
            // due date.
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, _ambiente.Consultar("SELECT STATUS FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 AND NRLINHA = 2", intIdArquivo).Rows[0][0]);
            Assert.Equal("2026-06-01 00:00:00", _ambiente.Consultar("SELECT PADTVCTO FROM PARCELA").Rows[0][0]);
        }

        [Fact]
        public void CalculosDoFluxoConferemComAsContasFeitasAMao()
        {
            // 100 em 01/01/2026 contra 55 em 31/01 (30 dias) e 60,50 em 02/03 (60 dias): 10% ao mês.
            DateTime[] vDatas = { new DateTime(2026, 1, 31), new DateTime(2026, 3, 2) };
            double[] vValores = { 55d, 60.5d };
            // 10% a month compounded over 12 months as an annual percentage: (1.1^12 - 1) x 100,
            // about 213.84.
            double dblAnual = (Math.Pow(1.1, 12) - 1) * 100;

            // The flows discount to the loan at 10% a month: 55 / 1.1 + 60.5 / 1.21 = 50 + 50 =
            // 100. L_Irr is expected to return that rate in annual form.
            Assert.Equal(dblAnual, CalcIRR.L_Irr(TpJrSC.F_Simples, ClFmJuros.F_Exponenc, 100, new DateTime(2026, 1, 1), vValores, vDatas, 0, 360, CalcIRR.ClDUDC.CorridoUtil, string.Empty), 6);
            // Converting the annual rate over 1/12 of a period gives back 10. Over 2 periods at 10
            // it gives 21, that is (1.1^2 - 1) x 100.
            Assert.Equal(10d, Matemati.L_Fin(dblAnual, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 1d / 12d), 9);
            Assert.Equal(21d, Matemati.L_Fin(10, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 2), 9);

            // Juros: 100 x 10% = 10 na 1ª; saldo 55 x 10% = 5,50 na 2ª.
            Calc.CalcOper objCalcOper = new Calc.CalcOper { VlrOpcz = 100, VlrLiq = 100, DtBase = new DateTime(2026, 1, 1), TxJurosAP = 10 };
            objCalcOper.VtVlrParc = vValores;
            objCalcOper.VtDtVcto = vDatas;
            // Sized to the installment count for L_ClcPrJr to fill in, as the assertions below
            // read it back.
            objCalcOper.VtVlrPrincParc = new double[2];
            Calc.CalcOper.L_ClcPrJr(new FormaDaExecucaoDoCalculo(), objCalcOper, new Price());
            objCalcOper.L_ClcTxCET(objCalcOper, ClBaseClcJr.F_360EU);
            Calc.CalcOper.L_ClcTxNominal(objCalcOper);

            Assert.Equal(new[] { 10d, 5.5d }, objCalcOper.VtVlrJurParc);
            // Principal is the installment minus its interest: 55 - 10 = 45 and 60.5 - 5.5 = 55,
            // which together repay the 100.
            Assert.Equal(new[] { 45d, 55d }, objCalcOper.VtVlrPrincParc);
            // DtUVcto is expected to be the last date in VtDtVcto.
            Assert.Equal(new DateTime(2026, 3, 2), objCalcOper.DtUVcto);
            Assert.Equal(10d, objCalcOper.TxJurosCET, 6);
            // The nominal annual rate is the monthly 10 times 12.
            Assert.Equal(120d, objCalcOper.TxJurosNominal, 9);

            // Período de 15 dias: 200 x (1,1^0,5 - 1) = 9,76.
            objCalcOper.VlrOpcz = 200;
            objCalcOper.VtVlrParc = new[] { 50d };
            objCalcOper.VtDtVcto = new[] { new DateTime(2026, 1, 16) };
            objCalcOper.VtVlrPrincParc = new double[1];
            Calc.CalcOper.L_ClcPrJr(new FormaDaExecucaoDoCalculo(), objCalcOper, new Price());
            // Interest is expected rounded to two decimals: 200 x (1.1^0.5 - 1) = 9.7617... is
            // kept as 9.76, and principal is 50 - 9.76 = 40.24.
            Assert.Equal(9.76d, objCalcOper.VtVlrJurParc[0]);
            Assert.Equal(40.24d, objCalcOper.VtVlrPrincParc[0]);
        }
    }
}
