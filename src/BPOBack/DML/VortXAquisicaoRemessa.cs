/*
 * Root of the VortX acquisition remittance. It holds header data (identification, generation date,
 * custodian CNPJ), the fund, the instructions tree of acquisitions and the payment to the
 * assignor.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Remessa de aquisição VortX (XML).
    /// </summary>
    public class VortXAquisicaoRemessa
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes Instrucoes { get; set; }
        public string Identificacao { get; set; }
        public string DataGeracao { get; set; }
        public string CNPJCustodiante { get; set; }
        public VortXAquisicaoRemessa_Fundo Fundo { get; set; }
        public VortXAquisicaoRemessa_Pagamentos Pagamentos { get; set; }

        #endregion
    }
}
