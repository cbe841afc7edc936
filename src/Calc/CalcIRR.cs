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
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        #endregion
    }
}
