namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Arquivo registrado para captura e processamento.
    /// </summary>
    public class Arquivo
    {
        #region Propriedades

        public int IdArquivo { get; set; }
        public TiposBack.TipoArquivo TipoArquivo { get; set; }
        public string NomeArquivo { get; set; }
        public string UsuarioCaptura { get; set; }

        #endregion
    }
}
