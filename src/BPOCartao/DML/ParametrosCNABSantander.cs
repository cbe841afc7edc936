/*
 * Gathers the settings of the RMCNAB_SANTANDER routine as typed values: a sequence number, the
 * remittance directory and file name, the web service URL with its user and password, and the file
 * and batch header data in nested objects.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Parâmetros da rotina RMCNAB_SANTANDER já convertidos.
    /// </summary>
    public class ParametrosCNABSantander
    {
        #region Propriedades

        public int NumeroSequencial { get; set; }
        public string DiretorioRemessa { get; set; }
        public string NomeArquivo { get; set; }
        public string URLWsEsteira { get; set; }
        public string UsuarioWsEsteira { get; set; }
        public string SenhaWsEsteira { get; set; }
        public ParametrosCNABSantanderHeader Header { get; set; }
        public ParametrosCNABSantanderHeaderLote HeaderLote { get; set; }

        #endregion
    }
}
