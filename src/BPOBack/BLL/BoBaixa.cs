/*
 * Posts payments against installments. Each Parcela from a file line is looked up and gets a new
 * numbered movement in PARCELA_MOVIMENTO and a reduced remaining balance. It is marked settled on
 * the movement date once the balance reaches zero or less. Each installment is handled in its own
 * transaction, and the result of each is written to its file line afterward.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;
using TELVOVIO.Util;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Baixa de parcelas.
    /// </summary>
    public class BoBaixa
    {
        #region Metodos

        /// <summary>
        /// Registra os movimentos das parcelas do arquivo na data do movimento: cada um baixa o saldo
        /// da parcela, que fica liquidada na data quando não resta saldo. Cada linha termina Sucesso,
        /// ou Erro quando a parcela não existe ou já está liquidada.
        /// </summary>
        public void BaixarParcelas(int pIdArquivo, DateTime pDataMovimento, int pCodigoUsuario, Parcelas pParcelas)
        {
            BoArquivos boArquivos = new BoArquivos();

            foreach (Parcela objParcela in pParcelas)
            {
                string strErro = null;

                // A separate transaction per installment means a rejected or failed one doesn't
                // undo those already posted.
                using (AcessoDados objDados = new AcessoDados())
                {
                    objDados.IniciarTransacao();
                    DataSet dsParcela = objDados.Consultar("SELECT PACNTRL, PASLDREM, PADTLIQ FROM PARCELA WHERE OPNROPER = @p0 AND PANRPARC = @p1",
                        objParcela.NumeroOperacao, objParcela.NumeroParcela);

                    // On either rejection nothing is executed and Confirmar is not called.
                    if (dsParcela.Tables[0].Rows.Count == 0)
                    {
                        strErro = "Parcela não encontrada!";
                    }
                    else if (Convert.ToDateTime(dsParcela.Tables[0].Rows[0]["PADTLIQ"]) != Constantes.DataIndeterminada)
                    {
                        strErro = "Parcela já liquidada!";
                    }
                    else
                    {
                        DataRow drParcela = dsParcela.Tables[0].Rows[0];
                        // The movement number follows the installment's counter: a PACNTRL of 3
                        // gives movement 4, and the installment row stores 4 too.
                        int intControle = Convert.ToInt32(drParcela["PACNTRL"]) + 1;
                        // The balance is rounded to cents after subtracting: 100.00 paid with
                        // 60.50 leaves 39.50. A later 39.50 leaves 0 and settles it, and an
                        // overpayment leaving a negative balance settles it as well.
                        double vSaldo = Math.Round(Convert.ToDouble(drParcela["PASLDREM"]) - objParcela.ValorMovimento, 2);

                        objDados.Executar("INSERT INTO PARCELA_MOVIMENTO (OPNROPER, PANRPARC, PACNTRL, PADTMOV, PAVLRMOV, PACODHIST, PATPBAIXA, PAIDARQ, PANRLINHA, PACODUSUMOV) " +
                            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                            objParcela.NumeroOperacao, objParcela.NumeroParcela, intControle, pDataMovimento, objParcela.ValorMovimento,
                            objParcela.HistoricoFinanceiroBaixa.Codigo, (int)objParcela.TipoBaixa, pIdArquivo, objParcela.NumeroLinha, pCodigoUsuario);

                        objDados.Executar("UPDATE PARCELA SET PACNTRL = @p0, PASLDREM = @p1, PADTLIQ = @p2 WHERE OPNROPER = @p3 AND PANRPARC = @p4",
                            intControle, vSaldo, vSaldo <= 0 ? pDataMovimento : Constantes.DataIndeterminada, objParcela.NumeroOperacao, objParcela.NumeroParcela);
                        objDados.Confirmar();
                    }
                }

                // The line status is written outside the transaction; an exception from the
                // queries above propagates and stops the remaining installments, leaving their
                // lines untouched.
                if (strErro == null)
                {
                    boArquivos.FinalizarProcessamentoLinha(pIdArquivo, objParcela.NumeroLinha, TiposBack.StatusProcessamento.Sucesso, "Baixa efetuada com sucesso!");
                }
                else
                {
                    boArquivos.FinalizarProcessamentoLinha(pIdArquivo, objParcela.NumeroLinha, TiposBack.StatusProcessamento.Erro, strErro);
                }
            }
        }

        #endregion
    }
}
