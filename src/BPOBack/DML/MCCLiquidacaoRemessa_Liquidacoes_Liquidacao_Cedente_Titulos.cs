/*
 * Settled titles in a List named Titulo. The list is null until assigned, so it must be created
 * before adding.
 */
using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Títulos liquidados.
    /// </summary>
    public class MCCLiquidacaoRemessa_Liquidacoes_Liquidacao_Cedente_Titulos
    {
        #region Propriedades

        public List<MCCLiquidacaoRemessa_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo> Titulo { get; set; }

        #endregion
    }
}
