namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Banco (cedente das cessões e pagador das remessas CNAB).
    /// </summary>
    public class Banco
    {
        #region Propriedades

        public string NomeBanco { get; set; }
        public string CNPJ { get; set; }

        #endregion
    }
}
