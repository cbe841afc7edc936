/*
 * Service job that closes a pre-closed accounting date: it loads the service by id, parses
 * ChaveExterna as a date and passes it to BoContabil.FecharData.
 */
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOContabil.BLL;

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
            Servico servico = new BoServicos().ConsultarServico(pIdServico);
            // The date is parsed with the current culture before the close is attempted.
            new BoContabil().FecharData(Convert.ToDateTime(servico.ChaveExterna));
        }

        #endregion
    }
}
