/*
 * Fund name and CNPJ for the settlement remittance header, under Fundo.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Fundo cessionário.
    /// </summary>
    public class MCCLiquidacaoRemessa_Fundo
    {
        #region Propriedades

        public string Nome { get; set; }
        public string CNPJ { get; set; }

        #endregion
    }
}
