namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Produto da operação.
    /// </summary>
    public class Produto
    {
        #region Propriedades

        public ProdutoCondicoes Condicoes { get; set; }

        #endregion
    }
}
