/*
 * Root of the settlement remittance tree. It holds the header, the fund, the originator CNPJ and,
 * under Liquidacoes, the chain down to the settled titles.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Remessa de liquidação MCC (XML).
    /// </summary>
    public class MCCLiquidacaoRemessa
    {
        #region Propriedades

        public MCCLiquidacaoRemessa_Liquidacoes Liquidacoes { get; set; }
        public string Identificacao { get; set; }
        /// <summary>
        /// DataGeracao is a string, so its format is set by the code that builds the remittance.
        /// </summary>
        public string DataGeracao { get; set; }
        public string CNPJCustodiante { get; set; }
        public MCCLiquidacaoRemessa_Fundo Fundo { get; set; }
        public string CNPJOriginador { get; set; }

        #endregion
    }
}
