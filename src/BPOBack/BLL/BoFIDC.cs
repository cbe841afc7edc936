using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Fundos (FIDC) cessionários.
    /// </summary>
    public class BoFIDC
    {
        #region Metodos

        /// <summary>
        /// Fundo pelo código.
        /// </summary>
        public FIDC ConsultarFIDC(int pCodigoFIDC)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
