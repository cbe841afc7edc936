using System;
using System.Data;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Remessa e liquidação das cessões enviadas à VortX.
    /// </summary>
    public class BoCessaoVortX
    {
        #region Metodos

        /// <summary>
        /// Operações da cessão ainda não registradas para o serviço.
        /// </summary>
        public DataSet ConsultarOperacoesRemessaVortX(string pCodigoCessao, int pIdServico)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        /// <summary>
        /// Registra o envio de uma operação da cessão com a resposta da plataforma.
        /// </summary>
        public void IncluirOperacaoCessaoVortX(int pIdServico, string pNumeroCessao, string pNumeroOperacao, int pSequencia, TiposBack.StatusProcessamento pStatus, string pIdUnico, string pMensagem)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        /// <summary>
        /// Parcelas cedidas liquidadas no período.
        /// </summary>
        public DataSet ConsultarOperacaoLiquidacaoVortX(DateTime pDataInicial, DateTime pDataFinal)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        /// <summary>
        /// Registra o envio da liquidação de uma parcela com a resposta da plataforma.
        /// </summary>
        public void IncluirLiquidacaoCessaoVortX(int pIdServico, string pNumeroCessao, string pNumeroOperacao, int pNumeroParcela, int pControle, int pSequencia, TiposBack.StatusProcessamento pStatus, string pIdUnico, string pMensagem)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
