namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Produto do cartão.
    /// </summary>
    public class Produto
    {
        #region Propriedades

        public int CodigoModalidade { get; set; }

        #endregion
    }
}
