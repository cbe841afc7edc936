/*
 * Names the assignee fund of an acquisition remittance by its name and CNPJ, both plain strings.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Fundo cessionário.
    /// </summary>
    public class VortXAquisicaoRemessa_Fundo
    {
        #region Propriedades

        public string Nome { get; set; }
        public string CNPJ { get; set; }

        #endregion
    }
}
