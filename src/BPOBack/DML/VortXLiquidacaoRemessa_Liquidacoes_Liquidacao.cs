/*
 * Settlement block that holds only the Cedente, under which the settled titles are listed.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Liquidação da remessa.
    /// </summary>
    public class VortXLiquidacaoRemessa_Liquidacoes_Liquidacao
    {
        #region Propriedades

        public VortXLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente Cedente { get; set; }

        #endregion
    }
}
