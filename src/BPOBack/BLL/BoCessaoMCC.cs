/*
 * Backs the sending of assignments to the MCC platform. ConsultarOperacoesRemessaMCC lists the
 * operations of an assignment not yet registered for a given service, and IncluirOperacaoCessaoMCC
 * records each one's send result with the platform's unique id. ConsultarOperacaoLiquidacaoMCC
 * then finds payment movements on installments of those assignments and pairs each with that
 * unique id, and IncluirLiquidacaoCessaoMCC records each liquidation sent.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Remessa e liquidação das cessões enviadas à MCC.
    /// </summary>
    public class BoCessaoMCC
    {
        #region Metodos

        /// <summary>
        /// Operações da cessão ainda não registradas para o serviço.
        /// </summary>
        public DataSet ConsultarOperacoesRemessaMCC(string pCodigoCessao, int pIdServico)
        {
            // NOT EXISTS skips operations already in CESSAO_MCC for this service id, so a rerun of
            // the same service picks up only what it hasn't recorded. The LEFT JOIN keeps clients
            // with no residential address, whose address columns come back null.
            return AcessoDados.ConsultarDataSet(
                "SELECT O.OPCODBANCO, CO.CONRCESS, CO.CONROPER, CO.CONRSEQ, C.CLTPFJ, C.CLCPF, C.CLNOMECLI, " +
                "E.CECEP, E.CEEND, E.CENREND, E.CECMPLTO, E.CEBAIRRO, E.CECIDADE, E.CEUF " +
                "FROM CESSAO_OPERACAO CO " +
                "INNER JOIN OPERACAO O ON O.OPNROPER = CO.CONROPER " +
                "INNER JOIN CLIENTE C ON C.CLCODCLI = O.OPCODCLI " +
                "LEFT JOIN CLIENTE_ENDERECO E ON E.CLCODCLI = C.CLCODCLI AND E.CETPEND = @p2 " +
                "WHERE CO.CONRCESS = @p0 AND NOT EXISTS (SELECT 1 FROM CESSAO_MCC CM WHERE CM.CONRCESS = CO.CONRCESS " +
                "AND CM.CONROPER = CO.CONROPER AND CM.CONRSEQ = CO.CONRSEQ AND CM.CMIDSERV = @p1) " +
                "ORDER BY CO.CONRSEQ, CO.CONROPER",
                pCodigoCessao, pIdServico, (int)TiposCartao.TipoEndereco.Residencial);
        }

        /// <summary>
        /// Registra o envio de uma operação da cessão com a resposta da plataforma.
        /// </summary>
        public void IncluirOperacaoCessaoMCC(int pIdServico, string pNumeroCessao, string pNumeroOperacao, int pSequencia, TiposBack.StatusProcessamento pStatus, string pIdUnico, string pMensagem)
        {
            // The row is written whether the send succeeded or not, with status and message
            // holding the outcome; either way the operation then drops out of the pending query
            // for this service.
            AcessoDados.ExecutarComando(
                "INSERT INTO CESSAO_MCC (CMIDSERV, CONRCESS, CONROPER, CONRSEQ, CMSTATUS, CMIDUNICO, CMMSG, CMDTINC) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                pIdServico, pNumeroCessao, pNumeroOperacao, pSequencia, (int)pStatus, pIdUnico, pMensagem, DateTime.Now);
        }

        /// <summary>
        /// Movimentos do período das parcelas cedidas em cessões MCC, com o id único da remessa da operação.
        /// </summary>
        public DataSet ConsultarOperacaoLiquidacaoMCC(DateTime pDataInicial, DateTime pDataFinal)
        {
            // Movements run from the start day up to but excluding the day after the end: 1st to
            // 31st reads PADTMOV on or after the 1st and before the 1st of the next month. The
            // subquery takes the unique id from the latest service (highest CMIDSERV) that has a
            // non-empty one. Installments repurchased on or before the movement date are left out.
            return AcessoDados.ConsultarDataSet(
                "SELECT O.OPCODBANCO, CS.CSCODFIDC, C.CLTPFJ, C.CLCPF, C.CLNOMECLI, " +
                "(SELECT CM.CMIDUNICO FROM CESSAO_MCC CM WHERE CM.CONRCESS = CP.CONRCESS AND CM.CONROPER = CP.CONROPER " +
                "AND CM.CONRSEQ = CP.CONRSEQ AND CM.CMIDUNICO <> '' ORDER BY CM.CMIDSERV DESC LIMIT 1) AS CMIDUNICO, " +
                "O.OPOPERCONS, P.PANRPARC, CP.CONROPER, P.PADTVCTO, P.PAVLRPARC, M.PADTMOV, M.PAVLRMOV, M.PACNTRL, P.PADTLIQ, " +
                "CP.CONRCESS, CP.CONRSEQ " +
                "FROM CESSAO_PARCELA CP " +
                "INNER JOIN CESSAO CS ON CS.CSNRCESS = CP.CONRCESS " +
                "INNER JOIN PARCELA P ON P.OPNROPER = CP.CONROPER AND P.PANRPARC = CP.CPNRPARC " +
                "INNER JOIN PARCELA_MOVIMENTO M ON M.OPNROPER = P.OPNROPER AND M.PANRPARC = P.PANRPARC " +
                "INNER JOIN OPERACAO O ON O.OPNROPER = P.OPNROPER " +
                "INNER JOIN CLIENTE C ON C.CLCODCLI = O.OPCODCLI " +
                "WHERE CS.CSSISEXT = @p0 AND M.PADTMOV >= @p1 AND M.PADTMOV < @p2 " +
                "AND (CP.CPDTRECOMP IS NULL OR CP.CPDTRECOMP > M.PADTMOV) " +
                "ORDER BY CP.CONRCESS, CP.CONROPER, P.PANRPARC, M.PACNTRL",
                (int)TiposBack.TipoSistemaExternoCessao.MEUCASHCARD, pDataInicial.Date, pDataFinal.Date.AddDays(1));
        }

        /// <summary>
        /// Registra o envio da liquidação de uma parcela com a resposta da plataforma (um novo envio pelo mesmo serviço substitui o anterior).
        /// </summary>
        public void IncluirLiquidacaoCessaoMCC(int pIdServico, string pNumeroCessao, string pNumeroOperacao, int pNumeroParcela, int pControle, int pSequencia, TiposBack.StatusProcessamento pStatus, string pIdUnico, string pMensagem)
        {
            // INSERT OR REPLACE overwrites a row that clashes on the table's key instead of
            // failing; the sequence is bound to CONRSEQ and the installment to PANRPARC, in that
            // order.
            AcessoDados.ExecutarComando(
                "INSERT OR REPLACE INTO CESSAO_MCC_LIQUIDACAO (MLIDSERV, CONRCESS, CONROPER, CONRSEQ, PANRPARC, PACNTRL, MLSTATUS, MLIDUNICO, MLMSG, MLDTINC) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                pIdServico, pNumeroCessao, pNumeroOperacao, pSequencia, pNumeroParcela, pControle, (int)pStatus, pIdUnico, pMensagem, DateTime.Now);
        }

        #endregion
    }
}
