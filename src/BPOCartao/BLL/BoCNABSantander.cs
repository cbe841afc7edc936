using System;
using System.Data;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Remessa de pagamentos CNAB Santander.
    /// </summary>
    public class BoCNABSantander
    {
        #region Metodos

        /// <summary>Propostas prontas para pagamento, com os dados bancários do beneficiário e o endereço do cliente.</summary>
        public DataSet ConsultarPropostasRemessaCNAB()
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        #endregion
    }
}
