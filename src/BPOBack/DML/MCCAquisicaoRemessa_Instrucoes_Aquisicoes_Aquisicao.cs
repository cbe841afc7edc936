/*
 * Acquisition level whose only content is its Cedente; the titles hang below it.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Aquisição da remessa.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente Cedente { get; set; }

        #endregion
    }
}
