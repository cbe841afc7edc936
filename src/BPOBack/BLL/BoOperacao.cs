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
            DataTable dtOperacao = AcessoDados.ConsultarDataSet(
                "SELECT OPNROPER, OPTPOPBKO, OPCODEMP, OPDTBASE, OPVLRSOL, OPVLRFIN, OPPRAZO FROM OPERACAO WHERE OPNROPER = @p0", pNumeroOperacao).Tables[0];
            if (dtOperacao.Rows.Count == 0)
            {
                return null;
            }

            DataRow drOperacao = dtOperacao.Rows[0];
            Operacao objOperacao = new Operacao();
            objOperacao.NumeroOperacao = Convert.ToString(drOperacao["OPNROPER"]);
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
                objDados.IniciarTransacao();
                foreach (Parcela objParcela in pParcelas)
                {
                    if (objParcela.TipoMovimento == TiposBack.TipoMovimentoParcela.Prorrogacao)
                    {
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
                objDados.Confirmar();
            }
        }

        /// <summary>
        /// Grava a operação, seus beneficiários e suas parcelas.
        /// </summary>
        public void GerarOperacaoBackOffice(Operacao pOperacao, Parcelas pParcelas)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
