using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parâmetros do back office.
    /// </summary>
    public class BoParametros
    {
        #region Metodos

        /// <summary>
        /// Parâmetros do back office.
        /// </summary>
        public Parametros ConsultarParametros()
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
