/*
 * Groups a table's IOF rule, calculation method, due-date rule and rates; the constructor creates
 * Vencimento and Taxas but leaves Iof null until it is assigned.
 */
namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxas, prazos, vencimentos e IOF da tabela.
    /// </summary>
    public class RegraTaxaPrazos
    {
        public RegraTaxaPrazos()
        {
            Vencimento = new RegraVencimento();
            Taxas = new TaxasRegra();
        }

        #region Propriedades

        public RegraIOF Iof { get; set; }

        public TiposMetodoParaCalculo MetodoCalculo { get; set; }

        public RegraVencimento Vencimento { get; set; }

        public TaxasRegra Taxas { get; set; }

        #endregion
    }
}
