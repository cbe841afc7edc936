using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Propostas do back office de empréstimo.
    /// </summary>
    public class BoProposta
    {
        #region Metodos

        /// <summary>Propostas que estão na atividade da esteira (número e id externo).</summary>
        public Propostas ConsultarPropostasNaAtividade(int pCodigoAtividade)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        /// <summary>Grava uma observação na proposta, com o indicador que o chamador passa.</summary>
        public void IncluirObservacaoProposta(int pNumeroProposta, string pObservacao, int pCodigoUsuario, bool pIndicador)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
