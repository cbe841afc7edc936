using System;

namespace TELVOVIO.BPOServ.WsEsteiraCartao
{
    /// <summary>
    /// Cliente do serviço web da esteira de propostas de cartão.
    /// </summary>
    public class WsEsteira
    {
        #region Propriedades

        /// <summary>
        /// Endereço do serviço.
        /// </summary>
        public string Url { get; set; }

        #endregion

        #region Metodos

        /// <summary>
        /// Pede à esteira a ação sobre a proposta.
        /// </summary>
        public ResponseEsteira AcionarEsteira(string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, TipoAcaoEsteira pTipoAcao)
        {
            return Acionar("AcionarEsteira", pUsuario, pSenha, pNumeroProposta, pObservacao, pTipoAcao);
        }

        /// <summary>
        /// Chamada de teste da esteira de cartão (AcionarEsteiraFalso do serviço).
        /// </summary>
        public ResponseEsteira AcionarEsteiraFalso(string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, TipoAcaoEsteira pTipoAcao)
        {
            return Acionar("AcionarEsteiraFalso", pUsuario, pSenha, pNumeroProposta, pObservacao, pTipoAcao);
        }

        private ResponseEsteira Acionar(string pOperacao, string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, TipoAcaoEsteira pTipoAcao)
        {
            string strMensagemErro;
            ResponseEsteira objResposta = new ResponseEsteira();
            objResposta.StatusProcessamento = new StatusProcessamento();
            objResposta.StatusProcessamento.Status = SoapEsteira.Chamar(Url, pOperacao, pUsuario, pSenha, pNumeroProposta, pObservacao, pTipoAcao.ToString(), out strMensagemErro);
            objResposta.StatusProcessamento.MensagemErro = strMensagemErro;
            return objResposta;
        }

        #endregion
    }
}
