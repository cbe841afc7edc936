using System;

namespace TELVOVIO.Calc
{
    /// <summary>
    /// Cálculo da taxa interna de retorno de um fluxo datado.
    /// </summary>
    public static class CalcIRR
    {
        /// <summary>
        /// Contagem de dias do fluxo.
        /// </summary>
        public enum ClDUDC
        {
            CorridoUtil
        }

        #region Metodos

        /// <summary>
        /// Taxa interna de retorno anual (em percentual) dos valores pValores nas datas pDatas contra pValor na data pDataBase,
        /// com os dias contados sobre a base anual pBaseAno.
        /// </summary>
        public static double L_Irr(TpJrSC pTpJuros, ClFmJuros pFmJuros, double pValor, DateTime pDataBase, double[] pValores, DateTime[] pDatas, int pTaxaEstimada, int pBaseAno, ClDUDC pDuDc, string pCalendario)
        {
            // Bisseção em ln(1 + taxa): o valor presente do fluxo cai quando a taxa sobe.
            double vMinimo = -10d;
            double vMaximo = 10d;
            for (int i = 0; i < 100; i++)
            {
                double vMeio = (vMinimo + vMaximo) / 2d;
                if (ValorPresente(vMeio, pDataBase, pValores, pDatas, pBaseAno) > pValor)
                {
                    vMinimo = vMeio;
                }
                else
                {
                    vMaximo = vMeio;
                }
            }
            return (Math.Exp((vMinimo + vMaximo) / 2d) - 1d) * 100d;
        }

        private static double ValorPresente(double pLogTaxa, DateTime pDataBase, double[] pValores, DateTime[] pDatas, int pBaseAno)
        {
            double vTotal = 0;
            for (int i = 0; i < pValores.Length; i++)
            {
                double vAnos = (pDatas[i].Date - pDataBase.Date).TotalDays / pBaseAno;
                vTotal += pValores[i] * Math.Exp(-pLogTaxa * vAnos);
            }
            return vTotal;
        }

        #endregion
    }
}
