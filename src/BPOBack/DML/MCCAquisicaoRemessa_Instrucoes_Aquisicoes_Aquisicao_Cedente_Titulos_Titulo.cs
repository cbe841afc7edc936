/*
 * Pairs a title's debtor (Sacado) with its data (DadosTitulos). Both start null and must each be
 * set.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Título cedido.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado Sacado { get; set; }
        public MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_DadosTitulos DadosTitulos { get; set; }

        #endregion
    }
}
