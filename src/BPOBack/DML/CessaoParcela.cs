/*
 * One installment assigned or bought back in a cession, located by NumeroLinha and by contract,
 * consigned-operation and installment numbers. The dates are plain DateTime values.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Parcela cedida (ou recomprada) em uma cessão.
    /// </summary>
    public class CessaoParcela
    {
        #region Propriedades

        public int NumeroLinha { get; set; }
        public string NumeroCessao { get; set; }
        public string NumeroContrato { get; set; }
        public string NumeroOperacaoConsignada { get; set; }
        public int NumeroParcela { get; set; }
        public DateTime DataVencimentoParcela { get; set; }
        public double ValorParcela { get; set; }
        public double ValorCedido { get; set; }
        public DateTime DataCessao { get; set; }
        /// <summary>
        /// With no repurchase, DataRecompra reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DataRecompra { get; set; }

        #endregion
    }
}
