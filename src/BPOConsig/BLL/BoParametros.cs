using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Parâmetros gerais do back office de empréstimo.
    /// </summary>
    public class BoParametros
    {
        #region Metodos

        /// <summary>Parâmetros gerais (diretórios do Não Perturbe).</summary>
        public Parametros ConsultarParametros()
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
