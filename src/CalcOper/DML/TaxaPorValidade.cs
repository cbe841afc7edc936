using System;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxa de uma faixa com sua data de validade.
    /// </summary>
    public class TaxaPorValidade
    {
        #region Propriedades

        public string FaixaTaxa { get; set; }

        public DateTime Validade { get; set; }

        public double Taxa { get; set; }

        #endregion
    }
}
