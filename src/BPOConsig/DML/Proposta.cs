/*
 * Holds one proposal's number and external ID, as BoProposta fills them from PROPOSTA.
 */
namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Proposta de empréstimo.
    /// </summary>
    public class Proposta
    {
        #region Propriedades

        public int NumeroProposta { get; set; }
        public string IDExterno { get; set; }

        #endregion
    }
}
