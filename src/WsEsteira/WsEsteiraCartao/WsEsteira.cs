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
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>
        /// Chamada de teste da esteira de cartão (AcionarEsteiraFalso do serviço).
        /// </summary>
        public ResponseEsteira AcionarEsteiraFalso(string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, TipoAcaoEsteira pTipoAcao)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        #endregion
    }
}
