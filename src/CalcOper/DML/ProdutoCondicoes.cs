namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Condições do produto usadas no cálculo.
    /// </summary>
    public class ProdutoCondicoes
    {
        #region Propriedades

        public TiposMoraProduto MoraTipo { get; set; }

        #endregion
    }
}
