/*
 * Exercises the accounting services end to end through AmbienteTeste. Each test queues services
 * for a date with IncluirServico, runs the scheduler, and checks service status and messages,
 * CONTABIL_DATA and CONTABIL_LANCAMENTO rows, and the remittance files. The constructor seeds data
 * that every test shares: four event types with their debit and credit accounts, plus one client
 * operation with three parcels, their movements and cessions. For a date, opening, pre-closing and
 * closing must succeed in that order, and remittances require the date to be closed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TELVOVIO.BPOBack.DML;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Serviços contábeis pela passagem do agendador: abertura, pré-fechamento, fechamento e remessas.
    /// </summary>
    public class ContabilTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts from its own environment and
        /// from the data seeded in this constructor.
        /// </summary>
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();

        public ContabilTests()
        {
            // Remittance files are written under the contabil subfolder of the environment
            // directory, and Arquivo resolves returned file names against this same path.
            _ambiente.Configurar("DiretorioRemessaContabil", Path.Combine(_ambiente.Diretorio, "contabil"));
            // Each event maps to a fixed debit and credit account pair, and the expected 3050
            // balances are sums over these pairs. For example, event 1 debits 1.1.1 and credits
            // 2.1.1 for the operation value.
            _ambiente.Executar("INSERT INTO CONTABIL_EVENTO (EVCODEVT, EVDESCR, EVCTADEB, EVCTACRED) VALUES " +
                "(1, 'Operação incluída', '1.1.1', '2.1.1'), (2, 'Movimento de parcela', '1.1.2', '1.1.1'), " +
                "(3, 'Parcela cedida', '1.1.3', '1.1.1'), (4, 'Parcela recomprada', '1.1.1', '1.1.3')");
            // Operação gravada em 10/03/2026: parcela 1 liquidada e cedida no dia, parcela 3 recomprada no dia e paga em parte em abril.
            _ambiente.Executar("INSERT INTO CLIENTE (CLCODCLI, CLNOMECLI, CLTPFJ, CLCPF) VALUES (1, 'Fulano', 'F', '111.222.333-44')");
            // The operation value 1000 and product 7 reappear as the Vlr and Prod attributes of
            // the 3040 record. Including the operation on the service date yields the event 1
            // entry.
            _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER, OPCODCLI, OPCODPROD, OPDTINC, OPVLRFIN) VALUES ('C100', 1, 7, '2026-03-10 09:30:00', 1000)");
            // Parcel 1 has a zero remaining balance and is liquidated on the service date, while
            // parcels 2 and 3 keep 300 and 200. Parcel 2 is the first one still open, and its due
            // date is the expected DtVencProx.
            _ambiente.Executar("INSERT INTO PARCELA (OPNROPER, PANRPARC, PACNTRL, PADTVCTO, PAVLRPARC, PASLDREM, PADTLIQ) VALUES " +
                "('C100', 1, 2, '2026-04-10 00:00:00', 300, 0, '2026-03-10 00:00:00'), ('C100', 2, 1, '2026-05-10 00:00:00', 300, 300, '2079-02-02 00:00:00'), " +
                "('C100', 3, 2, '2026-06-10 00:00:00', 300, 200, '2079-02-02 00:00:00')");
            // Only the 300 movement falls on the service date and becomes the event 2 entry. The
            // 100 movement is later, so it is not posted.
            _ambiente.Executar("INSERT INTO PARCELA_MOVIMENTO (OPNROPER, PANRPARC, PACNTRL, PADTMOV, PAVLRMOV) VALUES " +
                "('C100', 1, 2, '2026-03-10 14:00:00', 300), ('C100', 3, 2, '2026-04-05 00:00:00', 100)");
            // The first cession happens on the service date, giving event 3 for 280. The second
            // was ceded earlier and is repurchased on the service date, so only its repurchase is
            // posted, as event 4 for 270.
            _ambiente.Executar("INSERT INTO CESSAO_PARCELA (CONRCESS, CONROPER, CONRSEQ, CPNRPARC, CPVLRCED, CPDTCESS, CPDTRECOMP) VALUES " +
                "('CS1', 'C100', 1, 2, 280, '2026-03-10 00:00:00', NULL), ('CS1', 'C100', 1, 3, 270, '2026-03-01 00:00:00', '2026-03-10 00:00:00')");
        }

        public void Dispose()
        {
            _ambiente.Dispose();
        }

        /// <summary>
        /// Reads the ARQUIVO value the service stored in SERVICO_RETORNO and requires it to be a
        /// bare file name with no directory part. It then resolves the name inside the configured
        /// remittance folder. Indexing Rows[0] throws if the service returned no such row.
        /// </summary>
        private string Arquivo(int pIdServico)
        {
            string strNome = (string)_ambiente.Consultar("SELECT VALOR FROM SERVICO_RETORNO WHERE IDSERVICO = @p0 AND CHAVE = 'ARQUIVO'", pIdServico).Rows[0][0];
            Assert.Equal(Path.GetFileName(strNome), strNome);
            return Path.Combine(_ambiente.Diretorio, "contabil", strNome);
        }

        /// <summary>
        /// Puts a finished service back to Pendente and runs the scheduler again, so the same
        /// service ID is processed a second time against whatever the data is now.
        /// </summary>
        private void Reprocessar(int pIdServico)
        {
            _ambiente.Executar("UPDATE SERVICO SET STATUS = @p0 WHERE IDSERVICO = @p1", (int)TiposBack.StatusProcessamento.Pendente, pIdServico);
            _ambiente.ExecutarAgendador();
        }

        /// <summary>
        /// All six services for one date run in a single scheduler pass and all must succeed.
        /// Because each service depends on the state left by the previous one, they have to be
        /// processed in the order they were queued.
        /// </summary>
        [Fact]
        public void AberturaPreFechamentoFechamentoERemessasDoDia()
        {
            // Data fechada anterior, com saldo que entra como saldo inicial no 3050.
            _ambiente.Executar("INSERT INTO CONTABIL_DATA (CDDATA, CDSITUACAO) VALUES ('2026-02-27 00:00:00', 'F')");
            // The 50 posted on the earlier closed date is the only prior entry. It becomes the
            // opening balance of 1.1.1 (+50) and of 2.1.1 (-50) in the 3050 file.
            _ambiente.Executar("INSERT INTO CONTABIL_LANCAMENTO (LCDATA, LCCODEVT, LCCTADEB, LCCTACRED, LCVALOR) VALUES ('2026-02-27 00:00:00', 1, '1.1.1', '2.1.1', 50)");
            // vServicos keeps the service IDs in queue order, so indexes 3, 4 and 5 are the
            // Autbank, 3040 and 3050 remittances read below.
            int[] vServicos = new[] { TiposBack.TipoServico.ContabilAbertura, TiposBack.TipoServico.ContabilPreFechamento, TiposBack.TipoServico.ContabilFechamento,
                TiposBack.TipoServico.ContabilRemessaAutbank, TiposBack.TipoServico.ContabilRemessa3040, TiposBack.TipoServico.ContabilRemessa3050 }
                .Select(t => _ambiente.IncluirServico(t, "10/03/2026")).ToArray();

            _ambiente.ExecutarAgendador();

            foreach (int intIdServico in vServicos)
            {
                // The service's MENSAGEM is passed as the assertion message, so a failing service
                // reports its own error text.
                Assert.True(_ambiente.StatusServico(intIdServico) == TiposBack.StatusProcessamento.Sucesso, (string)_ambiente.Servico(intIdServico)["MENSAGEM"]);
            }
            // Closing sets the situation of the date to F.
            Assert.Equal("F", _ambiente.Consultar("SELECT CDSITUACAO FROM CONTABIL_DATA WHERE CDDATA = '2026-03-10 00:00:00'").Rows[0][0]);

            // The Autbank remittance is semicolon separated, with day/month/year dates and comma
            // decimals. It has one line per entry of the date in event order, and the 50 from the
            // earlier date is not included.
            string[] vLinhas = File.ReadAllLines(Arquivo(vServicos[3]));
            Assert.Equal(new[] {
                "10/03/2026;1.1.1;2.1.1;1000,00;Operação incluída;C100",
                "10/03/2026;1.1.2;1.1.1;300,00;Movimento de parcela;C100",
                "10/03/2026;1.1.3;1.1.1;280,00;Parcela cedida;C100",
                "10/03/2026;1.1.1;1.1.3;270,00;Parcela recomprada;C100" }, vLinhas);

            // Fim de março: parcelas 2 (300) e 3 (200 + 100 pagos em abril).
            XElement xmlOp = XDocument.Load(Arquivo(vServicos[4])).Root.Elements("Cli").Single(c => (string)c.Attribute("Cd") == "111.222.333-44").Elements("Op").Single();
            Assert.Equal("C100", (string)xmlOp.Attribute("Contrt"));
            Assert.Equal("7", (string)xmlOp.Attribute("Prod"));
            Assert.Equal("1000.00", (string)xmlOp.Attribute("Vlr"));
            // The 600 is the month-end balance described above. Values in the 3040 use dot
            // decimals and year-month-day dates, unlike the Autbank file.
            Assert.Equal("600.00", (string)xmlOp.Attribute("Saldo"));
            Assert.Equal("2026-05-10", (string)xmlOp.Attribute("DtVencProx"));

            // Each Conta element is flattened into its attribute values in document order:
            // account, opening balance, debits, credits and closing balance.
            string[] vContas = XDocument.Load(Arquivo(vServicos[5])).Root.Elements("Conta")
                .Select(c => string.Join(" ", c.Attributes().Select(a => a.Value))).ToArray();
            // The closing balance is opening + debits − credits. For 1.1.1 this is 50 + (1000 +
            // 270) − (300 + 280) = 740. Account 2.1.1 carries credits as negatives, so −50 − 1000
            // = −1050.
            Assert.Equal(new[] { "1.1.1 50.00 1270.00 580.00 740.00", "1.1.2 0.00 300.00 0.00 300.00",
                "1.1.3 0.00 280.00 270.00 10.00", "2.1.1 -50.00 0.00 1000.00 -1050.00" }, vContas);
        }

        [Fact]
        public void RecusaSegundaDataAbertaFechamentoAntesDoPreFechamentoEEventoSemContas()
        {
            // Blanking the credit account of event 2 makes pre-closing fail on that event. No
            // entry for the other events is kept either, as the empty CONTABIL_LANCAMENTO check
            // shows.
            _ambiente.Executar("UPDATE CONTABIL_EVENTO SET EVCTACRED = '' WHERE EVCODEVT = 2");
            int intAbertura = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilAbertura, "10/03/2026");
            // A second opening is refused while the previous open date has not been closed.
            int intSegunda = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilAbertura, "11/03/2026");
            // Closing is queued before pre-closing, so it runs first and finds the date only
            // opened.
            int intFechamento = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilFechamento, "10/03/2026");
            int intPreFechamento = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilPreFechamento, "10/03/2026");
            int intRemessa = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilRemessaAutbank, "10/03/2026");

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intAbertura));
            Assert.Equal("A data contábil 10/03/2026 ainda não foi fechada.", _ambiente.Servico(intSegunda)["MENSAGEM"]);
            Assert.Equal("A data contábil 10/03/2026 não está pré-fechada.", _ambiente.Servico(intFechamento)["MENSAGEM"]);
            Assert.Equal("O tipo de evento contábil 2 (Movimento de parcela) não tem contas de débito e crédito.", _ambiente.Servico(intPreFechamento)["MENSAGEM"]);
            Assert.Equal("A data contábil 10/03/2026 não está fechada.", _ambiente.Servico(intRemessa)["MENSAGEM"]);
            // Pre-closing failed, so no entries remain, not even for event 1, which still has both
            // of its accounts.
            Assert.Empty(_ambiente.Consultar("SELECT 1 FROM CONTABIL_LANCAMENTO").Rows);
            // Only one date row exists, because the refused second opening created none.
            Assert.Equal("A", _ambiente.Consultar("SELECT CDSITUACAO FROM CONTABIL_DATA").Rows[0][0]);
        }

        [Fact]
        public void PreFechamentoReprocessadoSubstituiLancamentosEDataFechadaNaoMuda()
        {
            _ambiente.IncluirServico(TiposBack.TipoServico.ContabilAbertura, "10/03/2026");
            int intPreFechamento = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilPreFechamento, "10/03/2026");
            _ambiente.ExecutarAgendador();
            // With the cessions deleted, a rerun of pre-closing can only produce the inclusion and
            // movement entries.
            _ambiente.Executar("DELETE FROM CESSAO_PARCELA");

            Reprocessar(intPreFechamento);

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intPreFechamento));
            // Exactly events 1 and 2 remain, so the rerun replaced the earlier entries instead of
            // adding to them.
            Assert.Equal(new[] { 1L, 2L }, _ambiente.Consultar("SELECT LCCODEVT FROM CONTABIL_LANCAMENTO ORDER BY LCIDLANC").Rows.Cast<DataRow>().Select(r => (long)r[0]));

            _ambiente.IncluirServico(TiposBack.TipoServico.ContabilFechamento, "10/03/2026");
            // An opening for the day before the date being closed is queued in the same pass as
            // the closing and runs after it.
            int intAnterior = _ambiente.IncluirServico(TiposBack.TipoServico.ContabilAbertura, "09/03/2026");
            _ambiente.ExecutarAgendador();
            // This change would alter the event 2 entry if pre-closing ran again. The 300 check
            // below shows that the entries of a closed date are left untouched.
            _ambiente.Executar("UPDATE PARCELA_MOVIMENTO SET PAVLRMOV = 999");
            Reprocessar(intPreFechamento);

            Assert.Equal("A data contábil 10/03/2026 não está aberta.", _ambiente.Servico(intPreFechamento)["MENSAGEM"]);
            Assert.Equal(300.0, _ambiente.Consultar("SELECT LCVALOR FROM CONTABIL_LANCAMENTO WHERE LCCODEVT = 2").Rows[0][0]);
            // The earlier date is refused because it is not after the last closed date.
            Assert.Equal("A data contábil 09/03/2026 não é posterior à última data fechada (10/03/2026).", _ambiente.Servico(intAnterior)["MENSAGEM"]);
        }
    }
}
