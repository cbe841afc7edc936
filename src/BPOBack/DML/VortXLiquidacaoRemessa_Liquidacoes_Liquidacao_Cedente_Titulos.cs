/*
 * Wraps the settled titles list, which is null until assigned and uses the liquidation Titulo
 * type.
 */
using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Títulos liquidados.
    /// </summary>
    public class VortXLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente_Titulos
    {
        #region Propriedades

        public List<VortXLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo> Titulo { get; set; }

        #endregion
    }
}
