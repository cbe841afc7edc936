namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Dados do header de lote do CNAB Santander.
    /// </summary>
    public class ParametrosCNABSantanderHeaderLote
    {
        #region Propriedades

        public string TipoServico { get; set; }

        #endregion
    }
}
