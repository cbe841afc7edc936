using System;

namespace TELVOVIO.BPOServ.Contabil
{
    /// <summary>
    /// Pré-fechamento da data contábil aberta (ChaveExterna = data, dd/MM/yyyy). Pode ser reprocessado.
    /// </summary>
    public class ContabilPreFechamento : BPOServices
    {
        #region BPOServices Members

        public bool PermiteReprocessamento
        {
            get { return true; }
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
