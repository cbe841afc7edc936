/*
 * Loads the installments of one operation, ordered by PANRPARC, and maps each row into a Parcela
 * collected in a Parcelas list. The query binds @p0 in both the outer select and the EXISTS
 * subquery, so the filter on PADTLIQ decides whether the whole set is returned or nothing at all.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.Util;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parcelas das operações.
    /// </summary>
    public class BoParcela
    {
        #region Metodos

        /// <summary>
        /// Parcelas da operação, em ordem de número, para a prorrogação de vencimento.
        /// </summary>
        public Parcelas ConsultarParcelasProrrogacaoVcto(string pNumeroOperacao)
        {
            // Só devolve as parcelas quando o contrato tem alguma em aberto.
            DataTable dtParcelas = AcessoDados.ConsultarDataSet(
                "SELECT PANRPARC, PADTVCTO, PAVLRPARC, PADTLIQ, PASLDREM, PATPMOV FROM PARCELA WHERE OPNROPER = @p0 " +
                "AND EXISTS (SELECT 1 FROM PARCELA WHERE OPNROPER = @p0 AND PADTLIQ = @p1) ORDER BY PANRPARC",
                pNumeroOperacao, Constantes.DataIndeterminada).Tables[0];

            // An unknown operation number, or one with no installment still at
            // Constantes.DataIndeterminada, gives an empty Parcelas, never null.
            Parcelas objParcelas = new Parcelas();
            foreach (DataRow drParcela in dtParcelas.Rows)
            {
                Parcela objParcela = new Parcela();
                objParcela.NumeroOperacao = pNumeroOperacao;
                objParcela.NumeroParcela = Convert.ToInt32(drParcela["PANRPARC"]);
                objParcela.DataDeVencimento = Convert.ToDateTime(drParcela["PADTVCTO"]);
                objParcela.ValorParcela = Convert.ToDouble(drParcela["PAVLRPARC"]);
                // Open installments hold Constantes.DataIndeterminada here, the same value the
                // query tests, and Convert.ToDateTime throws on a NULL in this column.
                objParcela.DataLiquidacao = Convert.ToDateTime(drParcela["PADTLIQ"]);
                objParcela.SaldoRemanescente = Convert.ToDouble(drParcela["PASLDREM"]);
                // The PATPMOV integer is cast straight to the enum, so a value with no matching
                // member is kept as it is rather than rejected.
                objParcela.TipoMovimento = (TiposBack.TipoMovimentoParcela)Convert.ToInt32(drParcela["PATPMOV"]);
                objParcelas.Add(objParcela);
            }
            return objParcelas;
        }

        #endregion
    }
}
