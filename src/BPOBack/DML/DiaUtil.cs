using System;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Cálculo de dias úteis (fins de semana e feriados cadastrados).
    /// </summary>
    public static class DiaUtil
    {
        #region Metodos

        /// <summary>
        /// A própria data quando é dia útil; senão o próximo dia útil.
        /// </summary>
        public static DateTime ProximoDiaUtil(DateTime pData)
        {
            DateTime dtData = pData;
            while (dtData.DayOfWeek == DayOfWeek.Saturday || dtData.DayOfWeek == DayOfWeek.Sunday
                || AcessoDados.ConsultarEscalar("SELECT 1 FROM FERIADO WHERE FEDATA = @p0", dtData.Date) != null)
            {
                dtData = dtData.AddDays(1);
            }
            return dtData;
        }

        #endregion
    }
}
