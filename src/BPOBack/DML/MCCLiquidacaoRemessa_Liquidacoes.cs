/*
 * Wraps a single Liquidacao, so the remittance holds at most one.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Liquidações da remessa.
    /// </summary>
    public class MCCLiquidacaoRemessa_Liquidacoes
    {
        #region Propriedades

        public MCCLiquidacaoRemessa_Liquidacoes_Liquidacao Liquidacao { get; set; }

        #endregion
    }
}
