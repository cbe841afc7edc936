using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Parâmetros das rotinas do back office de empréstimo.
    /// </summary>
    public class BoParametrosRotina
    {
        #region Metodos

        /// <summary>Parâmetros (nome e conteúdo) da rotina.</summary>
        public ParametrosRotina ConsultarParametrosRotina(string pRotina)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        #endregion
    }
}
