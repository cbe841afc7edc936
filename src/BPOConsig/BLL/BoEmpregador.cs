using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Empregadores (convênios) do back office de empréstimo.
    /// </summary>
    public class BoEmpregador
    {
        #region Metodos

        /// <summary>Empregador pelo código (dia de corte, carência, dia de vencimento).</summary>
        public Empregador ConsultarEmpregador(int pCodigoEmpregador)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
