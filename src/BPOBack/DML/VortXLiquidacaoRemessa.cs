/*
 * Root of the VortX settlement remittance. It holds header fields, the fund, the originator CNPJ
 * and Liquidacoes, which leads down to the assignor and its settled titles.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Remessa de liquidação VortX (XML).
    /// </summary>
    public class VortXLiquidacaoRemessa
    {
        #region Propriedades

        public VortXLiquidacaoRemessa_Liquidacoes Liquidacoes { get; set; }
        public string Identificacao { get; set; }
        public string DataGeracao { get; set; }
        public string CNPJCustodiante { get; set; }
        public VortXLiquidacaoRemessa_Fundo Fundo { get; set; }
        public string CNPJOriginador { get; set; }

        #endregion
    }
}
