/*
 * Reads and writes back-office operations and their installments. ConsultarOperacaoDadosBasicos
 * maps one OPERACAO row to an Operacao and returns null when the number is unknown.
 * GerarOperacaoBackOffice inserts a new operation, its beneficiaries and its installments in one
 * transaction, and refuses a number that already exists. AlterarVencimentoOperacao rewrites the
 * extended installments together with the operation's rates and first and last due dates, also in
 * one transaction. Both writers call Confirmar only after their last statement, so an exception
 * part way through leaves the transaction unconfirmed.
 */
using System;
using System.Data;
using TELVOVIO.Calc;
using TELVOVIO.Dados;
using TELVOVIO.Util;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Operações do back office.
    /// </summary>
    public class BoOperacao
    {
        #region Metodos

        /// <summary>
        /// Dados básicos da operação pelo número.
        /// </summary>
        public Operacao ConsultarOperacaoDadosBasicos(string pNumeroOperacao)
        {
            // Returns null rather than throwing, so callers must test the result.
            DataTable dtOperacao = AcessoDados.ConsultarDataSet(
                "SELECT OPNROPER, OPTPOPBKO, OPCODEMP, OPDTBASE, OPVLRSOL, OPVLRFIN, OPPRAZO FROM OPERACAO WHERE OPNROPER = @p0", pNumeroOperacao).Tables[0];
            if (dtOperacao.Rows.Count == 0)
            {
                return null;
            }

            DataRow drOperacao = dtOperacao.Rows[0];
            Operacao objOperacao = new Operacao();
            objOperacao.NumeroOperacao = Convert.ToString(drOperacao["OPNROPER"]);
            // OPTPOPBKO, OPDTBASE, OPVLRSOL, OPVLRFIN and OPPRAZO must be non-null, because
            // Convert throws on DBNull. The enum cast does not check that the number is a defined
            // value.
            objOperacao.TipoOperacaoBackOffice = (TiposBack.TipoOperacaoBackOffice)Convert.ToInt32(drOperacao["OPTPOPBKO"]);
            objOperacao.CodigoEmpregador = Converter.NullToInt32Zero(drOperacao["OPCODEMP"]);
            objOperacao.DataBase = Convert.ToDateTime(drOperacao["OPDTBASE"]);
            objOperacao.ValorSolicitado = Convert.ToDouble(drOperacao["OPVLRSOL"]);
            objOperacao.ValorFinanciado = Convert.ToDouble(drOperacao["OPVLRFIN"]);
            objOperacao.Prazo = Convert.ToInt32(drOperacao["OPPRAZO"]);
            return objOperacao;
        }

        /// <summary>
        /// Grava os novos vencimentos e saldos das parcelas e as novas taxas e datas da operação.
        /// </summary>
        public void AlterarVencimentoOperacao(string pNumeroOperacao, Parcelas pParcelas, double pTxJurosAP, double pTxJurosNominal, double pTxJurosCET, DateTime pDt1Vcto, DateTime pDtUVcto, DateTime pDataMovimento, int pCodigoUsuario)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                // Everything from here to Confirmar runs on this one connection and transaction.
                objDados.IniciarTransacao();
                foreach (Parcela objParcela in pParcelas)
                {
                    // Only installments marked as extensions are written, so a caller can pass the
                    // whole schedule and the other installments stay untouched.
                    if (objParcela.TipoMovimento == TiposBack.TipoMovimentoParcela.Prorrogacao)
                    {
                        // PADTPRORR takes the movement date and PACODUSU takes the user. The
                        // balances are written as computed by the caller, not recalculated.
                        objDados.Executar("UPDATE PARCELA SET PADTVCTO = @p0, PATPMOV = @p1, PASLDPR = @p2, PASLDJR = @p3, PASLDRAP = @p4, PASLDMR = @p5, PASLDMLT = @p6, PASLDIOC = @p7, " +
                            "PADTPRORR = @p8, PACODUSU = @p9 WHERE OPNROPER = @p10 AND PANRPARC = @p11",
                            objParcela.DataDeVencimento, (int)objParcela.TipoMovimento, objParcela.SaldoPR, objParcela.SaldoJR, objParcela.SaldoRAP, objParcela.SaldoMR,
                            objParcela.SaldoMLT, objParcela.SaldoIOC, pDataMovimento, pCodigoUsuario, pNumeroOperacao, objParcela.NumeroParcela);
                    }
                }

                // Taxas AM/AA: a aplicada e a CET por capitalização composta, a nominal por 12.
                objDados.Executar("UPDATE OPERACAO SET OPTXAPAM = @p0, OPTXAPAA = @p1, OPTXNOMAM = @p2, OPTXNOMAA = @p3, OPTXCETAM = @p4, OPTXCETAA = @p5, " +
                    "OPDT1VCTO = @p6, OPDTUVCTO = @p7 WHERE OPNROPER = @p8",
                    pTxJurosAP, Matemati.L_Fin(pTxJurosAP, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 12), pTxJurosNominal / 12d, pTxJurosNominal,
                    pTxJurosCET, Matemati.L_Fin(pTxJurosCET, Matemati.TpRetFin.F_L_Fin, TpJrSC.F_Simples, Matemati.TpRetFin.F_L_Fin, 12), pDt1Vcto, pDtUVcto, pNumeroOperacao);
                // Confirming after both updates makes the installment changes and the operation's
                // new rates and dates take effect together.
                objDados.Confirmar();
            }
        }

        /// <summary>
        /// Grava a operação, seus beneficiários e suas parcelas.
        /// </summary>
        public void GerarOperacaoBackOffice(Operacao pOperacao, Parcelas pParcelas)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                // The existence check runs inside the transaction, before any insert, and an
                // existing number aborts with nothing written.
                if (objDados.Escalar("SELECT 1 FROM OPERACAO WHERE OPNROPER = @p0", pOperacao.NumeroOperacao) != null)
                {
                    throw new Exception(string.Format("Operação {0} já cadastrada!", pOperacao.NumeroOperacao));
                }

                // OPCODBANCO comes from PRODUTO through the product code @p5, which is reused for
                // OPCODPROD, so an unknown product leaves the bank null. NumeroProposta must be
                // numeric for Convert.ToInt64. OPDTINC takes the current local time.
                objDados.Executar("INSERT INTO OPERACAO (OPNROPER, OPTPOPBKO, OPNRPROP, OPTPPROP, OPCODCLI, OPCODBANCO, OPCODPROD, OPCODMODAL, OPCODEMP, OPCODORGAO, OPCODLOJA, " +
                    "OPCODOPER, OPCODGER, OPCODPROMOT, OPCODMATRIZ, OPCODTAB, OPIDTAB, OPCODPROPON, OPCODUSU, OPDTBASE, OPDTINC, OPDT1VCTO, OPDTUVCTO, OPPRAZO, " +
                    "OPVLRSOL, OPVLRIOF, OPVLRFIN, OPVLRPARC, OPVLRBRUTO, OPVLRLIQ, OPVLRCOMPRA, OPVLRDESP, OPVLRTC, OPVLRCOMIS, OPVLRREFIN, OPCOEF, " +
                    "OPTXCLAM, OPTXCLAA, OPTXAPAM, OPTXAPAA, OPTXNOMAM, OPTXNOMAA, OPTXCETAM, OPTXCETAA, OPOPERCONS, OPADE, OPNRAUTORIZ, OPNRCOMPROM) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, (SELECT PDCODBANCO FROM PRODUTO WHERE PDCODPROD = @p5), @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, " +
                    "@p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35, @p36, @p37, @p38, @p39, @p40, " +
                    "@p41, @p42, @p43, @p44, @p45, @p46)",
                    pOperacao.NumeroOperacao, (int)pOperacao.TipoOperacaoBackOffice, Convert.ToInt64(pOperacao.NumeroProposta), (int)pOperacao.TipoProposta, pOperacao.CodigoCliente, pOperacao.CodigoProduto,
                    pOperacao.CodigoModalidade, pOperacao.CodigoEmpregador, pOperacao.CodigoOrgao, pOperacao.CodigoLoja, pOperacao.CodigoOperador, pOperacao.CodigoGerente, pOperacao.CodigoPromotora, pOperacao.CodigoMatriz,
                    pOperacao.CodigoTabela, pOperacao.IDTabela, pOperacao.CodigoProponente, pOperacao.CodigoUsuario, pOperacao.DataBase, DateTime.Now, pOperacao.Data1Vcto, pOperacao.DataUltVcto, pOperacao.Prazo,
                    pOperacao.ValorSolicitado, pOperacao.ValorIOF, pOperacao.ValorFinanciado, pOperacao.ValorParcela, pOperacao.ValorBruto, pOperacao.ValorLiquido, pOperacao.ValorCompra, pOperacao.ValorDespesas, pOperacao.ValorTC,
                    pOperacao.ValorComissao, pOperacao.ValorRefin, pOperacao.Coeficiente, pOperacao.TaxaCL_AM, pOperacao.TaxaCL_AA, pOperacao.TaxaAP_AM, pOperacao.TaxaAP_AA, pOperacao.TaxaNOM_AM, pOperacao.TaxaNOM_AA, pOperacao.TaxaCET_AM,
                    pOperacao.TaxaCET_AA, pOperacao.NumeroOperacaoConsignada, pOperacao.ADE, pOperacao.NumeroAutorizacao, pOperacao.NumeroCompromisso);

                // A null beneficiary list is skipped. OBSEQ is the list position plus one, so the
                // sequence starts at 1 in list order.
                if (pOperacao.Beneficiarios != null)
                {
                    for (int i = 0; i < pOperacao.Beneficiarios.Count; i++)
                    {
                        OperacaoBeneficiario objBeneficiario = pOperacao.Beneficiarios[i];
                        objDados.Executar("INSERT INTO OPERACAO_BENEFICIARIO (OPNROPER, OBSEQ, OBTPBNF, OBNOME, OBCPFCNPJ, OBNRBCO, OBNRAGE, OBNRCC, OBDVCC, OBTPCONTA, OBVALOR, OBDTSTATUS, OBCODLIB) " +
                            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                            pOperacao.NumeroOperacao, i + 1, (int)objBeneficiario.TipoBeneficiario, objBeneficiario.NomeBeneficiario, objBeneficiario.CPF_CNPJ, objBeneficiario.NumeroBanco, objBeneficiario.NumeroAgencia, objBeneficiario.NumeroConta,
                            objBeneficiario.DigitoConta, (int)objBeneficiario.TipoConta, objBeneficiario.Valor, objBeneficiario.DataStatus, objBeneficiario.CodigoLiberacao);
                    }
                }

                // Na gravação: valor = PR + JR + IOC e saldo em aberto = valor; PADTLIQ fica no padrão (em aberto).
                foreach (Parcela objParcela in pParcelas)
                {
                    // AwayFromZero rounds exact half cents up in magnitude. For example, PR 8.00 +
                    // JR 2.00 + IOC 0.125 = 10.125 becomes 10.13, where the default to-even
                    // rounding would give 10.12.
                    double vValor = Math.Round(objParcela.ValorPR + objParcela.ValorJR + objParcela.ValorIOC, 2, MidpointRounding.AwayFromZero);
                    // @p4 appears twice, storing the rounded value in both PAVLRPARC and PASLDREM.
                    // The other balance columns take the installment's own Saldo fields as passed,
                    // not values derived from PR, JR or IOC.
                    objDados.Executar("INSERT INTO PARCELA (OPNROPER, PANRPARC, PACNTRL, PADTVCTO, PAVLRPARC, PAVLRPR, PAVLRJR, PAVLRIOC, PADTVALINI, PADT1JR, PADT2JR, " +
                        "PASLDPR, PASLDJR, PASLDRAP, PASLDMR, PASLDMLT, PASLDIOC, PASLDREM, PACODUSU) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p4, @p17)",
                        pOperacao.NumeroOperacao, objParcela.NumeroParcela, objParcela.Controle, objParcela.DataDeVencimento, vValor, objParcela.ValorPR, objParcela.ValorJR, objParcela.ValorIOC, objParcela.DataDeValidadeInicio,
                        objParcela.Data1JR, objParcela.Data2JR, objParcela.SaldoPR, objParcela.SaldoJR, objParcela.SaldoRAP, objParcela.SaldoMR, objParcela.SaldoMLT, objParcela.SaldoIOC, objParcela.CodigoUsuario);
                }
                // Confirmed only after the operation, its beneficiaries and all installments are
                // inserted, so the operation is saved in full or not at all.
                objDados.Confirmar();
            }
        }

        #endregion
    }
}
