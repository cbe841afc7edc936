using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxas da tabela, com as faixas de validade.
    /// </summary>
    public class TaxasRegra : List<TaxaRegra>
    {
        public TaxasRegra()
        {
            FaixasValidade = new List<TaxasPorValidade>();
        }

        #region Propriedades

        public List<TaxasPorValidade> FaixasValidade { get; set; }

        #endregion
    }
}
