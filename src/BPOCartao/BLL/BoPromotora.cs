using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Promotoras.
    /// </summary>
    public class BoPromotora
    {
        #region Metodos

        /// <summary>Promotora pelo código, com a sua matriz.</summary>
        public Promotora ConsultarPromotora_Codigo(int pCodigo)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
