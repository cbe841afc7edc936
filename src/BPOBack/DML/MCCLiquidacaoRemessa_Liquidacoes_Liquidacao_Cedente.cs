/*
 * Assignor in the settlement tree, with person type, document, name and Titulos. It has no
 * Coobrigacao field.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Cedente dos títulos liquidados.
    /// </summary>
    public class MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente
    {
        #region Propriedades

        public MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente_Titulos Titulos { get; set; }
        public string TipoPessoaMF { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }

        #endregion
    }
}
