/*
 * Drives the Dock FIDC JSON flow through the scheduler. A monitor service registers files found in
 * the FIDC folder, queues one JSON capture service per file and schedules its own next run. Later
 * passes import each element of the JSON array as a numbered line into the portador or monetário
 * table. Each line gets its own status and message, so a bad element ends in Erro while the
 * remaining elements are still imported. Whether the monitor scans and reschedules depends on the
 * configured client sigla and back office, which the two tests contrast.
 */
using System;
using System.Data;
using System.IO;
using TELVOVIO.BPOBack.DML;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Arquivos JSON do FIDC Dock: monitor da pasta, captura e importação, pela passagem do agendador.
    /// </summary>
    public class DockFIDCTests : IDisposable
    {
        /// <summary>
        /// This environment is recreated for each test and released in Dispose.
        /// </summary>
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();

        public void Dispose()
        {
            _ambiente.Dispose();
        }

        /// <summary>
        /// Both file kinds are dropped into the folder named for FIDC_Monetario, yet the monitor
        /// registers the portador file as FIDC_Portador. The type therefore comes from the file,
        /// not from the folder. CreateDirectory leaves an existing folder as it is.
        /// </summary>
        private string PastaFIDC()
        {
            string strPasta = Path.Combine(_ambiente.Diretorio, "arquivos", TiposBack.TipoArquivo.FIDC_Monetario.ConverterNomePastaArquivo());
            Directory.CreateDirectory(strPasta);
            return strPasta;
        }

        /// <summary>
        /// Returns the lines of the named file ordered by line number, so Rows[i] is JSON element i
        /// + 1.
        /// </summary>
        private DataTable Linhas(string pNomeArquivo)
        {
            return _ambiente.Consultar("SELECT L.NRLINHA, L.STATUS, L.MENSAGEM FROM ARQUIVO_LINHA L JOIN ARQUIVO A ON A.IDARQUIVO = L.IDARQUIVO " +
                "WHERE A.NMARQUIVO = @p0 ORDER BY L.NRLINHA", pNomeArquivo);
        }

        [Fact]
        public void MonitorCapturaEImportaPortadorEMonetarioComControleRepetidoEmErro()
        {
            // The DOCK_FIDC sigla enables the folder scan. The Produto value 2 is the back office
            // the next monitor run is queued for.
            _ambiente.Configurar("SiglaCliente", "DOCK_FIDC");
            _ambiente.Configurar("Produto", "2");
            _ambiente.Executar("INSERT INTO DOCK_FIDC_MONETARIO (id_arquivo, nr_linha, cpf, numero_controle) VALUES (1000, 1, '11122233344', 'NC-1')");
            string strPasta = PastaFIDC();
            File.WriteAllText(Path.Combine(strPasta, "portador_20260310.json"),
                "[{\"cpf\":\"11122233344\",\"nome\":\"Ana\",\"uf\":\"SP\",\"limite_global\":\"1500.00\"},{\"cpf\":\"55566677788\",\"nome\":\"Bruno\",\"numero_cartao\":\"5555********1234\"}]");
            File.WriteAllText(Path.Combine(strPasta, "monetario_20260310.json"),
                "[{\"cpf\":\"11122233344\",\"numero_controle\":\"NC-1\",\"valor\":\"100.00\"},{\"cpf\":\"55566677788\",\"numero_controle\":\"NC-2\",\"valor\":\"250.50\",\"numero_parcelas\":\"3\"}]");
            // The monitor runs on back office 2, matching the Produto setting.
            int intMonitor = _ambiente.IncluirServico(TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO, pBackOffice: 2);

            // After this first pass the captures are still pending. So far the monitor has only
            // registered the files and queued one capture for each, without importing anything.
            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intMonitor));
            DataTable dtArquivos = _ambiente.Consultar("SELECT NMARQUIVO, TPARQUIVO FROM ARQUIVO ORDER BY IDARQUIVO");
            Assert.Equal("portador_20260310.json", dtArquivos.Rows[0]["NMARQUIVO"]);
            Assert.Equal((long)TiposBack.TipoArquivo.FIDC_Portador, dtArquivos.Rows[0]["TPARQUIVO"]);
            Assert.Equal((long)TiposBack.TipoArquivo.FIDC_Monetario, dtArquivos.Rows[1]["TPARQUIVO"]);
            // Two captures, one per file, are still pending after the first pass.
            Assert.Equal(2, _ambiente.Consultar("SELECT 1 FROM SERVICO WHERE TPSERVICO = @p0 AND STATUS = @p1",
                (int)TiposBack.TipoServico.CAPTURAR_ARQUIVO_JSON, (int)TiposBack.StatusProcessamento.Pendente).Rows.Count);

            // Próxima varredura: nas próximas 07:00 depois de agora + 1 minuto, no back office do Produto.
            DataRow drProximo = _ambiente.Consultar("SELECT DTAGENDAMENTO, CDBACKOFFICE FROM SERVICO WHERE TPSERVICO = @p0 AND IDSERVICO <> @p1",
                (int)TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO, intMonitor).Rows[0];
            // The next run is at 07:00, somewhere between now plus one minute and one day later.
            // Its time of day is fixed, but its date depends on when the test runs.
            DateTime dtProximo = Convert.ToDateTime(drProximo["DTAGENDAMENTO"]);
            Assert.Equal(TimeSpan.FromHours(7), dtProximo.TimeOfDay);
            Assert.InRange(dtProximo, DateTime.Now.AddMinutes(1), DateTime.Now.AddDays(1).AddMinutes(1));
            Assert.Equal(2L, drProximo["CDBACKOFFICE"]);

            // Two more passes run the pending captures and anything they queue, leaving only the
            // future monitor run.
            _ambiente.ExecutarAgendador();
            _ambiente.ExecutarAgendador();

            // The rescheduled monitor is excluded by type, and every other service already due
            // must have succeeded.
            Assert.Empty(_ambiente.Consultar("SELECT 1 FROM SERVICO WHERE STATUS <> @p0 AND DTAGENDAMENTO <= @p1 AND TPSERVICO <> @p2",
                (int)TiposBack.StatusProcessamento.Sucesso, DateTime.Now, (int)TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO).Rows);
            // The file keeps status Sucesso and the standard message even though one monetário
            // line fails, so line errors do not fail the file.
            Assert.Empty(_ambiente.Consultar("SELECT 1 FROM ARQUIVO WHERE STATUS <> @p0 OR MENSAGEM <> 'Processado com sucesso!'",
                (int)TiposBack.StatusProcessamento.Sucesso).Rows);
            // Processed files are moved into a Processados subfolder of the FIDC folder.
            Assert.True(File.Exists(Path.Combine(strPasta, "Processados", "portador_20260310.json")));
            Assert.True(File.Exists(Path.Combine(strPasta, "Processados", "monetario_20260310.json")));

            DataTable dtPortador = Linhas("portador_20260310.json");
            Assert.All(dtPortador.AsEnumerable(), l => Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, l["STATUS"]));
            DataTable dtTabela = _ambiente.Consultar("SELECT P.nr_linha, P.cpf, P.nome, P.limite_global, P.numero_cartao, P.data_importacao FROM DOCK_FIDC_PORTADOR P " +
                "JOIN ARQUIVO A ON A.IDARQUIVO = P.id_arquivo WHERE A.NMARQUIVO = 'portador_20260310.json' ORDER BY P.nr_linha");
            Assert.Equal(2, dtTabela.Rows.Count);
            // Values are stored as the JSON text, so 1500.00 keeps both of its decimals.
            Assert.Equal("1500.00", dtTabela.Rows[0]["limite_global"]);
            Assert.Equal("Bruno", dtTabela.Rows[1]["nome"]);
            Assert.Equal("5555********1234", dtTabela.Rows[1]["numero_cartao"]);
            // data_importacao is the day of the import, compared as a date without a time.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(dtTabela.Rows[1]["data_importacao"]));

            DataTable dtMonetario = Linhas("monetario_20260310.json");
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, dtMonetario.Rows[0]["STATUS"]);
            Assert.StartsWith("Violação de chave primária!", (string)dtMonetario.Rows[0]["MENSAGEM"]);
            Assert.Contains("(NC-1)", (string)dtMonetario.Rows[0]["MENSAGEM"]);
            Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, dtMonetario.Rows[1]["STATUS"]);
            Assert.Equal("Monetário importado com sucesso!", dtMonetario.Rows[1]["MENSAGEM"]);
            DataRow drMovimento = _ambiente.Consultar("SELECT M.nr_linha, M.cpf, M.valor, M.numero_parcelas FROM DOCK_FIDC_MONETARIO M " +
                "JOIN ARQUIVO A ON A.IDARQUIVO = M.id_arquivo WHERE M.numero_controle = 'NC-2'").Rows[0];
            Assert.Equal(2L, drMovimento["nr_linha"]);
            Assert.Equal("250.50", drMovimento["valor"]);
            Assert.Equal("3", drMovimento["numero_parcelas"]);
            // The pre-existing NC-1 row still points to file 1000, so the failed line did not
            // overwrite it.
            Assert.Equal(1000L, _ambiente.Consultar("SELECT id_arquivo FROM DOCK_FIDC_MONETARIO WHERE numero_controle = 'NC-1'").Rows[0][0]);
        }

        [Fact]
        public void ControleRepetidoNoArquivoELinhaSemCpfFicamEmErroEAsOutrasSeguem()
        {
            // Elements 1 and 2 share control A, element 3 has no cpf and element 4 is valid. The
            // file is registered directly, so no folder scan is involved.
            int intIdArquivo = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.FIDC_Monetario, "monetario_1.json",
                "[{\"cpf\":\"1\",\"numero_controle\":\"A\"},{\"cpf\":\"2\",\"numero_controle\":\"A\"},{\"numero_controle\":\"B\"},{\"cpf\":\"4\",\"numero_controle\":\"C\"}]");
            // Fora do back office 2 o monitor não varre a pasta; sem a sigla DOCK_FIDC não agenda a próxima.
            int intMonitor = _ambiente.IncluirServico(TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO, pBackOffice: 1);
            // The capture service takes the file ID as its parameter, the same way for both file
            // kinds.
            _ambiente.IncluirServico(TiposBack.TipoServico.CAPTURAR_ARQUIVO_JSON, intIdArquivo.ToString());
            int intIdPortador = _ambiente.RegistrarArquivo(TiposBack.TipoArquivo.FIDC_Portador, "portador_1.json", "[{\"nome\":\"Sem cpf\"},{\"cpf\":\"3\"}]");
            _ambiente.IncluirServico(TiposBack.TipoServico.CAPTURAR_ARQUIVO_JSON, intIdPortador.ToString());

            // Two passes, as in the previous test, let the captures and anything they queue finish
            // before the checks.
            _ambiente.ExecutarAgendador();
            _ambiente.ExecutarAgendador();

            DataTable dtLinhas = Linhas("monetario_1.json");
            Assert.Equal(4, dtLinhas.Rows.Count);
            Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, dtLinhas.Rows[0]["STATUS"]);
            // A control repeated inside the same file fails the later line, while the first
            // occurrence is kept.
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, dtLinhas.Rows[1]["STATUS"]);
            Assert.Contains("número controle (A) já foi capturado", (string)dtLinhas.Rows[1]["MENSAGEM"]);
            // An element without a cpf cannot be converted and gets the layout message instead of
            // a key error.
            Assert.Equal("Layout inválido! Não foi possível converter o JSON!", dtLinhas.Rows[2]["MENSAGEM"]);
            Assert.Equal((long)TiposBack.StatusProcessamento.Sucesso, dtLinhas.Rows[3]["STATUS"]);
            DataTable dtTabela = _ambiente.Consultar("SELECT nr_linha FROM DOCK_FIDC_MONETARIO ORDER BY nr_linha");
            Assert.Equal(2, dtTabela.Rows.Count);
            Assert.Equal(4L, dtTabela.Rows[1]["nr_linha"]);
            // No portador, a linha sem cpf também não para as seguintes.
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, Linhas("portador_1.json").Rows[0]["STATUS"]);
            Assert.Equal(2L, _ambiente.Consultar("SELECT nr_linha FROM DOCK_FIDC_PORTADOR WHERE cpf = '3'").Rows[0][0]);

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intMonitor));
            // Only the two files registered directly exist, because the back office 1 monitor
            // registered nothing.
            Assert.Equal(2, _ambiente.Consultar("SELECT 1 FROM ARQUIVO").Rows.Count);
            // No further monitor run was queued, because the sigla is not configured in this test.
            Assert.Single(_ambiente.Consultar("SELECT 1 FROM SERVICO WHERE TPSERVICO = @p0", (int)TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO).Rows);
        }
    }
}
