using System;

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
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        #endregion
    }
}
