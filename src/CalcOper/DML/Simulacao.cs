/*
 * Holds one loan calculation's result: totals, Price factor, first and last due dates, the rate
 * set and the installment list.
 */
using System;
using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Resultado do cálculo da operação.
    /// </summary>
    public class Simulacao
    {
        /// <summary>
        /// Taxa and Parcelas are created up front so a calculation can write Taxa.Cl.Mes and add
        /// installments without creating them first.
        /// </summary>
        public Simulacao()
        {
            Taxa = new SimulacaoTaxa();
            Parcelas = new List<SimulacaoParcela>();
        }

        #region Propriedades

        /// <summary>Taxa interna de retorno mensal, em percentual.</summary>
        public double TaxaTir { get; set; }

        public double ValorPrincipal { get; set; }

        public int QuantidadeParcelas { get; set; }

        public double ValorParcela { get; set; }

        /// <summary>Soma das parcelas.</summary>
        public double ValorBruto { get; set; }

        /// <summary>
        /// Price factor already adjusted for carência and rounded to the table's NumeroDecimais.
        /// </summary>
        public double FatorPrice { get; set; }

        public DateTime Vencimento1oData { get; set; }

        public DateTime VencimentoUltimoData { get; set; }

        public SimulacaoTaxa Taxa { get; set; }

        public List<SimulacaoParcela> Parcelas { get; set; }

        #endregion
    }
}
