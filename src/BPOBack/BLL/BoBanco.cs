using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Bancos cadastrados.
    /// </summary>
    public class BoBanco
    {
        #region Metodos

        /// <summary>
        /// Todos os bancos cadastrados.
        /// </summary>
        public Bancos ObterListaBancos()
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>
        /// Banco pelo código.
        /// </summary>
        public Banco ConsultarBanco(int pCodigoBanco)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
