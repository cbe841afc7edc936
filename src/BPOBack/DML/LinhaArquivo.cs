namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Linha capturada de um arquivo.
    /// </summary>
    public class LinhaArquivo
    {
        #region Propriedades

        public int NrLinha { get; set; }
        public string Conteudo { get; set; }

        #endregion
    }
}
