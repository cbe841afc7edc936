using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Lojas.
    /// </summary>
    public class BoLoja
    {
        #region Metodos

        /// <summary>Loja pelo código, com o seu operador.</summary>
        public Loja ConsultarLoja_Codigo(int pCodigo)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
