namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixa de taxas.
    /// </summary>
    public class FaixaTaxa
    {
        #region Propriedades

        public double Inicial { get; set; }

        public double Final { get; set; }

        #endregion
    }
}
