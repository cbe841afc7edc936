/*
 * Data of one assigned title: identifiers, three dates held as preformatted strings, and three
 * double amounts.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Dados do título cedido.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_DadosTitulos
    {
        #region Propriedades

        public string TipoAtivo { get; set; }
        public string NumeroControleParticipante { get; set; }
        public string NumeroDocumento { get; set; }
        public string DataEmissao { get; set; }
        public string DataAquisicao { get; set; }
        public string DataVencimento { get; set; }
        /// <summary>
        /// ValorPresente, ValorNominal and ValorCusto are doubles with no fixed cent scale; no
        /// rounding is applied here.
        /// </summary>
        public double ValorPresente { get; set; }
        public double ValorNominal { get; set; }
        public double ValorCusto { get; set; }

        #endregion
    }
}
