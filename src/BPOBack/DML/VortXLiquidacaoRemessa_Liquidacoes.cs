/*
 * Wraps a single Liquidacao rather than a list, so there is one settlement block per remittance.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Liquidações da remessa.
    /// </summary>
    public class VortXLiquidacaoRemessa_Liquidacoes
    {
        #region Propriedades

        public VortXLiquidacaoRemessa_Liquidacoes_Liquidacao Liquidacao { get; set; }

        #endregion
    }
}
