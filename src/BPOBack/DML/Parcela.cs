/*
 * Describes one instalment of an operation. It carries the instalment's amounts, dates and
 * remaining balances, and for a write-off the movement being applied. All fields are plain
 * properties with no validation and no defaults beyond the type's own.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Parcela de uma operação.
    /// </summary>
    public class Parcela
    {
        #region Propriedades

        public int NumeroLinha { get; set; }
        public string NumeroOperacao { get; set; }
        public int NumeroParcela { get; set; }
        public int Controle { get; set; }
        /// <summary>
        /// All money fields here are doubles, so sums and comparisons of them carry binary
        /// floating-point rounding.
        /// </summary>
        public double ValorParcela { get; set; }
        public double ValorPR { get; set; }
        public double ValorJR { get; set; }
        public double ValorIOC { get; set; }
        /// <summary>
        /// DateTime fields left unset hold DateTime.MinValue, not null.
        /// </summary>
        public DateTime DataDeVencimento { get; set; }
        public DateTime DataDeValidadeInicio { get; set; }
        public DateTime Data1JR { get; set; }
        public DateTime Data2JR { get; set; }
        public DateTime DataLiquidacao { get; set; }
        public TiposBack.TipoMovimentoParcela TipoMovimento { get; set; }
        public double SaldoRemanescente { get; set; }
        public double SaldoPR { get; set; }
        public double SaldoJR { get; set; }
        public double SaldoRAP { get; set; }
        public double SaldoMR { get; set; }
        public double SaldoMLT { get; set; }
        public double SaldoIOC { get; set; }
        /// <summary>
        /// This is a reference type, so it is null until assigned.
        /// </summary>
        public HistoricoFinanceiro HistoricoFinanceiroBaixa { get; set; }
        public double ValorMovimento { get; set; }
        public DateTime DataDeMovimento { get; set; }
        public TiposBack.TipoMovimentoBaixa TipoBaixa { get; set; }
        public int CodigoUsuario { get; set; }

        #endregion
    }
}
