using System;

namespace TELVOVIO.BPOServ.Contabil
{
    /// <summary>
    /// Abertura da data contábil (ChaveExterna = data, dd/MM/yyyy).
    /// </summary>
    public class ContabilAbertura : BPOServices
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
