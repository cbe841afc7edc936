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
            // Juros compostos da taxa mensal sobre os dias corridos desde o vencimento anterior (mês de 30 dias).
            double vSaldo = pCalcOper.VlrOpcz;
            DateTime dtAnterior = pCalcOper.DtBase;
            pCalcOper.VtVlrJurParc = new double[pCalcOper.VtVlrParc.Length];
            for (int i = 0; i < pCalcOper.VtVlrParc.Length; i++)
            {
                double vDias = (pCalcOper.VtDtVcto[i].Date - dtAnterior.Date).TotalDays;
                double vJuros = Math.Round(vSaldo * (Math.Pow(1d + pCalcOper.TxJurosAP / 100d, vDias / 30d) - 1d), 2, MidpointRounding.AwayFromZero);
                pCalcOper.VtVlrJurParc[i] = vJuros;
                pCalcOper.VtVlrPrincParc[i] = Math.Round(pCalcOper.VtVlrParc[i] - vJuros, 2, MidpointRounding.AwayFromZero);
                vSaldo -= pCalcOper.VtVlrPrincParc[i];
                dtAnterior = pCalcOper.VtDtVcto[i];
                if (i == 0 || pCalcOper.VtDtVcto[i] > pCalcOper.DtUVcto)
                {
                    pCalcOper.DtUVcto = pCalcOper.VtDtVcto[i];
                }
            }
        }

        /// <summary>
        /// Calcula TxJurosCET: a taxa mensal que iguala o fluxo ao valor líquido.
        /// </summary>
        public void L_ClcTxCET(CalcOper pCalcOper, ClBaseClcJr pBase)
        {
            double vTaxaAnual = CalcIRR.L_Irr(TpJrSC.F_Simples, ClFmJuros.F_Exponenc, pCalcOper.VlrLiq, pCalcOper.DtBase, pCalcOper.VtVlrParc, pCalcOper.VtDtVcto, 0, 360, CalcIRR.ClDUDC.CorridoUtil, string.Empty);
            pCalcOper.TxJurosCET = Matemati.L_Fin(vTaxaAnual, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 1d / 12d);
        }

        /// <summary>
        /// Calcula TxJurosNominal: a taxa anual nominal (mensal x 12).
        /// </summary>
        public static void L_ClcTxNominal(CalcOper pCalcOper)
        {
            pCalcOper.TxJurosNominal = pCalcOper.TxJurosAP * 12d;
        }

        #endregion
    }
}
