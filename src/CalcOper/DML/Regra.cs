/*
 * Calculation table whose constructor creates TaxaPrazos, so a new Regra has due-date rules to
 * read.
 */
namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Tabela de cálculo.
    /// </summary>
    public class Regra
    {
        public Regra()
        {
            TaxaPrazos = new RegraTaxaPrazos();
        }

        #region Propriedades

        public RegraTaxaPrazos TaxaPrazos { get; set; }

        #endregion
    }
}
