using System;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Condições do financiamento.
    /// </summary>
    public class CondicoesFinanciamento
    {
        #region Propriedades

        public DateTime DataBase { get; set; }

        public Tipo1oVencimento Vencimento1oTipo { get; set; }

        public DateTime Vencimento1oData { get; set; }

        public int QuantidadeParcelas { get; set; }

        public double ValorParcela { get; set; }

        public double ValorFinanciado { get; set; }

        /// <summary>Taxa mensal do cliente, em percentual.</summary>
        public double TaxaCliente { get; set; }

        /// <summary>Dias entre a data base e o primeiro vencimento.</summary>
        public int Carencia { get; set; }

        #endregion
    }
}
