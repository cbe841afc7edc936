/*
 * Runs the batch file types and the manual cession and repurchase services end to end against a
 * test environment, then reads the resulting tables back with SQL to check the outcome. Each test
 * seeds parcels, operations or cessions through small insert helpers. It then either captures a
 * file through Processar or queues a manual service and runs the scheduler once. Finally it
 * asserts per-line statuses, file status and message, changed balances and dates, and any
 * follow-up services queued. Status values are compared as the enum or as long, matching how the
 * query returns them.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using S = TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento;
using A = TELVOVIO.BPOBack.DML.TiposBack.TipoArquivo;
using T = TELVOVIO.BPOBack.DML.TiposBack.TipoServico;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>Processamento dos arquivos e serviços manuais de cessão e recompra, pelo agendador.</summary>
    public class ProcessamentoArquivosTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own environment,
        /// which Dispose releases.
        /// </summary>
        private readonly AmbienteTeste _amb = new AmbienteTeste();
        /// <summary>
        /// Midnight of the current day, so date comparisons against stored values carry no time
        /// part.
        /// </summary>
        private readonly DateTime _hoje = DateTime.Now.Date;

        public void Dispose()
        {
            _amb.Dispose();
        }

        // Captura e processa o arquivo: cabeçalho + linhas, a 1ª linha de dados é a 2.
        private int Processar(A pTipo, string pLinhas, string pChave2 = null, string pChave3 = null)
        {
            int intIdArquivo = _amb.RegistrarArquivo(pTipo, "arq" + Guid.NewGuid().ToString("N") + ".txt", "cabecalho\n" + pLinhas + "\n");
            // The second and third keys carry the per-type options, such as cession code, movement
            // date, user or the replace flag.
            _amb.IncluirServico(T.CapturarArquivos, intIdArquivo.ToString(), pChave2, pChave3);
            _amb.ExecutarAgendador();
            // The scheduler is run a second time so that work queued by the capture pass is also
            // processed before the test asserts.
            _amb.ExecutarAgendador();
            return intIdArquivo;
        }

        private S[] StatusLinhas(int pIdArquivo)
        {
            // Ordered by line number, so index 0 is the first data line; the header contributes no
            // row here.
            return _amb.Consultar("SELECT STATUS FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 ORDER BY NRLINHA", pIdArquivo).Rows
                .Cast<DataRow>().Select(dr => (S)Convert.ToInt32(dr[0])).ToArray();
        }

        private DataRow Arquivo(int pIdArquivo)
        {
            // Rows[0] throws if the file id is unknown.
            return _amb.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO WHERE IDARQUIVO = @p0", pIdArquivo).Rows[0];
        }

        private void Parcela(string pOperacao, int pParcela, double pSaldo, DateTime pVencimento)
        {
            // Both the parcel value and the remaining balance start at pSaldo, because @p3 is
            // bound twice.
            _amb.Executar("INSERT INTO PARCELA (OPNROPER, PANRPARC, PADTVCTO, PAVLRPARC, PASLDREM) VALUES (@p0, @p1, @p2, @p3, @p3)", pOperacao, pParcela, pVencimento, pSaldo);
        }

        private void Operacao(string pOperacao, int pEmpregador, int pConvenio, DateTime pInclusao)
        {
            _amb.Executar("INSERT INTO OPERACAO (OPNROPER, OPCODEMP, OPCODORGAO, OPDTINC) VALUES (@p0, @p1, @p2, @p3)", pOperacao, pEmpregador, pConvenio, pInclusao);
        }

        private void Cedida(string pCessao, string pOperacao, int pBordero, int pParcela)
        {
            // Every ceded parcel is recorded at 90 with yesterday's date; no CESSAO or
            // CESSAO_OPERACAO row is created here.
            _amb.Executar("INSERT INTO CESSAO_PARCELA (CONRCESS, CONROPER, CONRSEQ, CPNRPARC, CPVLRCED, CPDTCESS) VALUES (@p0, @p1, @p2, @p3, 90, @p4)",
                pCessao, pOperacao, pBordero, pParcela, _hoje.AddDays(-1));
        }

        private void Cessao()
        {
            // Cession CS1 with a monthly rate of 2, used by the present-value case below.
            _amb.Executar("INSERT INTO CESSAO (CSNRCESS, CSTXMES) VALUES ('CS1', 2)");
        }

        private DataRowCollection Servicos(T pTipo)
        {
            // Returns the external keys of the queued services of one type, so tests can check
            // that a follow-up was scheduled, and how many times.
            return _amb.Consultar("SELECT CHAVEEXTERNA FROM SERVICO WHERE TPSERVICO = @p0", (int)pTipo).Rows;
        }

        [Fact]
        public void BaixaParcelaBaixaSaldoLiquidaERecusaParcelaInexistenteOuLiquidada()
        {
            Parcela("C1", 1, 100, _hoje);
            Parcela("C1", 2, 100, _hoje);
            Parcela("C1", 3, 100, _hoje);
            _amb.Executar("UPDATE PARCELA SET PADTLIQ = '2026-01-05 00:00:00' WHERE PANRPARC = 3");

            // Parcel 1 gets 60 and then 40, so 100 − 60 − 40 = 0 and it is settled on the date
            // given as second key. Parcel 2 keeps 100 − 30 = 70. Parcel 3 is already settled and
            // C9 does not exist, so both lines fail.
            int intId = Processar(A.BaixaParcela, "C1;1;10;60,00\nC1;1;10;40,00\nC1;2;10;30,00\nC1;3;10;10,00\nC9;1;10;10,00", "13/12/2026", "7");

            Assert.Equal(new[] { S.Sucesso, S.Sucesso, S.Sucesso, S.Erro, S.Erro }, StatusLinhas(intId));
            DataTable dtParcelas = _amb.Consultar("SELECT PASLDREM, PADTLIQ, PACNTRL FROM PARCELA ORDER BY PANRPARC");
            Assert.Equal(new object[] { 0.0, "2026-12-13 00:00:00", 3L }, dtParcelas.Rows[0].ItemArray);
            Assert.Equal(new object[] { 70.0, "2079-02-02 00:00:00", 2L }, dtParcelas.Rows[1].ItemArray);
            // Only the three accepted lines create movements, stamped with the user from the third
            // key, the file id and the date from the second key.
            Assert.Equal(3L, _amb.Consultar("SELECT COUNT(*) FROM PARCELA_MOVIMENTO WHERE PACODUSUMOV = 7 AND PAIDARQ = @p0 AND PADTMOV = '2026-12-13 00:00:00'", intId).Rows[0][0]);
        }

        [Fact]
        public void ConciliacaoConfrontaPagamentoComValorDaParcela()
        {
            Parcela("C1", 1, 100, _hoje);

            // Rows 1 to 4: an exact payment, a 90 payment against a 100 parcel, an unknown
            // contract, and a line missing its value column.
            int intId = Processar(A.EmpregadorConcilia, "C1;1;100,00\nC1;1;90,00\nC9;1;10,00\nC1;1");

            DataTable dt = _amb.Consultar("SELECT ECVLRPARC, ECMSG FROM EMPREGADOR_CONCILIACAO WHERE ECIDARQ = @p0 ORDER BY ECNRLINHA", intId);
            Assert.Equal(new[] { S.Sucesso, S.Inconsistente, S.Erro, S.Erro }, StatusLinhas(intId));
            // Failed lines are still written to the reconciliation table, so it holds all four
            // rows.
            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal(100.0, dt.Rows[1]["ECVLRPARC"]);
            // The divergent line keeps the parcel value (100) and names the paid amount in its
            // message.
            Assert.Contains("90,00", (string)dt.Rows[1]["ECMSG"]);
        }

        [Fact]
        public void FuncionariosSoSubstituemOsExistentesComS()
        {
            // The CPF is passed without punctuation, and the asserts expect it stored in the
            // formatted form. The last column, 300,00, ends up as the margin.
            Func<string, string, string> linha = (cpf, nome) => "5;1;" + cpf + ";M1;" + nome + ";1980-01-01;01000-000;Rua;1;;Centro;SP;SP;11;99999;341;1;2;3;1000,00;300,00";
            _amb.Executar("INSERT INTO EMPREGADOR_FUNCIONARIO (EMCODEMP, EFCPF, EFNOME) VALUES (5, '111.111.111-11', 'Antigo')");

            int intSemS = Processar(A.CadFuncionario, linha("11111111111", "Novo") + "\n" + linha("22222222222", "Outro"));
            // Without "S", the existing CPF keeps its old name and a null file id, and only the
            // new CPF is inserted with this file's id.
            Assert.Equal(new object[] { "Antigo", DBNull.Value, "Outro", (long)intSemS },
                _amb.Consultar("SELECT EFNOME, EFIDARQ FROM EMPREGADOR_FUNCIONARIO ORDER BY EFCPF").Rows.Cast<DataRow>().SelectMany(dr => dr.ItemArray).ToArray());

            // With "S" as second key, the existing employee is overwritten with the new name, this
            // file's id and the margin.
            int intComS = Processar(A.CadFuncionario, linha("11111111111", "Novo"), "S");
            DataRow dr = _amb.Consultar("SELECT EFNOME, EFIDARQ, EFMARGEM FROM EMPREGADOR_FUNCIONARIO WHERE EFCPF = '111.111.111-11'").Rows[0];
            Assert.Equal(new object[] { "Novo", (long)intComS, 300.0 }, dr.ItemArray);
        }

        [Fact]
        public void ArquivoDeCessaoLancaBorderoAgendaRemessaERecusaParcelaJaCedida()
        {
            Cessao();
            Parcela("C1", 1, 100, _hoje.AddDays(30));
            Parcela("C1", 2, 100, _hoje.AddDays(60));
            Parcela("C2", 1, 100, _hoje.AddDays(30));

            int intId = Processar(A.CessaoLancamento, "C1;1;90,00\nC2;1;95,50", "CS1");

            Assert.Equal((long)S.Sucesso, Arquivo(intId)["STATUS"]);
            // Both operations are recorded under sequence 1 of CS1, tied to this file.
            Assert.Equal(2, _amb.Consultar("SELECT 1 FROM CESSAO_OPERACAO WHERE CONRCESS = 'CS1' AND CONRSEQ = 1 AND COIDARQ = @p0", intId).Rows.Count);
            Assert.Equal(95.5, _amb.Consultar("SELECT CPVLRCED FROM CESSAO_PARCELA WHERE CONROPER = 'C2' AND CPDTCESS = @p0", _hoje).Rows[0][0]);
            // An accepted cession file queues the cession file generation, keyed by the cession
            // code.
            Assert.Equal("CS1", Servicos(T.GerarArqCessao)[0][0]);

            // C1/2 is valid but C1/1 is already ceded. The whole file fails, nothing new is ceded
            // (still 2 rows), and no second generation service is queued.
            int intRepetido = Processar(A.CessaoLancamento, "C1;2;90,00\nC1;1;90,00", "CS1");

            Assert.Equal((long)S.Erro, Arquivo(intRepetido)["STATUS"]);
            Assert.Contains("C1/1 já cedida na cessão CS1", (string)Arquivo(intRepetido)["MENSAGEM"]);
            Assert.Equal(S.Erro, StatusLinhas(intRepetido)[1]);
            Assert.Equal(2, _amb.Consultar("SELECT 1 FROM CESSAO_PARCELA").Rows.Count);
            Assert.Single(Servicos(T.GerarArqCessao));
        }

        [Fact]
        public void ArquivoDeRecompraMarcaRecompraERecusaNaoCedidaOuJaRecomprada()
        {
            Cedida("CS1", "C1", 1, 1);
            Cedida("CS1", "C1", 1, 2);

            // Repurchases only C1/1; C1/2 stays ceded and unrepurchased.
            int intId = Processar(A.CessaoRecompra, "C1;1;90,00", "CS1");

            Assert.Equal((long)S.Sucesso, Arquivo(intId)["STATUS"]);
            DataTable dt = _amb.Consultar("SELECT CPDTRECOMP, CPIDARQREC FROM CESSAO_PARCELA ORDER BY CPNRPARC");
            // The repurchase date is today and the repurchase file id is this file.
            Assert.Equal(new object[] { _hoje.ToString("yyyy-MM-dd HH:mm:ss"), (long)intId }, dt.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, dt.Rows[1]["CPDTRECOMP"]);

            int intRecusado = Processar(A.CessaoRecompra, "C1;2;90,00\nC1;1;90,00\nC1;3;90,00", "CS1");

            // C1/2 is never marked, because one repurchased line (C1/1) and one uncessioned line
            // (C1/3) reject the file, and the count stays at one.
            Assert.Equal(new[] { S.Pendente, S.Erro, S.Erro }, StatusLinhas(intRecusado));
            Assert.Contains("já recomprada", (string)Arquivo(intRecusado)["MENSAGEM"]);
            Assert.Single(_amb.Consultar("SELECT 1 FROM CESSAO_PARCELA WHERE CPDTRECOMP IS NOT NULL").Rows);
        }

        [Fact]
        public void ArquivoDeAquisicaoCarregaLotePendenteEAgendaEfetivacao()
        {
            // A single line with every column. The 1.500,00 value checks that the thousands
            // separator is handled.
            string strLinha = "OP1;5;1;10;20;2026-03-01;2026-04-10;12;2,5;150,00;1.500,00;1.400,00;10,00;5,00;AUT1;CMP1;" +
                "123.456.789-00;Maria;M1;1980-05-20;2;1;R;2000-01-01;S;SP;X;SP;Ana;3.000,00;m@x;1;1;2;3;0100;Rua;1;;B;C;SP";

            int intId = Processar(A.AquisicaoLancamento, strLinha);

            DataRow dr = _amb.Consultar("SELECT AQNRLINHA, AQSTATUS, AQNROPER, AQDT1VCTO, AQTXCL, AQVLRFIN, AQSEXO, AQCPF, AQUF FROM AQUISICAO_OPERACAO WHERE AQIDARQ = @p0", intId).Rows[0];
            // The row keeps the data line number 2 and waits as Pendente. The date comes from the
            // seventh column, and the rate and amount are parsed from decimal-comma text.
            Assert.Equal(new object[] { 2L, (long)S.Pendente, "OP1", "2026-04-10 00:00:00", 2.5, 1500.0, 2L, "123.456.789-00", "SP" }, dr.ItemArray);
            // Effectivation is queued with the file id as its key, so loading and effectivation
            // run as separate services.
            Assert.Equal(intId.ToString(), Servicos(T.AquisicaoEfetivarLancamentos)[0][0]);
        }

        [Fact]
        public void LinhaSemAsColunasReprovaOArquivoDeCessaoEDeAquisicao()
        {
            Cessao();
            Parcela("C1", 1, 100, _hoje.AddDays(30));

            // The second cession line lacks its value column, and the acquisition line has only
            // three columns.
            int intCessao = Processar(A.CessaoLancamento, "C1;1;90,00\nC1;1", "CS1");
            int intAquisicao = Processar(A.AquisicaoLancamento, "OP1;5;1");

            Assert.Equal(new[] { S.Pendente, S.Inconsistente }, StatusLinhas(intCessao));
            Assert.Equal(new[] { S.Inconsistente }, StatusLinhas(intAquisicao));
            foreach (int intId in new[] { intCessao, intAquisicao })
                Assert.StartsWith("ERRO: Arquivo inválido!", (string)Arquivo(intId)["MENSAGEM"]);
            // A malformed line stops both file types before anything is written, so even the valid
            // first cession line is left Pendente.
            Assert.Empty(_amb.Consultar("SELECT 1 FROM CESSAO_PARCELA UNION ALL SELECT 1 FROM AQUISICAO_OPERACAO").Rows);
        }

        [Fact]
        public void CessaoManualLancaParcelasElegiveisAValorPresenteNumNovoBordero()
        {
            Cessao();
            // O2 belongs to employer 6 and O3 is included after the service date, so neither is
            // eligible for employer "5".
            Operacao("O1", 5, 1, _hoje.AddDays(-3));
            Operacao("O2", 6, 1, _hoje.AddDays(-3));
            Operacao("O3", 5, 1, _hoje.AddDays(1));
            // The balance of 102 due in 30 days is expected at 100. This matches one month of
            // discount at CS1's rate of 2, since 102 / 1.02 = 100.
            Parcela("O1", 1, 102, _hoje.AddDays(30));
            // Parcel 2 is due today, parcel 3 is settled, and parcel 4 is already ceded in
            // sequence 1, so none of them appears in sequence 2.
            Parcela("O1", 2, 100, _hoje);
            Parcela("O1", 3, 100, _hoje.AddDays(30));
            _amb.Executar("UPDATE PARCELA SET PADTLIQ = @p0 WHERE PANRPARC = 3", _hoje);
            Parcela("O1", 4, 100, _hoje.AddDays(60));
            Cedida("CS1", "O1", 1, 4);
            _amb.Executar("INSERT INTO CESSAO_OPERACAO (CONRCESS, CONROPER, CONRSEQ) VALUES ('CS1', 'O1', 1)");
            Parcela("O2", 1, 100, _hoje.AddDays(30));
            Parcela("O3", 1, 100, _hoje.AddDays(30));

            // A manual service runs in a single scheduler pass, with no file capture first.
            int intServico = _amb.IncluirServico(T.CessaoLancManual, "CS1", "5", _hoje.ToString("dd/MM/yyyy"), "0");
            _amb.ExecutarAgendador();

            Assert.Equal(S.Sucesso, _amb.StatusServico(intServico));
            DataTable dt = _amb.Consultar("SELECT CONROPER, CPNRPARC, CONRSEQ, CPVLRCED FROM CESSAO_PARCELA WHERE CONRSEQ = 2");
            // Only O1/1 is launched, in a new sequence 2 because sequence 1 of CS1 already exists.
            Assert.Equal(new object[] { "O1", 1L, 2L, 100.0 }, Assert.Single(dt.Rows.Cast<DataRow>()).ItemArray);
            Assert.Equal("CS1", Servicos(T.GerarArqCessao)[0][0]);
        }

        [Fact]
        public void RecompraManualFiltraBorderoEConvenio()
        {
            Operacao("O1", 5, 1, _hoje.AddDays(-3));
            Operacao("O2", 5, 9, _hoje.AddDays(-3));
            Cedida("CS1", "O1", 1, 1);
            // O1/2 lies in sequence 2 and O2 is under agreement 9, so the filters "1" and "1"
            // leave only O1/1.
            Cedida("CS1", "O1", 2, 2);
            Cedida("CS1", "O2", 1, 1);

            int intServico = _amb.IncluirServico(T.CessaoRecompraManual, "CS1", "1", _hoje.ToString("dd/MM/yyyy"), "1");
            // The identical second service runs after the first in the same pass and finds nothing
            // left to repurchase.
            int intRepetido = _amb.IncluirServico(T.CessaoRecompraManual, "CS1", "1", _hoje.ToString("dd/MM/yyyy"), "1");
            _amb.ExecutarAgendador();

            Assert.Equal(S.Sucesso, _amb.StatusServico(intServico));
            // A manual repurchase has no file, so the repurchase file id is stored as 0.
            Assert.Equal(new object[] { "O1", 1L, 0L }, Assert.Single(_amb.Consultar(
                "SELECT CONROPER, CPNRPARC, CPIDARQREC FROM CESSAO_PARCELA WHERE CPDTRECOMP = @p0", _hoje).Rows.Cast<DataRow>()).ItemArray);
            Assert.Equal("Não há parcelas para processamento!", _amb.Servico(intRepetido)["MENSAGEM"]);
        }
    }
}
