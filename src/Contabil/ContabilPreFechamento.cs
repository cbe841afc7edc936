/*
 * Service job that pre-closes an open accounting date: it loads the service by id, parses
 * ChaveExterna as a date and passes it to BoContabil.PreFecharData.
 */
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOContabil.BLL;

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
            // Returns true, so this job reports that it may be run again for the same date.
            get { return true; }
        }

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            Servico servico = new BoServicos().ConsultarServico(pIdServico);
            new BoContabil().PreFecharData(Convert.ToDateTime(servico.ChaveExterna));
        }

        #endregion
    }
}
