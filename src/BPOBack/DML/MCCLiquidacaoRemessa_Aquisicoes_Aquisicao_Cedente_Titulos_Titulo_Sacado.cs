/*
 * Debtor of a settled title with only person type, document and name; it has no address.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Sacado do título liquidado.
    /// </summary>
    public class MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado
    {
        #region Propriedades

        public string TipoPessoaMF { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }

        #endregion
    }
}
