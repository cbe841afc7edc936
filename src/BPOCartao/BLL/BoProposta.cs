/*
 * Writes and reads the card back office's proposal data: records a payout line for a proposal in a
 * service's remittance, moves the proposal to situation 'E', 'L' or 'N', adds notes, finds a
 * proposal by contract number and lists its documents of one type. A payout row inserted by
 * IncluirPropostaLiberacao is later found by PropostaLiberacaoAtualizar through the same service
 * id and proposal number, which updates that row and the proposal together in one transaction.
 */
using System;
using System.Data;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Propostas do cartão.
    /// </summary>
    public class BoProposta
    {
        #region Metodos

        /// <summary>Registra a liberação (pagamento) da proposta pela remessa do serviço.</summary>
        public void IncluirPropostaLiberacao(int pIdServico, int pNumeroProposta, int pSequencia, string pLoginUsuario, double pValor, TiposCartao.StatusProcessamento pStatus)
        {
            // The service id and proposal number are the key PropostaLiberacaoAtualizar matches
            // on; the status is stored as its enum number, e.g. Processando as 1.
            AcessoDados.ExecutarComando(
                "INSERT INTO PROPOSTA_LIBERACAO (PLIDSERV, PRNRPROP, PLNRLIB, PLLOGIN, PLVLRLIB, PLSTATUS, PLDTINC) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                pIdServico, pNumeroProposta, pSequencia, pLoginUsuario, pValor, (int)pStatus, DateTime.Now);
        }

        /// <summary>Aprova a proposta na esteira: passa a enviada para pagamento (situação 'E').</summary>
        public void AprovarPropostaEsteira(int pNumeroProposta, int pCodigoUsuario)
        {
            // Limited to back office 2, so a matching number of another back office is left alone;
            // no error is raised when no row matches.
            AcessoDados.ExecutarComando(
                "UPDATE PROPOSTA SET PRSITUACAO = 'E', PRDTSIT = @p0, PRCODUSU = @p1 WHERE PRNRPROP = @p2 AND PRCODBKO = 2",
                DateTime.Now, pCodigoUsuario, pNumeroProposta);
        }

        /// <summary>Grava uma observação na proposta, com o indicador que o chamador passa.</summary>
        public void IncluirObservacaoProposta(int pNumeroProposta, string pObservacao, int pCodigoUsuario, bool pIndicador)
        {
            // The flag is stored as 1 for true and 0 for false.
            AcessoDados.ExecutarComando(
                "INSERT INTO PROPOSTA_OBSERVACAO (PRNRPROP, POTEXTO, POCODUSU, POALERTA, PODTINC) VALUES (@p0, @p1, @p2, @p3, @p4)",
                pNumeroProposta, pObservacao, pCodigoUsuario, pIndicador ? 1 : 0, DateTime.Now);
        }

        /// <summary>Proposta pelo número do contrato; null quando não existe.</summary>
        public Proposta ConsultarPropostaContrato(string pNumeroContrato)
        {
            object objNumeroProposta = AcessoDados.ConsultarEscalar(
                "SELECT PRNRPROP FROM PROPOSTA WHERE PRCODBKO = 2 AND PRNROPER = @p0", pNumeroContrato);

            // Only a null result counts as not found; otherwise the value is converted to the
            // proposal number.
            if (objNumeroProposta == null)
            {
                return null;
            }

            Proposta objProposta = new Proposta();
            objProposta.NumeroProposta = Convert.ToInt32(objNumeroProposta);
            return objProposta;
        }

        /// <summary>
        /// Atualiza a liberação da proposta com o retorno do banco, e a situação da proposta:
        /// paga ('L') quando válida, não paga ('N') quando com erro.
        /// </summary>
        public void PropostaLiberacaoAtualizar(int pIdServicoRemessa, int pNumeroProposta, TiposCartao.StatusProcessamento pStatus, DateTime pDataPagamento, double pValorPago, string pCodigosRetorno, string pMensagem)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                // The proposal's situation is only confirmed after its payout row was found and
                // updated; any exception before Confirmar leaves the transaction unconfirmed.
                objDados.IniciarTransacao();

                int intLinhas = objDados.Executar(
                    "UPDATE PROPOSTA_LIBERACAO SET PLSTATUS = @p0, PLDTPAGTO = @p1, PLVLRPAGO = @p2, PLCODRET = @p3, PLMSG = @p4, PLDTATU = @p5 " +
                    "WHERE PLIDSERV = @p6 AND PRNRPROP = @p7",
                    (int)pStatus, pDataPagamento, pValorPago, pCodigosRetorno, pMensagem, DateTime.Now, pIdServicoRemessa, pNumeroProposta);

                // Zero rows means this proposal was never recorded for that remittance; throwing
                // here stops the method before the proposal's situation is touched.
                if (intLinhas == 0)
                {
                    throw new Exception(string.Format("Proposta {0} não consta da remessa do serviço {1}!", pNumeroProposta, pIdServicoRemessa));
                }

                // Example: status Valido writes 'L'; Indefinido, Processando and Erro all write
                // 'N'. Unlike AprovarPropostaEsteira, this update has no back-office filter.
                objDados.Executar("UPDATE PROPOSTA SET PRSITUACAO = @p0, PRDTSIT = @p1 WHERE PRNRPROP = @p2",
                    pStatus == TiposCartao.StatusProcessamento.Valido ? "L" : "N", DateTime.Now, pNumeroProposta);

                objDados.Confirmar();
            }
        }

        /// <summary>Documentos da proposta do tipo pedido.</summary>
        public PropostaDocumentos ConsultarDocumentosProposta(int pNumeroProposta, TiposCartao.TipoDocumento pTipoDocumento)
        {
            // The document type is compared by its enum number, e.g. CCB22 as 2; a proposal
            // without such documents gives an empty list.
            DataSet dsDocumentos = AcessoDados.ConsultarDataSet(
                "SELECT DPNMARQ FROM PROPOSTA_DOCUMENTO WHERE PRNRPROP = @p0 AND DPTPDOC = @p1 ORDER BY DPNMARQ",
                pNumeroProposta, (int)pTipoDocumento);

            PropostaDocumentos objDocumentos = new PropostaDocumentos();
            foreach (DataRow drDocumento in dsDocumentos.Tables[0].Rows)
            {
                PropostaDocumento objDocumento = new PropostaDocumento();
                objDocumento.NomeArquivo = Convert.ToString(drDocumento["DPNMARQ"]);
                objDocumentos.Add(objDocumento);
            }
            return objDocumentos;
        }

        #endregion
    }
}
