/*
 * Level of the acquisition tree that holds only the Cedente, under which the titles hang.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Aquisição da remessa.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente Cedente { get; set; }

        #endregion
    }
}
