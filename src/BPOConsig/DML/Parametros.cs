namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Parâmetros gerais do back office de empréstimo.
    /// </summary>
    public class Parametros
    {
        #region Propriedades

        public string DiretorioBCP { get; set; }
        public string DiretorioArquivoNaoPerturbeExtracao { get; set; }

        #endregion
    }
}
