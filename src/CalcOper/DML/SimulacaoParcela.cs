using System;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Parcela do resultado do cálculo.
    /// </summary>
    public class SimulacaoParcela
    {
        #region Propriedades

        public int Numero { get; set; }

        public double PrincipalParcela { get; set; }

        public double JurosParcela { get; set; }

        public double IOCParcela { get; set; }

        public DateTime DataVencimento { get; set; }

        /// <summary>Início do período de juros.</summary>
        public DateTime Datajuros1 { get; set; }

        /// <summary>Fim do período de juros.</summary>
        public DateTime Datajuros2 { get; set; }

        #endregion
    }
}
