namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Cessão de parcelas a um fundo.
    /// </summary>
    public class Cessao
    {
        #region Propriedades

        public TiposBack.TipoSistemaExternoCessao SistemaExternoCessao { get; set; }
        public int CodigoFIDC { get; set; }
        public TiposBack.TipoCessao TipoDeCessao { get; set; }

        #endregion
    }
}
