/*
 * Gives each test an isolated environment: a temporary folder, the pt-BR culture, and the
 * program's exe config rewritten so that the database file and the processing and GED folders sit
 * inside that folder. Tests seed rows through AcessoDados, queue services and register files as an
 * operator would, run one scheduler pass, and read the results back. The config file and the
 * culture are shared by the whole process, so test parallelization is turned off for the assembly.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Banco e pastas novos a cada teste, sob a cultura pt-BR do programa; os serviços rodam pela
    /// passagem do agendador, como no programa.
    /// </summary>
    public class AmbienteTeste : IDisposable
    {
        /// <summary>
        /// Root of this test's files (bpo.db, arquivos and ged). Dispose deletes it.
        /// </summary>
        public string Diretorio { get; private set; }

        public AmbienteTeste()
        {
            // Sets both the default for new threads and the current thread, so values such as the
            // comma decimals in the test files are read under pt-BR.
            CultureInfo objCultura = new CultureInfo("pt-BR");
            CultureInfo.DefaultThreadCurrentCulture = objCultura;
            Thread.CurrentThread.CurrentCulture = objCultura;

            // A GUID name keeps each test's folder apart from other tests and from earlier runs.
            Diretorio = Path.Combine(Path.GetTempPath(), "bposerv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Diretorio);

            // Parte sempre da configuração entregue, sem o que outro teste mudou.
            Configuration objConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "App.config.original"), objConfig.FilePath, true);
            // Reopened after the copy so that the copied file, not the object read before it, is
            // the one edited.
            objConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Pooling=False stops connections from being kept open between calls on this test's
            // database file.
            objConfig.ConnectionStrings.ConnectionStrings["BPO"].ConnectionString = "Data Source=" + Path.Combine(Diretorio, "bpo.db") + ";Pooling=False";
            objConfig.AppSettings.Settings["DiretorioProcessamentoArquivos"].Value = Path.Combine(Diretorio, "arquivos");
            objConfig.AppSettings.Settings["DiretorioGED"].Value = Path.Combine(Diretorio, "ged");
            objConfig.Save(ConfigurationSaveMode.Modified);
            // RefreshSection drops the cached sections so that the next ConfigurationManager read
            // sees the saved file.
            ConfigurationManager.RefreshSection("connectionStrings");
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>Muda uma configuração (appSettings) para este teste.</summary>
        public void Configurar(string pChave, string pValor)
        {
            Configuration objConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Remove then Add sets the key whether or not it already existed.
            objConfig.AppSettings.Settings.Remove(pChave);
            objConfig.AppSettings.Settings.Add(pChave, pValor);
            objConfig.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        public DataTable Consultar(string pSql, params object[] pParametros)
        {
            return AcessoDados.ConsultarDataSet(pSql, pParametros).Tables[0];
        }

        public void Executar(string pSql, params object[] pParametros)
        {
            AcessoDados.ExecutarComando(pSql, pParametros);
        }

        /// <summary>Enfileira um serviço pendente, como o operador faz, e devolve o id.</summary>
        public int IncluirServico(TiposBack.TipoServico pTipo, string pChave = null, string pChave2 = null, string pChave3 = null, string pChave4 = null, int pBackOffice = 0)
        {
            // DTAGENDAMENTO is one minute in the past so the next pass finds the service due.
            // RETURNING hands the new id back as the scalar.
            return Convert.ToInt32(AcessoDados.ConsultarEscalar(
                "INSERT INTO SERVICO (TPSERVICO, DTAGENDAMENTO, CHAVEEXTERNA, CHAVEEXTERNA2, CHAVEEXTERNA3, CHAVEEXTERNA4, CDBACKOFFICE, LOGINUSUARIO, STATUS) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 'teste', @p7) RETURNING IDSERVICO",
                (int)pTipo, DateTime.Now.AddMinutes(-1), pChave, pChave2, pChave3, pChave4, pBackOffice, (int)TiposBack.StatusProcessamento.Pendente));
        }

        /// <summary>Uma passagem do agendador.</summary>
        public void ExecutarAgendador()
        {
            // One pass runs the services that are due when it starts. Services queued during the
            // pass, such as processing after a capture, need another call.
            new AgendadorServicos().ExecutarServicosPendentes();
        }

        /// <summary>Linha do serviço (STATUS, MENSAGEM...).</summary>
        public DataRow Servico(int pIdServico)
        {
            return Consultar("SELECT * FROM SERVICO WHERE IDSERVICO = @p0", pIdServico).Rows[0];
        }

        public TiposBack.StatusProcessamento StatusServico(int pIdServico)
        {
            // STATUS comes back as a long, so it goes through Convert.ToInt32 before the enum
            // cast.
            return (TiposBack.StatusProcessamento)Convert.ToInt32(Servico(pIdServico)["STATUS"]);
        }

        /// <summary>
        /// Grava o arquivo na pasta do seu tipo e o registra, como o operador faz; devolve o id.
        /// </summary>
        public int RegistrarArquivo(TiposBack.TipoArquivo pTipo, string pNomeArquivo, string pConteudo)
        {
            // The file goes in the subfolder that ConverterNomePastaArquivo gives for its type,
            // where capture looks for it.
            string strPasta = Path.Combine(Diretorio, "arquivos", pTipo.ConverterNomePastaArquivo());
            Directory.CreateDirectory(strPasta);
            File.WriteAllText(Path.Combine(strPasta, pNomeArquivo), pConteudo);

            return Convert.ToInt32(AcessoDados.ConsultarEscalar(
                "INSERT INTO ARQUIVO (TPARQUIVO, NMARQUIVO, USUARIOCAPTURA) VALUES (@p0, @p1, 'teste') RETURNING IDARQUIVO",
                (int)pTipo, pNomeArquivo));
        }

        public void Dispose()
        {
            try
            {
                // An IOException during deletion is ignored, so a file still held open does not
                // fail the test.
                Directory.Delete(Diretorio, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
