using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Gerentes.
    /// </summary>
    public class BoGerente
    {
        #region Metodos

        /// <summary>Gerente pelo código, com a sua promotora.</summary>
        public Gerente ConsultarGerente_Codigo(int pCodigo)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
