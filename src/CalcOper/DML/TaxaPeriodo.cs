namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxa mensal e anual, em percentual.
    /// </summary>
    public class TaxaPeriodo
    {
        #region Propriedades

        public double Mes { get; set; }

        public double Ano { get; set; }

        #endregion
    }
}
