using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOServ.API
{
    /// <summary>
    /// Cliente da API da KardBank.
    /// </summary>
    public class APIKardBank
    {
        #region Metodos

        /// <summary>
        /// Consulta a autorização do Auxílio Brasil da proposta pelo seu id externo.
        /// </summary>
        public KardBankResponseConsultaAutorizacaoAuxilioBrasil ConsultarAutorizacaoAuxilioBrasil(string pIDExterno)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
