/*
 * Service job that opens an accounting date: ProcessarServico loads the service by id, reads its
 * ChaveExterna as a date and passes it to BoContabil.AbrirData.
 */
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOContabil.BLL;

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
            Servico servico = new BoServicos().ConsultarServico(pIdServico);
            // Convert.ToDateTime parses with the current culture, so reading dd/MM/yyyy depends on
            // the host's regional settings.
            new BoContabil().AbrirData(Convert.ToDateTime(servico.ChaveExterna));
        }

        #endregion
    }
}
