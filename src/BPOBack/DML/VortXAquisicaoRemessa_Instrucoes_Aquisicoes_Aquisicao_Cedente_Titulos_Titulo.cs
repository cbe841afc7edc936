/*
 * One ceded title. It joins the debtor (Sacado), the title's dates and amounts (DadosTitulos) and
 * ZipLastros, which is held as a single string.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Título cedido.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado Sacado { get; set; }
        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_DadosTitulos DadosTitulos { get; set; }
        public string ZipLastros { get; set; }

        #endregion
    }
}
