/*
 * Debtor of a ceded title: person type, CPF/CNPJ, name and an address object that is null until
 * assigned.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Sacado do título.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado
    {
        #region Propriedades

        /// <summary>
        /// Person type is a free string, not an enum.
        /// </summary>
        public string TipoPessoaMF { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }
        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado_Endereco Endereco { get; set; }

        #endregion
    }
}
