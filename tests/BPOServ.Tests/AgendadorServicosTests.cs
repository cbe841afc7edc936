/*
 * Tests one pass of the scheduler over pending SERVICO rows, run end to end through AmbienteTeste.
 * Each test queues services and files, calls ExecutarAgendador, then reads SERVICO, ARQUIVO and
 * ARQUIVO_LINHA back to check statuses, messages, moved files and follow-up services. A line-file
 * capture is expected to store the data lines with their physical line numbers, move the file to
 * Processados and queue a pending ProcessarArquivos service with the same first two keys. Failures
 * are expected on the file row with an "ERRO: " prefix, or on the service row with the exception
 * text.
 */
using System;
using System.Data;
using System.IO;
using TELVOVIO.BPOBack.DML;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Regras do agendador e a captura de arquivos, pela passagem do agendador.
    /// </summary>
    public class AgendadorServicosTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own database file and
        /// folder tree, which Dispose removes.
        /// </summary>
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();

        public void Dispose()
        {
            _ambiente.Dispose();
        }

        [Fact]
        public void CapturaGravaLinhasMoveArquivoEAgendaProcessamento()
        {
            // Header, two data lines and a blank line in between: the expected NRLINHA values 2
            // and 4 show that the header and the blank line are not stored, but they still count
            // in the numbering.
            int intIdArquivo = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.BaixaParcela, "baixa.txt",
                "contrato;parcela;historico;valor\n123;1;10;100,00\n\n123;2;10;50,00\n");
            // Keys are the file id, a date text and a number. The date text is expected to be
            // carried into the queued ProcessarArquivos service.
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intIdArquivo.ToString(), "13/12/2026", "7");

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));
            DataTable dtLinhas = _ambiente.Consultar("SELECT NRLINHA, CONTEUDO FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 ORDER BY NRLINHA", intIdArquivo);
            Assert.Equal(2, dtLinhas.Rows.Count);
            Assert.Equal(2L, dtLinhas.Rows[0]["NRLINHA"]);
            Assert.Equal("123;2;10;50,00", dtLinhas.Rows[1]["CONTEUDO"]);
            Assert.Equal(4L, dtLinhas.Rows[1]["NRLINHA"]);

            DataRow drArquivo = _ambiente.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO WHERE IDARQUIVO = @p0", intIdArquivo).Rows[0];
            // Integer columns come back from the data layer as long, so the enum is cast to long
            // before comparing.
            Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, drArquivo["STATUS"]);
            Assert.Equal("Capturado com sucesso!", drArquivo["MENSAGEM"]);
            // A successful capture moves the file into the Processados subfolder of its type's
            // folder.
            Assert.True(File.Exists(Path.Combine(_ambiente.Diretorio, "arquivos", TiposBack.TipoArquivo.BaixaParcela.ConverterNomePastaArquivo(), "Processados", "baixa.txt")));

            DataTable dtProcessamento = _ambiente.Consultar("SELECT CHAVEEXTERNA, CHAVEEXTERNA2, CHAVEEXTERNA3, STATUS FROM SERVICO WHERE TPSERVICO = @p0",
                (int)TiposBack.TipoServico.ProcessarArquivos);
            // Exactly one follow-up service is queued, pending, keyed by the same file id and date
            // text.
            Assert.Single(dtProcessamento.Rows);
            Assert.Equal(intIdArquivo.ToString(), dtProcessamento.Rows[0]["CHAVEEXTERNA"]);
            Assert.Equal("13/12/2026", dtProcessamento.Rows[0]["CHAVEEXTERNA2"]);
            Assert.Equal((long)TiposBack.StatusProcessamento.Pendente, dtProcessamento.Rows[0]["STATUS"]);
        }

        [Fact]
        public void CapturaDeArquivoAusenteOuJsonInvalidoDeixaArquivoEmErro()
        {
            // Inserted directly with no file written to disk, so capture cannot find the file.
            int intAusente = Convert.ToInt32(_ambiente.Consultar(
                "INSERT INTO ARQUIVO (TPARQUIVO, NMARQUIVO, USUARIOCAPTURA) VALUES (@p0, 'nao_existe.txt', 'teste') RETURNING IDARQUIVO",
                (int)TiposBack.TipoArquivo.BaixaParcela).Rows[0][0]);
            // Written to disk but not valid JSON; it goes through the JSON capture service type
            // instead.
            int intJson = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.FIDC_Monetario, "monetario.json", "{ nao e json");
            _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intAusente.ToString());
            _ambiente.IncluirServico(TiposBack.TipoServico.CAPTURAR_ARQUIVO_JSON, intJson.ToString());

            _ambiente.ExecutarAgendador();

            foreach (int intIdArquivo in new[] { intAusente, intJson })
            {
                DataRow drArquivo = _ambiente.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO WHERE IDARQUIVO = @p0", intIdArquivo).Rows[0];
                Assert.Equal((long)TiposBack.StatusProcessamento.Erro, drArquivo["STATUS"]);
                Assert.StartsWith("ERRO: ", (string)drArquivo["MENSAGEM"]);
            }
            // Only the unreadable JSON file exists on disk, and it is expected in the Erro
            // subfolder. The missing file has nothing to move.
            Assert.True(File.Exists(Path.Combine(_ambiente.Diretorio, "arquivos", TiposBack.TipoArquivo.FIDC_Monetario.ConverterNomePastaArquivo(), "Erro", "monetario.json")));
        }

        [Fact]
        public void ErroDoHandlerFicaNoServicoETipoDesconhecidoTerminaEmErro()
        {
            // The key "abc" is not a number, so reading it as a file id fails. The test expects
            // the exception text, which mentions format, on the service row, since no file row
            // exists.
            int intSemArquivo = _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, "abc");
            // A type with no handler. The same pass is expected to mark it Erro with 9999 in the
            // message, alongside the other failing service.
            int intDesconhecido = _ambiente.IncluirServico((TiposBack.TipoServico)9999, "1");

            _ambiente.ExecutarAgendador();

            DataRow drServico = _ambiente.Servico(intSemArquivo);
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, drServico["STATUS"]);
            Assert.Contains("format", (string)drServico["MENSAGEM"], StringComparison.OrdinalIgnoreCase);
            Assert.Equal(TiposBack.StatusProcessamento.Erro, _ambiente.StatusServico(intDesconhecido));
            Assert.Contains("9999", (string)_ambiente.Servico(intDesconhecido)["MENSAGEM"]);
        }

        [Fact]
        public void ServicoJaExecutadoVoltaAPendenteSoRodaSePermiteReprocessamento()
        {
            int intIdArquivo = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.BaixaParcela, "baixa.txt", "cabecalho\n123;1;10;100,00\n");
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, intIdArquivo.ToString());
            _ambiente.ExecutarAgendador();
            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intIdServico));

            // After a successful run, the row is forced back to Pendente by hand to simulate a
            // second request.
            _ambiente.Executar("UPDATE SERVICO SET STATUS = @p0 WHERE IDSERVICO = @p1", (int)TiposBack.StatusProcessamento.Pendente, intIdServico);
            _ambiente.ExecutarAgendador();

            // The second pass is expected to refuse this type with a message about reprocessing.
            // The single captured line stays as it was and is not duplicated.
            Assert.Equal(TiposBack.StatusProcessamento.Erro, _ambiente.StatusServico(intIdServico));
            Assert.Contains("reprocessamento", (string)_ambiente.Servico(intIdServico)["MENSAGEM"]);
            Assert.Single(_ambiente.Consultar("SELECT 1 FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0", intIdArquivo).Rows);
        }

        [Fact]
        public void ServicoAgendadoParaDepoisNaoRoda()
        {
            // The key "1" needs no real file because the service is never meant to run.
            int intIdServico = _ambiente.IncluirServico(TiposBack.TipoServico.CapturarArquivos, "1");
            // IncluirServico schedules a minute in the past. Moving DTAGENDAMENTO an hour ahead
            // makes the pass skip the service, so it stays Pendente.
            _ambiente.Executar("UPDATE SERVICO SET DTAGENDAMENTO = @p0 WHERE IDSERVICO = @p1", DateTime.Now.AddHours(1), intIdServico);

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Pendente, _ambiente.StatusServico(intIdServico));
        }
    }
}
