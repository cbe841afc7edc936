/*
 * Prices a loan with the Price table. It builds a level installment from the monthly client rate
 * and adjusts it for the days of carência. It then walks the installments to split each into
 * interest and principal, rounding to two places, and dates each one on the table's debit day.
 * Finally it takes the internal rate of the installment flow and fills the client, applied,
 * nominal and CET rates.
 */
using System;
using TELVOVIO.Calc;
using TELVOVIO.CalcOper.DML;

namespace TELVOVIO.CalcOper.BLL
{
    /// <summary>
    /// Cálculo (precificação) de propostas de empréstimo.
    /// </summary>
    public class BoCalcPropEmpr
    {
        #region Metodos

        /// <summary>
        /// Precifica a operação pela tabela Price e devolve a simulação com parcelas e taxas.
        /// </summary>
        public Simulacao Calcular(ValorMeta pValorMeta, Produto pProduto, Regra pTabela, Cliente pCliente, CondicoesFinanciamento pFinanciamento, PoliticaDespesa pPoliticaDespesa, OrigensAuxiliares pOrigensAuxiliares, Liberacoes pLiberacoes, TiposCalculoTxCetAm pTipoCalculoCet)
        {
            // TaxaCliente is a percentage, so 2 becomes 0.02 here.
            double vTaxa = pFinanciamento.TaxaCliente / 100d;
            // QuantidadeParcelas must be at least 1: with 0 the loop never runs and reading
            // vDatas[0] below throws.
            int intPrazo = pFinanciamento.QuantidadeParcelas;
            RegraVencimento objVencimento = pTabela.TaxaPrazos.Vencimento;

            // Fator Price com o primeiro período pro rata pelos dias de carência (mês de 30 dias).
            double vFator = vTaxa == 0 ? 1d / intPrazo : vTaxa / (1d - Math.Pow(1d + vTaxa, -intPrazo));
            // With 2% and 12 installments the base factor is 0.02 / (1 − 1.02^−12) ≈ 0.094560.
            // Carência 30 leaves it unchanged because the exponent is 0, while carência 45
            // multiplies it by 1.02^0.5 ≈ 1.00995. This rounding uses the table's NumeroDecimais,
            // not two places.
            vFator = Math.Round(vFator * Math.Pow(1d + vTaxa, (pFinanciamento.Carencia - 30d) / 30d), objVencimento.NumeroDecimais, MidpointRounding.AwayFromZero);

            Simulacao objSimulacao = new Simulacao();
            objSimulacao.ValorPrincipal = pFinanciamento.ValorFinanciado;
            objSimulacao.QuantidadeParcelas = intPrazo;
            objSimulacao.FatorPrice = vFator;
            // With ValorFinanciado 1000 and factor 0.094560 the installment is 94.56, and
            // ValorBruto is 94.56 × 12 = 1134.72.
            objSimulacao.ValorParcela = Arredondar(pFinanciamento.ValorFinanciado * vFator);
            objSimulacao.ValorBruto = Arredondar(objSimulacao.ValorParcela * intPrazo);

            double vSaldo = pFinanciamento.ValorFinanciado;
            DateTime dtAnterior = pFinanciamento.DataBase;
            double[] vValores = new double[intPrazo];
            DateTime[] vDatas = new DateTime[intPrazo];
            for (int i = 0; i < intPrazo; i++)
            {
                // Months are counted from Vencimento1oData, but the day comes from DiaDebito
                // capped at the month's length, so DiaDebito 31 gives day 30 in a 30-day month and
                // the first date can differ from Vencimento1oData.
                DateTime dtMes = pFinanciamento.Vencimento1oData.AddMonths(i);
                DateTime dtVencimento = new DateTime(dtMes.Year, dtMes.Month, Math.Min(objVencimento.DiaDebito, DateTime.DaysInMonth(dtMes.Year, dtMes.Month)));

                // A última parcela amortiza o saldo que resta.
                double vJuros = Arredondar(i == 0 ? vSaldo * (Math.Pow(1d + vTaxa, pFinanciamento.Carencia / 30d) - 1d) : vSaldo * vTaxa);
                // The first installment's interest compounds the balance over Carencia/30 months
                // and the others over one month. For example, 1000 at 2% with carência 30 gives
                // 20.00 interest and 94.56 − 20.00 = 74.56 principal, leaving 925.44.
                double vAmortizacao = i == intPrazo - 1 ? vSaldo : Arredondar(objSimulacao.ValorParcela - vJuros);
                if (i == intPrazo - 1)
                {
                    // On the last installment the whole remaining balance is amortized and
                    // interest takes up the accumulated rounding, so principal plus interest still
                    // equals ValorParcela and the balance ends at zero.
                    vJuros = Arredondar(objSimulacao.ValorParcela - vAmortizacao);
                }
                vSaldo = Arredondar(vSaldo - vAmortizacao);

                objSimulacao.Parcelas.Add(new SimulacaoParcela
                {
                    Numero = i + 1,
                    PrincipalParcela = vAmortizacao,
                    JurosParcela = vJuros,
                    IOCParcela = 0,
                    DataVencimento = dtVencimento,
                    Datajuros1 = dtAnterior,
                    Datajuros2 = dtVencimento
                });
                // The flow given to the IRR holds the same installment value at every date, so the
                // interest/principal split does not change it.
                vValores[i] = objSimulacao.ValorParcela;
                vDatas[i] = dtVencimento;
                // Each interest period starts at the previous due date; the first one starts at
                // DataBase.
                dtAnterior = dtVencimento;
            }
            // Taken from the computed dates rather than from the input, because the debit day may
            // have moved the first due date.
            objSimulacao.Vencimento1oData = vDatas[0];
            objSimulacao.VencimentoUltimoData = vDatas[intPrazo - 1];

            // TIR mensal do fluxo contra o principal na data base; sem IOC nem despesas, é também o CET.
            objSimulacao.TaxaTir = ConverterTaxa(CalcIRR.L_Irr(TpJrSC.F_Simples, ClFmJuros.F_Exponenc, pFinanciamento.ValorFinanciado, pFinanciamento.DataBase, vValores, vDatas, 0, 360, CalcIRR.ClDUDC.CorridoUtil, string.Empty), 1d / 12d);
            objSimulacao.Taxa.Cl.Mes = pFinanciamento.TaxaCliente;
            objSimulacao.Taxa.Cl.Ano = ConverterTaxa(pFinanciamento.TaxaCliente, 12);
            // The applied rate simply copies the client rate.
            objSimulacao.Taxa.Ap.Mes = objSimulacao.Taxa.Cl.Mes;
            objSimulacao.Taxa.Ap.Ano = objSimulacao.Taxa.Cl.Ano;
            objSimulacao.Taxa.Nominal.Mes = pFinanciamento.TaxaCliente;
            // The nominal annual rate is the monthly rate times 12 without compounding, so 2 gives
            // 24, while Cl.Ano and Ap.Ano go through ConverterTaxa.
            objSimulacao.Taxa.Nominal.Ano = pFinanciamento.TaxaCliente * 12d;
            // The CET reuses TaxaTir directly, since every IOCParcela is 0 and no expense enters
            // the flow.
            objSimulacao.Taxa.Cet.Mes = objSimulacao.TaxaTir;
            objSimulacao.Taxa.Cet.Ano = ConverterTaxa(objSimulacao.TaxaTir, 12);
            return objSimulacao;
        }

        private static double Arredondar(double pValor)
        {
            // Rounds to two places with halves away from zero: 0.125 becomes 0.13 and −0.125
            // becomes −0.13.
            return Math.Round(pValor, 2, MidpointRounding.AwayFromZero);
        }

        private static double ConverterTaxa(double pTaxa, double pPeriodo)
        {
            // Hands the rate and target period to Matemati.L_Fin; Calcular passes 12 for the
            // annual rates and 1/12 for the IRR result.
            return Matemati.L_Fin(pTaxa, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, pPeriodo);
        }

        #endregion
    }
}
