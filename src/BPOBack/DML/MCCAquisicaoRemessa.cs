/*
 * Root of the acquisition remittance tree. It holds the header fields, the Instrucoes branch
 * leading to the assigned titles and the Pagamentos branch for the payment.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Remessa de aquisição MCC (XML).
    /// </summary>
    public class MCCAquisicaoRemessa
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Instrucoes Instrucoes { get; set; }
        public string Identificacao { get; set; }
        /// <summary>
        /// DataGeracao is a string, so its date format is set by whoever fills it.
        /// </summary>
        public string DataGeracao { get; set; }
        public string CNPJCustodiante { get; set; }
        public MCCAquisicaoRemessa_Fundo Fundo { get; set; }
        public MCCAquisicaoRemessa_Pagamentos Pagamentos { get; set; }

        #endregion
    }
}
