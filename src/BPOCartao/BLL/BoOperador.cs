using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Operadores.
    /// </summary>
    public class BoOperador
    {
        #region Metodos

        /// <summary>Operador pelo código, com o seu gerente.</summary>
        public Operador ConsultarOperador_Codigo(int pCodigo)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
