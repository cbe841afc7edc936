using System;

namespace TELVOVIO.BPOServ.Contabil
{
    /// <summary>
    /// Remessa dos lançamentos da data fechada ao sistema contábil Autbank (ChaveExterna = data, dd/MM/yyyy).
    /// </summary>
    public class ContabilRemessa_Autbank : BPOServices
    {
        #region BPOServices Members

        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            throw new NotImplementedException("Accounting services (TELVOVIO.BPOServ.Contabil)");
        }

        #endregion
    }
}
