using System;

namespace TELVOVIO.Calc
{
    /// <summary>
    /// Dados e cálculos de uma operação: valores, fluxo de parcelas e taxas.
    /// </summary>
    public class CalcOper
    {
        #region Propriedades

        /// <summary>Valor líquido liberado ao cliente.</summary>
        public double VlrLiq { get; set; }

        /// <summary>Valor financiado da operação.</summary>
        public double VlrOpcz { get; set; }

        public int QtdParc { get; set; }

        public DateTime DtBase { get; set; }

        public Juros TpJr { get; set; }

        /// <summary>Principal de cada parcela (preenchido por L_ClcPrJr).</summary>
        public double[] VtVlrPrincParc { get; set; }

        /// <summary>Valor de cada parcela do fluxo.</summary>
        public double[] VtVlrParc { get; set; }

        /// <summary>Vencimento de cada parcela do fluxo.</summary>
        public DateTime[] VtDtVcto { get; set; }

        /// <summary>Juros de cada parcela (preenchido por L_ClcPrJr).</summary>
        public double[] VtVlrJurParc { get; set; }

        public DateTime Dt1Vcto { get; set; }

        public DateTime DtUVcto { get; set; }

        /// <summary>Taxa de juros aplicada, mensal, em percentual.</summary>
        public double TxJurosAP { get; set; }

        /// <summary>Taxa de juros nominal, anual, em percentual.</summary>
        public double TxJurosNominal { get; set; }

        /// <summary>Custo efetivo total, mensal, em percentual.</summary>
        public double TxJurosCET { get; set; }

        #endregion

        #region Metodos

        /// <summary>
        /// Separa cada parcela do fluxo em principal e juros à taxa TxJurosAP e acerta DtUVcto.
        /// </summary>
        public static void L_ClcPrJr(FormaDaExecucaoDoCalculo pForma, CalcOper pCalcOper, Price pPrice)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        /// <summary>
        /// Calcula TxJurosCET: a taxa mensal que iguala o fluxo ao valor líquido.
        /// </summary>
        public void L_ClcTxCET(CalcOper pCalcOper, ClBaseClcJr pBase)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        /// <summary>
        /// Calcula TxJurosNominal: a taxa anual nominal (mensal x 12).
        /// </summary>
        public static void L_ClcTxNominal(CalcOper pCalcOper)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        #endregion
    }
}
