namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxa da tabela para uma faixa de parcelas e de taxas.
    /// </summary>
    public class TaxaRegra
    {
        #region Propriedades

        public FaixaParcelas FaixaParcela { get; set; }

        public FaixaTaxas FaixaTaxas { get; set; }

        public double TaxaTabelao { get; set; }

        #endregion
    }
}
