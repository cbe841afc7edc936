using System;

namespace TELVOVIO.BPOServ.WsEsteiraEmprestimo
{
    /// <summary>
    /// Cliente do serviço web da esteira de propostas de empréstimo.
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

        #endregion
    }
}
