/*
 * Applies due-date changes read from a file's stored lines, where each line gives a contract, an
 * instalment number and a new date separated by semicolons. All lines are parsed first, and a line
 * without exactly three columns is marked as an error so the whole file is rejected before any
 * contract changes. Each parsed line then reschedules the contract's open instalments from that
 * number on and recomputes rates and the principal and interest split through the calculation
 * library. The results are saved and success or error is recorded per line. A failed save marks
 * only its own line, and processing continues with the next one.
 */
using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.Calc;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// formato
    ///     Nro Contrato
    ///     Parcela
    ///     Nova data de vencimento
    /// </summary>
    class LANTAVIAProcessarArquivoAlteracaoVencimento : ArquivosProcessamento
    {
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            BoArquivos boArquivo = new BoArquivos();
            // Returns the lines stored at capture, so a header skipped then is not seen here.
            LinhasArquivo objLinhas = boArquivo.ConsultarDetalheArquivo(pArquivo.IdArquivo);

            Parcelas objParcelasArquivo = new Parcelas();
            bool blnErroLayout = false;
            foreach (LinhaArquivo objLinha in objLinhas)
            {
                string[] colunas = objLinha.Conteudo.Split(';');
                if (colunas.Length != 3)
                {
                    boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objLinha.NrLinha, TiposBack.StatusProcessamento.Erro, "Layout inválido! A linha deve conter 3 colunas!");
                    blnErroLayout = true;
                    // Stops at the first bad line; later lines get no status, and lines already
                    // parsed are discarded by the throw below.
                    break;
                }

                string strNumeroOperacao = colunas[0];
                // A non-numeric instalment or unreadable date throws out of the method and stops
                // the file before any contract is touched, because no line is applied until all
                // are parsed.
                int nNrParcela = Convert.ToInt32(colunas[1]);
                DateTime dtNovoVencimento = Converter.StringToDatetimeISO(colunas[2]);

                // ler parcelas e atualizar no objeto parcela
                Parcela objParcelaArquivo = new Parcela();
                objParcelaArquivo.NumeroOperacao = strNumeroOperacao;
                objParcelaArquivo.NumeroParcela = nNrParcela;
                objParcelaArquivo.DataDeVencimento = dtNovoVencimento;
                objParcelaArquivo.NumeroLinha = objLinha.NrLinha;

                objParcelasArquivo.Add(objParcelaArquivo);
            }

            if (blnErroLayout)
            {
                throw new Exception("Arquivo inválido! O layout do arquivo deve conter 3 colunas!");
            }
            else if (objParcelasArquivo.Count == 0)
            {
                // Reached only when no lines are stored at all, because a layout error is handled
                // above.
                throw new Exception("Não há parcelas no arquivo para processamento!");
            }

            // rotina de troca de vencimento
            BoOperacao objBoOperacao = new BoOperacao();
            BoParcela boParcela = new BoParcela();

            foreach (Parcela objParcelaArquivo in objParcelasArquivo)
            {
                // Lines for the same contract are applied in file order, and each line reloads
                // that contract's instalments.
                Parcelas objParcelas = boParcela.ConsultarParcelasProrrogacaoVcto(objParcelaArquivo.NumeroOperacao);

                // Parcelas em aberto para o contrato no bpo
                if (objParcelas != null && objParcelas.Count > 0)
                {
                    Calc.CalcOper objCalcOper = new Calc.CalcOper();
                    FormaDaExecucaoDoCalculo objFormaDeExecucaoDoCalculo = new FormaDaExecucaoDoCalculo();
                    Operacao objOperacao = objBoOperacao.ConsultarOperacaoDadosBasicos(objParcelaArquivo.NumeroOperacao);

                    // DC keeps the exact shifted dates. Card operations take the employer's
                    // setting instead, and any value other than DC moves each new date to the next
                    // business day.
                    string strTipoDiaVencimento = "DC";
                    if (objOperacao.TipoOperacaoBackOffice == TiposBack.TipoOperacaoBackOffice.Cartao)
                    {
                        BPOCartao.BLL.BoEmpregador boEmpregador = new BPOCartao.BLL.BoEmpregador();                    
                        BPOCartao.DML.Empregador objEmpregador = boEmpregador.ConsultarEmpregador(objOperacao.CodigoEmpregador);
                        strTipoDiaVencimento = objEmpregador.TipoDiaVencimento;
                    }

                    objFormaDeExecucaoDoCalculo.OrdemClc = "PORJILBT1234DLCBXYZ";
                    objFormaDeExecucaoDoCalculo.TpClcOpCz = ClPrincipal.F_DLC;
                    objFormaDeExecucaoDoCalculo.TpMeta = ClVlrMeta.F_F;
                    objFormaDeExecucaoDoCalculo.PrincParc = ClPrincParc.F_F;
                    objFormaDeExecucaoDoCalculo.TpClcParc = ClParcela.F_DFIXAS;
                    objFormaDeExecucaoDoCalculo.TpClcTaxa = ClTaxa.F_F;
                    objFormaDeExecucaoDoCalculo.TpVlrPr = ClTpValor.F_Inf;
                    objFormaDeExecucaoDoCalculo.BaseClcJr = ClBaseClcJr.F_252DU;

                    objCalcOper.VlrLiq = objOperacao.ValorSolicitado;
                    objCalcOper.VlrOpcz = objOperacao.ValorFinanciado;
                    objCalcOper.QtdParc = objOperacao.Prazo;
                    objCalcOper.DtBase = objOperacao.DataBase;
                    objCalcOper.TpJr = new Juros();
                    objCalcOper.TpJr.BaseClc = ClBaseClcJr.F_252DU;
                    objCalcOper.TpJr.FmJuros = ClFmJuros.F_Exponenc;
                    objCalcOper.TpJr.TpSC = TpJrSC.F_Simples;
                    objCalcOper.TpJr.TpPer = ClPerJr.F_Mensal;

                    // The three vectors are indexed like objParcelas, so position i describes the
                    // same instalment in each, unchanged instalments included.
                    objCalcOper.VtVlrPrincParc = new double[objParcelas.Count];
                    objCalcOper.VtVlrParc = new double[objParcelas.Count];
                    objCalcOper.VtDtVcto = new DateTime[objParcelas.Count];

                    // j counts only rescheduled instalments and gives each one its offset in
                    // months from the file's date.
                    int j = 0;

                    bool blnTemAlteracao = false;

                    // Percorre as parcelas do contrato e coloca o seu valor
                    for (int i = 0; i < objParcelas.Count; i++)
                    {
                        // An instalment qualifies when it is unpaid (its liquidation date is still
                        // the undetermined constant) and its number is at or after the file's
                        // instalment. Example: new date 10 March, open instalments 3, 4 and 5,
                        // file instalment 4: instalment 3 keeps its date, 4 gets 10 March and 5
                        // gets 10 April.
                        if (objParcelas[i].DataLiquidacao == Constantes.DataIndeterminada && objParcelas[i].NumeroParcela >= objParcelaArquivo.NumeroParcela)
                        {
                            blnTemAlteracao = true;
                            objParcelas[i].TipoMovimento = TiposBack.TipoMovimentoParcela.Prorrogacao;
                            // Rescheduled instalments enter the cash flow at their remaining
                            // balance; unchanged ones enter at their full instalment value.
                            objCalcOper.VtVlrParc[i] = objParcelas[i].SaldoRemanescente;
 
                            if (strTipoDiaVencimento == "DC")
                            {
                                // AddMonths keeps the day where the month has it and otherwise
                                // uses the month's last day, so 31 January plus one month gives
                                // the end of February.
                                objCalcOper.VtDtVcto[i] = objParcelaArquivo.DataDeVencimento.AddMonths(j);
                            }
                            else
                            {
                                objCalcOper.VtDtVcto[i] = DiaUtil.ProximoDiaUtil(objParcelaArquivo.DataDeVencimento.AddMonths(j));
                            }


                            objParcelas[i].DataDeVencimento = objCalcOper.VtDtVcto[i];

                            j++;
                        }
                        else
                        {
                            objParcelas[i].TipoMovimento = TiposBack.TipoMovimentoParcela.Original;
                            objCalcOper.VtVlrParc[i] = objParcelas[i].ValorParcela;
                            objCalcOper.VtDtVcto[i] = objParcelas[i].DataDeVencimento;

                            objParcelas[i].DataDeVencimento = objCalcOper.VtDtVcto[i];
                        }

                        // The first-due date is the new date of the line being processed.
                        if (i == 0)
                        {
                            // DtVcto da parcela em aberto vem do arquivo
                            objCalcOper.Dt1Vcto = objParcelaArquivo.DataDeVencimento;
                        }
                    }

                    // If no instalment qualified, nothing is written and the line ends in error.
                    if (blnTemAlteracao)
                    {
                        // The internal rate is computed from ValorFinanciado at DataBase against
                        // the instalment values and dates just built, then passed through
                        // Matemati.L_Fin with factor 1.
                        double dblIRR = Matemati.L_Fin(CalcIRR.L_Irr(TpJrSC.F_Simples, ClFmJuros.F_Exponenc, objOperacao.ValorFinanciado, objOperacao.DataBase, objCalcOper.VtVlrParc, objCalcOper.VtDtVcto, 0, 360, CalcIRR.ClDUDC.CorridoUtil, string.Empty), Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 1);

                        // A second L_Fin call with factor 1/12 gives TxJurosAP, which is set on
                        // the calculation object before the calls below and is saved with the
                        // contract.
                        objCalcOper.TxJurosAP = Matemati.L_Fin(dblIRR, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, (1d / 12d));

                        // These three calls run in order on objCalcOper. Afterwards VtVlrPrincParc
                        // and VtVlrJurParc are read for each instalment, and the nominal rate, CET
                        // rate and last due date are read from objCalcOper for the save.
                        Calc.CalcOper.L_ClcPrJr(objFormaDeExecucaoDoCalculo, objCalcOper, new Price());
                        objCalcOper.L_ClcTxCET(objCalcOper, ClBaseClcJr.F_360EU);
                        Calc.CalcOper.L_ClcTxNominal(objCalcOper);

                        for (int i = 0; i < objParcelas.Count; i++)
                        {
                            // Only rescheduled instalments get new balances: principal goes to
                            // SaldoPR and interest to SaldoRAP, and the other balances are set to
                            // zero. Unchanged instalments keep the balances they had.
                            if (objParcelas[i].TipoMovimento == TiposBack.TipoMovimentoParcela.Prorrogacao)
                            {
                                objParcelas[i].SaldoPR = objCalcOper.VtVlrPrincParc[i];
                                objParcelas[i].SaldoJR = 0;
                                objParcelas[i].SaldoRAP = objCalcOper.VtVlrJurParc[i];
                                objParcelas[i].SaldoMR = 0;
                                objParcelas[i].SaldoMLT = 0;
                                objParcelas[i].SaldoIOC = 0;
                            }
                        }

                        try
                        {
                            // pChaveExterna2 must convert to a date and pChaveExterna3 to an
                            // integer. A conversion failure is caught below in the same way as a
                            // save error and marks only this line.
                            objBoOperacao.AlterarVencimentoOperacao(objOperacao.NumeroOperacao, objParcelas, objCalcOper.TxJurosAP, objCalcOper.TxJurosNominal, objCalcOper.TxJurosCET, objCalcOper.Dt1Vcto, objCalcOper.DtUVcto, Convert.ToDateTime(pChaveExterna2), Convert.ToInt32(pChaveExterna3));
                            boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objParcelaArquivo.NumeroLinha, TiposBack.StatusProcessamento.Sucesso, "Alteração de vencimento realizada com sucesso!");
                        }
                        catch (Exception ex)
                        {
                            boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objParcelaArquivo.NumeroLinha, TiposBack.StatusProcessamento.Erro, "Erro: " + ex.Message);
                        }
                    }
                    else
                    {
                        // Open instalments exist but none is at or after the file's number, so
                        // nothing is saved for this line.
                        boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objParcelaArquivo.NumeroLinha, TiposBack.StatusProcessamento.Erro, "Não há parcelas em aberto a partir desta parcela!");
                    }
                }
                else
                {
                    // A contract with no open instalments at all is recorded as success, not as an
                    // error.
                    boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objParcelaArquivo.NumeroLinha, TiposBack.StatusProcessamento.Sucesso, "Não há parcelas em aberto para este Contrato!");
                }
            }
        }

    }
}
