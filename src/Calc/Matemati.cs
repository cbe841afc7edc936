using System;

namespace TELVOVIO.Calc
{
    /// <summary>
    /// Funções de matemática financeira.
    /// </summary>
    public static class Matemati
    {
        /// <summary>
        /// Tipo de retorno das funções financeiras.
        /// </summary>
        public enum TpRetFin
        {
            F_L_Fin
        }

        #region Metodos

        /// <summary>
        /// Converte uma taxa (em percentual) entre períodos: pPeriodo é a razão entre o período de destino e o de origem.
        /// </summary>
        public static double L_Fin(double pTaxa, TpRetFin pDe, TpJrSC pTpJuros, TpRetFin pPara, double pPeriodo)
        {
            return (Math.Pow(1d + pTaxa / 100d, pPeriodo) - 1d) * 100d;
        }

        #endregion
    }
}
