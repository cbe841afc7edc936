/*
 * Assignor of an acquisition. It holds a person type, CPF/CNPJ, name and a co-obligation value
 * kept as a string, plus the Titulos wrapper for the titles it cedes.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Cedente da aquisição.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos Titulos { get; set; }
        public string TipoPessoaMF { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }
        public string Coobrigacao { get; set; }

        #endregion
    }
}
