/*
 * Settlement entry whose only content is the Cedente that owns the titles.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Liquidação da remessa.
    /// </summary>
    public class MCCLiquidacaoRemessa_Liquidacoes_Liquidacao
    {
        #region Propriedades

        public MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente Cedente { get; set; }

        #endregion
    }
}
