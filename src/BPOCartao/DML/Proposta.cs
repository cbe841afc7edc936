namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Proposta de cartão.
    /// </summary>
    public class Proposta
    {
        #region Propriedades

        public int NumeroProposta { get; set; }

        #endregion
    }
}
