using System;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCmss.BLL
{
    /// <summary>
    /// Fechamento das comissões das promotoras (tabela COMISSAO). Só as comissões em aberto
    /// (sem baixa e sem estorno) são alteradas.
    /// </summary>
    public class BoCalculoComissao
    {
        #region Metodos

        /// <summary>
        /// Baixa, na data do movimento, as comissões em aberto da promotora geradas até a data limite,
        /// exceto as de operação cancelada, que ficam para o estorno.
        /// </summary>
        public void BaixarComissoesPMT(int pCodigoPromotora, DateTime pDataLimite, DateTime pDataMovimento)
        {
            AcessoDados.ExecutarComando(
                "UPDATE COMISSAO SET CCDTBAIXA = @p0 WHERE CCCODPROMOT = @p1 AND CCDTGER < @p2 AND CCDTBAIXA IS NULL AND CCDTESTORNO IS NULL " +
                "AND NOT EXISTS (SELECT 1 FROM OPERACAO O WHERE O.OPNROPER = COMISSAO.CCNROPER AND O.OPDTCANC IS NOT NULL)",
                pDataMovimento, pCodigoPromotora, pDataLimite.Date.AddDays(1));
        }

        /// <summary>
        /// Estorna, na data do movimento, as comissões em aberto da promotora geradas até a data
        /// limite cuja operação foi cancelada.
        /// </summary>
        public void EstornarComissoes(int pCodigoPromotora, DateTime pDataLimite, DateTime pDataMovimento)
        {
            AcessoDados.ExecutarComando(
                "UPDATE COMISSAO SET CCDTESTORNO = @p0 WHERE CCCODPROMOT = @p1 AND CCDTGER < @p2 AND CCDTBAIXA IS NULL AND CCDTESTORNO IS NULL " +
                "AND EXISTS (SELECT 1 FROM OPERACAO O WHERE O.OPNROPER = COMISSAO.CCNROPER AND O.OPDTCANC IS NOT NULL)",
                pDataMovimento, pCodigoPromotora, pDataLimite.Date.AddDays(1));
        }

        #endregion
    }
}
