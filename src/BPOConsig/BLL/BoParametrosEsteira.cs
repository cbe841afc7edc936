using System;
using System.Data;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Esteira de propostas do back office de empréstimo.
    /// </summary>
    public class BoParametrosEsteira
    {
        #region Metodos

        /// <summary>
        /// Propostas paradas na esteira, com a ação pendente e o usuário da esteira
        /// (colunas PRNRPROP, AEACAO, AEUSUEST).
        /// </summary>
        public DataSet ConsultarPropostasParadasEsteiras()
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        #endregion
    }
}
