namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Parâmetros do back office para as APIs de cessão (VortX e MCC).
    /// </summary>
    public class Parametros
    {
        #region Propriedades

        public string URLApiVortX { get; set; }
        public string TokenVortX { get; set; }
        public string URLApiCessaoMCC { get; set; }
        public string TokenCessaoMCC { get; set; }

        #endregion
    }
}
