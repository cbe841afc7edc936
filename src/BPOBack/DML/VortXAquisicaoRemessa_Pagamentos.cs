/*
 * Holds the single cession payment (PagamentoCessao) of an acquisition remittance, not a list of
 * payments.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Pagamentos da remessa.
    /// </summary>
    public class VortXAquisicaoRemessa_Pagamentos
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Pagamentos_PagamentoCessao PagamentoCessao { get; set; }

        #endregion
    }
}
