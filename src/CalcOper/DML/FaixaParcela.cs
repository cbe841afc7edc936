namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixa de quantidade de parcelas.
    /// </summary>
    public class FaixaParcela
    {
        #region Propriedades

        public int Inicial { get; set; }

        public int Final { get; set; }

        #endregion
    }
}
