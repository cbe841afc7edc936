/*
 * Wraps a single Aquisicao rather than a list, so this level holds exactly one acquisition.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Aquisições da remessa.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao Aquisicao { get; set; }

        #endregion
    }
}
