using System;

namespace TELVOVIO.BPOServ.Contabil
{
    /// <summary>
    /// Documento 3050, saldos por conta do mês da data (ChaveExterna = data, dd/MM/yyyy).
    /// </summary>
    public class ContabilRemessa_3050 : BPOServices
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
