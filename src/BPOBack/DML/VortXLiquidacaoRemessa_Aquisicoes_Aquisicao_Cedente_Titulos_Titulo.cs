/*
 * One settled title in a settlement remittance, with its identifiers, due and settlement dates,
 * and amounts. Despite "Aquisicoes" in its name, it is the item type of the settlement Titulos
 * list.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Título liquidado.
    /// </summary>
    public class VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo
    {
        #region Propriedades

        public VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado Sacado { get; set; }
        public string TipoAtivo { get; set; }
        public string NumeroTitulo { get; set; }
        public string NumeroControleParticipante { get; set; }
        public string NumeroDocumento { get; set; }
        public string CMC7 { get; set; }
        public string DataVencimento { get; set; }
        public double ValorNominal { get; set; }
        public string DataLiquidacao { get; set; }
        /// <summary>
        /// ValorLiquidacao and ValorResidual are separate doubles, and nothing here ties them to
        /// ValorNominal.
        /// </summary>
        public double ValorLiquidacao { get; set; }
        public string FormaLiquidacao { get; set; }
        public double ValorResidual { get; set; }

        #endregion
    }
}
