/*
 * Covers three scheduler-driven services, each test using its own AmbienteTeste. The Auxílio
 * Brasil authorization query calls a local web server built by ServidorStubs.Criar and turns each
 * authorization into esteira actions and proposal notes. The Não Perturbe extraction writes the
 * data lines of captured files into a text file and returns its name. The commission closing
 * settles or reverses the open commissions of one promotora up to a limit date. Each region has a
 * setup helper that seeds the tables and configuration its service reads, and each test runs the
 * scheduler before checking rows and files.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOServ.Stubs;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Consulta de autorização do Auxílio Brasil (KardBank), extração do Não Perturbe e fechamento
    /// de comissões, pela passagem do agendador.
    /// </summary>
    public class KardBankNaoPerturbeComissaoTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so this environment and the web server belong to
        /// a single test.
        /// </summary>
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();
        /// <summary>
        /// Only PrepararConsulta sets this field, so Dispose stops the server only in tests that
        /// started it, and does so before removing the environment.
        /// </summary>
        private WebApplication _kardBank;

        public void Dispose()
        {
            if (_kardBank != null)
            {
                _kardBank.StopAsync().GetAwaiter().GetResult();
            }
            _ambiente.Dispose();
        }

        #region KardBank

        /// <summary>Sobe o stand-in com as autorizações ("id;status;erro" por linha) e enfileira a consulta.</summary>
        private int PrepararConsulta(string pAutorizacoes, string pSenhaServidor, params object[] pPropostas)
        {
            string strArquivo = Path.Combine(_ambiente.Diretorio, "autorizacoes.txt");
            File.WriteAllText(strArquivo, pAutorizacoes);
            // Port 0 lets the operating system pick a free port. pSenhaServidor is the password
            // the server accepts, so passing a value other than the configured one makes it refuse
            // the service's credentials.
            _kardBank = ServidorStubs.Criar(new[] { "--urls", "http://127.0.0.1:0", "--KardBank:Usuario=bposerv", "--KardBank:Senha=" + pSenhaServidor, "--KardBank:Autorizacoes=" + strArquivo });
            _kardBank.StartAsync().GetAwaiter().GetResult();
            // The real address is known only after start, once the port is assigned, so it is read
            // back from the server's address feature.
            string strEndereco = _kardBank.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            // The service calls this base URL and sends the password configured on the next line.
            _ambiente.Configurar("KardBankURL", strEndereco + "/kardbank/");
            _ambiente.Configurar("KardBankSenha", "segredo");

            // Activity 40 comes from this parameter, and only proposals in that activity are
            // handled, as proposal 107 in activity 41 shows.
            _ambiente.Executar("INSERT INTO PARAMETRO_ROTINA VALUES (1, 'ESTEIRA_PROPOSTA', 'NRATIV_AUTAUXBR', '40')");
            // Notes written in the reproval test carry code 7, the code of this user.
            _ambiente.Executar("INSERT INTO USUARIO (USCODUSU, USLOGIN) VALUES (7, 'teste')");
            // (número, back office, id externo, atividade)
            for (int i = 0; i < pPropostas.Length; i += 4)
            {
                _ambiente.Executar("INSERT INTO PROPOSTA (PRNRPROP, PRCODBKO, PRIDEXT, PRCODATIV) VALUES (@p0, @p1, @p2, @p3)",
                    pPropostas[i], pPropostas[i + 1], pPropostas[i + 2], pPropostas[i + 3]);
            }
            // The query runs on back office 1, and proposals of other back offices are ignored, as
            // proposal 108 shows.
            return _ambiente.IncluirServico(TiposBack.TipoServico.KDBRetornoConsultaAuxilioBrasil, pBackOffice: 1);
        }

        /// <summary>
        /// Returns the esteira services the query queued, with the action name in CHAVEEXTERNA,
        /// ordered by proposal.
        /// </summary>
        private DataTable AcoesEsteira()
        {
            return _ambiente.Consultar("SELECT NRPROP, CHAVEEXTERNA, CDBACKOFFICE, STATUS FROM SERVICO WHERE TPSERVICO = @p0 ORDER BY NRPROP",
                (int)TiposBack.TipoServico.Esteira);
        }

        [Fact]
        public void AutorizacaoLiberadaAgendaAcaoAutomaticaEReagendaConsulta()
        {
            // A single released authorization, for proposal 101 on back office 1 in activity 40.
            int intIdServico = PrepararConsulta("KB1;LIB;\n", "segredo", 101, 1, "KB1", 40);

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            DataRow drAcao = AcoesEsteira().Rows.Cast<DataRow>().Single();
            // One automatic action is queued for the proposal, on its own back office.
            Assert.Equal("101 AcaoAutomatica 1 1", drAcao["NRPROP"] + " " + drAcao["CHAVEEXTERNA"] + " " + drAcao["CDBACKOFFICE"] + " " + drAcao["STATUS"]);

            // After running, the query leaves a new pending ConsultaAutorizacaoAuxilioBrasil
            // service scheduled in the future. It is on the same back office and uses the
            // KDBSISTEMA login.
            DataRow drProxima = _ambiente.Consultar("SELECT DTAGENDAMENTO, CDBACKOFFICE, LOGINUSUARIO FROM SERVICO WHERE TPSERVICO = @p0 AND STATUS = @p1",
                (int)TiposBack.TipoServico.ConsultaAutorizacaoAuxilioBrasil, (int)TiposBack.StatusProcessamento.Pendente).Rows[0];
            Assert.True(Convert.ToDateTime(drProxima["DTAGENDAMENTO"]) > DateTime.Now);
            Assert.Equal(1L, drProxima["CDBACKOFFICE"]);
            Assert.Equal("KDBSISTEMA", drProxima["LOGINUSUARIO"]);
        }

        [Fact]
        public void EmAnaliseAguardaIdDesconhecidoNadaFazOutroStatusReprovaComObservacaoSeHaTexto()
        {
            // Proposals 102 and 103 get statuses that cause no action, and 104 and 105 are
            // reproved. Proposal 106 has an ID the server does not return, 107 is in another
            // activity and 108 is on another back office.
            int intIdServico = PrepararConsulta("KB2;PRC;\nKB3;AUT;\nKB4;REP;Benefício bloqueado\nKB5;ERR;\n", "segredo",
                102, 1, "KB2", 40, 103, 1, "KB3", 40, 104, 1, "KB4", 40, 105, 1, "KB5", 40, 106, 1, "KB9", 40,
                107, 1, "KB4", 41, 108, 2, "KB4", 40);

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            DataTable dtAcoes = AcoesEsteira();
            // Only the two reprovals produce actions. The other proposals produce nothing, and the
            // service still ends in Sucesso.
            Assert.Equal(new[] { "104 Reprovar", "105 Reprovar" }, dtAcoes.Rows.Cast<DataRow>().Select(r => r["NRPROP"] + " " + r["CHAVEEXTERNA"]));
            DataTable dtObservacoes = _ambiente.Consultar("SELECT PRNRPROP, POTEXTO, POCODUSU, POALERTA FROM PROPOSTA_OBSERVACAO");
            // Only the line for 104 carries text, so 105 is reproved without a note.
            Assert.Single(dtObservacoes.Rows);
            Assert.Equal(104L, dtObservacoes.Rows[0]["PRNRPROP"]);
            Assert.Equal("Benefício bloqueado", dtObservacoes.Rows[0]["POTEXTO"]);
            Assert.Equal(7L, dtObservacoes.Rows[0]["POCODUSU"]);
            // The note is stored with alert flag 0 and the user code inserted in PrepararConsulta.
            Assert.Equal(0L, dtObservacoes.Rows[0]["POALERTA"]);
        }

        [Fact]
        public void CredencialRecusadaPelaKardBankTerminaEmErroSemAcao()
        {
            // The server is started with a password other than the configured one, so it answers
            // 401.
            int intIdServico = PrepararConsulta("KB1;LIB;\n", "outra", 101, 1, "KB1", 40);

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Erro, _ambiente.StatusServico(intIdServico));
            // The HTTP status appears in the service message, and no esteira action is queued.
            Assert.Contains("401", (string)_ambiente.Servico(intIdServico)["MENSAGEM"]);
            Assert.Empty(AcoesEsteira().Rows);
        }

        #endregion

        #region Nao Perturbe

        /// <summary>
        /// Stores the output folder in the PMDIRNAOPERT column of back office 1 and returns it, so
        /// tests can read the extracted file.
        /// </summary>
        private string PrepararExtracao()
        {
            string strPasta = Path.Combine(_ambiente.Diretorio, "extracao");
            _ambiente.Executar("INSERT INTO PARAMETRO_BACKOFFICE (PMID, PMDIRBCP, PMDIRNAOPERT) VALUES (1, 'bcp', @p0)", strPasta);
            return strPasta;
        }

        [Fact]
        public void NaoPerturbeGravaLinhasDosArquivosCapturadosEORetornoDoNome()
        {
            string strPasta = PrepararExtracao();
            // Each file starts with a header line, and only the data lines appear in the
            // extraction.
            int intArquivo1 = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.NaoPerturbe, "np1.txt", "telefone\n11999990001\n11999990002\n");
            int intArquivo2 = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.NaoPerturbe, "np2.txt", "telefone\n21988880003\n");
            _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intArquivo1.ToString());
            _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intArquivo2.ToString());
            _ambiente.ExecutarAgendador();

            // With no parameters, the lines of both captured files are extracted, and the service
            // chooses the file name itself.
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.NaoPerturbeExtrairBase);
            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            DataRow drRetorno = _ambiente.Consultar("SELECT CHAVE, VALOR FROM SERVICO_RETORNO WHERE IDSERVICO = @p0", intIdServico).Rows.Cast<DataRow>().Single();
            Assert.Equal("ARQUIVO", drRetorno["CHAVE"]);
            // The returned name is relative to the configured folder. Lines keep their file order
            // and the headers are left out.
            Assert.Equal(new[] { "11999990001", "11999990002", "21988880003" }, File.ReadAllLines(Path.Combine(strPasta, (string)drRetorno["VALOR"])));
        }

        [Fact]
        public void NaoPerturbeLimitaPelaDataDeCapturaUsaNomeDaChave3EBaseVaziaNaoGeraArquivo()
        {
            string strPasta = PrepararExtracao();
            // (data de captura, status, conteúdo da linha)
            const int Sucesso = (int)TiposBack.StatusProcessamento.Sucesso, Erro = (int)TiposBack.StatusProcessamento.Erro;
            // These are boundary cases around March: the last second of February, the first
            // instant of March, the evening of the last day of March, an error-status file in
            // mid-March, and the first instant of April.
            object[] vArquivos = { "2025-02-28 23:59:59", Sucesso, "fevereiro", "2025-03-01 00:00:00", Sucesso, "marco1", "2025-03-31 18:00:00", Sucesso, "marco31",
                "2025-03-15 10:00:00", Erro, "com erro", "2025-04-01 00:00:00", Sucesso, "abril" };
            for (int i = 0; i < vArquivos.Length; i += 3)
            {
                // DTFIM is the capture date that the extraction filters on, and RETURNING gives
                // back the new file ID.
                int intIdArquivo = Convert.ToInt32(_ambiente.Consultar("INSERT INTO ARQUIVO (TPARQUIVO, NMARQUIVO, STATUS, DTFIM) VALUES (@p0, 'np.txt', @p1, @p2) RETURNING IDARQUIVO",
                    (int)TiposBack.TipoArquivo.NaoPerturbe, vArquivos[i + 1], vArquivos[i]).Rows[0][0]);
                _ambiente.Executar("INSERT INTO ARQUIVO_LINHA (IDARQUIVO, NRLINHA, CONTEUDO) VALUES (@p0, 2, @p1)", intIdArquivo, vArquivos[i + 2]);
            }
            // The parameters are the start date, the end date and the output file name. The end
            // date covers its whole day, which is why the 18:00 capture on the last day is
            // included.
            int intMarco = _ambiente.IncluirServico(TiposBack.TipoServico.NaoPerturbeExtrairBase, "01/03/2025", "31/03/2025", "np_marco.txt");
            int intVazio = _ambiente.IncluirServico(TiposBack.TipoServico.NaoPerturbeExtrairBase, "01/01/2020", "31/01/2020", "np_vazio.txt");

            _ambiente.ExecutarAgendador();

            Assert.Equal("np_marco.txt", _ambiente.Consultar("SELECT VALOR FROM SERVICO_RETORNO WHERE IDSERVICO = @p0", intMarco).Rows[0][0]);
            // The February, April and error-status files are excluded, so only successful captures
            // inside the range remain.
            Assert.Equal(new[] { "marco1", "marco31" }, File.ReadAllLines(Path.Combine(strPasta, "np_marco.txt")));
            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intVazio));
            // An empty range still succeeds, but it returns no name and writes no file.
            Assert.Empty(_ambiente.Consultar("SELECT 1 FROM SERVICO_RETORNO WHERE IDSERVICO = @p0", intVazio).Rows);
            Assert.False(File.Exists(Path.Combine(strPasta, "np_vazio.txt")));
        }

        #endregion

        #region Comissao

        /// <summary>
        /// Every commission is worth 10. Baixa and estorno default to null, which leaves the
        /// commission open.
        /// </summary>
        private void IncluirComissao(int pId, int pPromotora, string pOperacao, string pDataGeracao, string pBaixa = null, string pEstorno = null)
        {
            _ambiente.Executar("INSERT INTO COMISSAO (CCIDCOMIS, CCCODPROMOT, CCNROPER, CCDTGER, CCVLRCOMIS, CCDTBAIXA, CCDTESTORNO) VALUES (@p0, @p1, @p2, @p3, 10, @p4, @p5)",
                pId, pPromotora, pOperacao, pDataGeracao, pBaixa, pEstorno);
        }

        /// <summary>
        /// Returns baixa and estorno joined by "|". A null column turns into empty text, so an open
        /// commission gives "|".
        /// </summary>
        private string Fechamento(int pId)
        {
            DataRow drComissao = _ambiente.Consultar("SELECT CCDTBAIXA, CCDTESTORNO FROM COMISSAO WHERE CCIDCOMIS = @p0", pId).Rows[0];
            return drComissao["CCDTBAIXA"] + "|" + drComissao["CCDTESTORNO"];
        }

        [Fact]
        public void ComissaoFechamentoBaixaAbertasEEstornaAsDeOperacaoCancelada()
        {
            // OP2 has a cancellation date and OP1 has none.
            _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER, OPDTCANC) VALUES ('OP1', NULL), ('OP2', '2025-03-20 00:00:00')");
            IncluirComissao(1, 5, "OP1", "2025-03-10 00:00:00");
            IncluirComissao(2, 5, "OP2", "2025-03-10 00:00:00");
            // The parameters are the promotora code and the limit generation date.
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.ComissaoFechamento, "5", "31/03/2025");

            _ambiente.ExecutarAgendador();

            // The expected value is formatted to match the text the query returns, and the
            // settlement uses today's date with no time.
            string strHoje = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            // OP1 is active, so commission 1 is settled. OP2 is cancelled, so commission 2 is
            // reversed instead.
            Assert.Equal(strHoje + "|", Fechamento(1));
            Assert.Equal("|" + strHoje, Fechamento(2));
        }

        [Fact]
        public void ComissaoFechamentoSoAlteraAbertasDaPromotoraAteADataLimite()
        {
            _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER, OPDTCANC) VALUES ('OP1', NULL), ('OP2', '2025-03-20 00:00:00')");
            // Generated at 18:00 on the limit day, which is still inside the limit, so this
            // commission is settled.
            IncluirComissao(1, 5, "OP1", "2025-03-31 18:00:00");
            // Generated after the limit day, so this commission is left open.
            IncluirComissao(2, 5, "OP1", "2025-04-01 00:00:00");
            // Belongs to another promotora, so it is left open.
            IncluirComissao(3, 6, "OP1", "2025-03-10 00:00:00");
            // Already settled, so it keeps its settlement even though OP2 is cancelled.
            IncluirComissao(4, 5, "OP2", "2025-02-10 00:00:00", "2025-02-28 00:00:00");
            // Already reversed, so it keeps its reversal date.
            IncluirComissao(5, 5, "OP1", "2025-02-10 00:00:00", null, "2025-02-28 00:00:00");
            // Belongs to the cancelled operation but was generated after the limit, so it is not
            // reversed.
            IncluirComissao(6, 5, "OP2", "2025-04-02 00:00:00");
            _ambiente.IncluirServico(TiposBack.TipoServico.ComissaoFechamento, "5", "31/03/2025");

            _ambiente.ExecutarAgendador();

            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss") + "|", Fechamento(1));
            Assert.Equal("|", Fechamento(2));
            Assert.Equal("|", Fechamento(3));
            Assert.Equal("2025-02-28 00:00:00|", Fechamento(4));
            Assert.Equal("|2025-02-28 00:00:00", Fechamento(5));
            Assert.Equal("|", Fechamento(6));
        }

        #endregion
    }
}
