using System;

namespace TELVOVIO.BPOServ.Contabil
{
    /// <summary>
    /// Fechamento da data contábil pré-fechada (ChaveExterna = data, dd/MM/yyyy).
    /// </summary>
    public class ContabilFechamento : BPOServices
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
