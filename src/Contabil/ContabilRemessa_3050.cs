/*
 * Service job that generates the 3050 document for the month of the date in ChaveExterna and
 * stores the string from GerarRemessa3050 as the service's "ARQUIVO" return.
 */
using System;
using System.Configuration;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOContabil.BLL;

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
            BoServicos boServicos = new BoServicos();
            Servico servico = boServicos.ConsultarServico(pIdServico);
            // The directory comes from AppSettings "DiretorioRemessaContabil", and the date is
            // parsed with the current culture.
            string strArquivo = new BoContabil().GerarRemessa3050(ConfigurationManager.AppSettings["DiretorioRemessaContabil"], Convert.ToDateTime(servico.ChaveExterna));
            // The same BoServicos instance that loaded the service records the return, and only
            // after generation succeeds.
            boServicos.IncluirServicoRetorno(servico.IDServico, "ARQUIVO", strArquivo);
        }

        #endregion
    }
}
