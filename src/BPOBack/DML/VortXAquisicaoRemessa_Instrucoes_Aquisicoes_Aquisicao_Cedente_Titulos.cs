/*
 * Wraps the list of titles. The list is null until assigned, so code adding to Titulo must create
 * it first.
 */
using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Títulos cedidos.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos
    {
        #region Propriedades

        public List<VortXAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo> Titulo { get; set; }

        #endregion
    }
}
