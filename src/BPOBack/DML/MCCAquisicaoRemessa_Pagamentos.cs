/*
 * Wraps a single PagamentoCessao, so the remittance holds at most one payment.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Pagamentos da remessa.
    /// </summary>
    public class MCCAquisicaoRemessa_Pagamentos
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Pagamentos_PagamentoCessao PagamentoCessao { get; set; }

        #endregion
    }
}
