using TELVOVIO.Modulos.DML;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Regra do IOC da operação.
    /// </summary>
    public class IOC
    {
        #region Propriedades

        /// <summary>IOC incluído no valor financiado.</summary>
        public bool Financia { get; set; }

        /// <summary>IOC debitado do valor liberado.</summary>
        public bool Debita { get; set; }

        public TipoIOC TipoIOC { get; set; }

        public double Valor { get; set; }

        #endregion
    }
}
