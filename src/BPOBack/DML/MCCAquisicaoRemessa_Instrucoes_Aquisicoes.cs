/*
 * Wraps a single Aquisicao property, so the tree holds at most one acquisition.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Aquisições da remessa.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes_Aquisicoes
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao Aquisicao { get; set; }

        #endregion
    }
}
