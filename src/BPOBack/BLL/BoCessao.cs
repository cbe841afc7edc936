using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Cessões de recebíveis.
    /// </summary>
    public class BoCessao
    {
        #region Metodos

        /// <summary>
        /// Cessão pelo código.
        /// </summary>
        public Cessao ConsultarCessao(string pCodigoCessao)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        /// <summary>
        /// Guarda a data da última liquidação enviada.
        /// </summary>
        public void AtualizarDataUltimaLiquidacao(DateTime pData)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
