namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxas do resultado do cálculo.
    /// </summary>
    public class SimulacaoTaxa
    {
        public SimulacaoTaxa()
        {
            Cl = new TaxaPeriodo();
            Ap = new TaxaPeriodo();
            Nominal = new TaxaPeriodo();
            Cet = new TaxaPeriodo();
        }

        #region Propriedades

        /// <summary>Taxa do cliente.</summary>
        public TaxaPeriodo Cl { get; set; }

        /// <summary>Taxa aplicada.</summary>
        public TaxaPeriodo Ap { get; set; }

        public TaxaPeriodo Nominal { get; set; }

        /// <summary>Custo efetivo total.</summary>
        public TaxaPeriodo Cet { get; set; }

        #endregion
    }
}
