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
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Aprova a proposta na esteira.</summary>
        public void AprovarPropostaEsteira(int pNumeroProposta, int pCodigoUsuario)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Grava uma observação na proposta, com o indicador que o chamador passa.</summary>
        public void IncluirObservacaoProposta(int pNumeroProposta, string pObservacao, int pCodigoUsuario, bool pIndicador)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Proposta pelo número do contrato; null quando não existe.</summary>
        public Proposta ConsultarPropostaContrato(string pNumeroContrato)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Atualiza a liberação da proposta com o retorno do banco.</summary>
        public void PropostaLiberacaoAtualizar(int pIdServicoRemessa, int pNumeroProposta, TiposCartao.StatusProcessamento pStatus, DateTime pDataPagamento, double pValorPago, string pCodigosRetorno, string pMensagem)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Documentos da proposta do tipo pedido.</summary>
        public PropostaDocumentos ConsultarDocumentosProposta(int pNumeroProposta, TiposCartao.TipoDocumento pTipoDocumento)
        {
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
