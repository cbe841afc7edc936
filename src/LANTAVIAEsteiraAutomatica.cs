/*
 * Releases proposals that are stuck in the pipeline by queuing one Esteira service per stuck
 * proposal, and reschedules itself for the next morning. Back office 1 reads the stuck proposals
 * through the consignado parameter class and back office 2 through the card (BPOCartao) class.
 * Each row supplies the proposal number, the action and the user for its queued service. Any other
 * back-office code finishes without doing anything.
 */
using System;
using System.Data;

using TELVOVIO.Dados;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;

using TELVOVIO.BPOConsig.DML;
using TELVOVIO.BPOConsig.BLL;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAEsteiraAutomatica : BPOServices
    {

        #region "Propriedades"

        public bool PermiteReprocessamento
        {
            get { return true; }
        }

        #endregion

        #region "Variáveis Privadas"

        private string _nomeArquivo = string.Empty;

        #endregion

        #region "Métodos Principais"


        public void AgendarServico(int pIdServico)
        {
            // Unlike the one-minute polling in ConsultaAutorizacaoAuxilioBrasil, any non-blank
            // "Produto" value is enough to schedule here. The value must still be numeric for
            // Convert.ToInt32 below.
            string strProduto = System.Configuration.ConfigurationManager.AppSettings["Produto"];

            if (!string.IsNullOrWhiteSpace(strProduto))
            {
                DateTime dataAgendamento;
                DateTime dataProcessamento = DateTime.Now;

                dataProcessamento = dataProcessamento.AddDays(1);

                // Next run is tomorrow at 07:00 whatever the current time, so a run at 23:50 on
                // day 14 is scheduled for day 15 at 07:00.
                dataAgendamento = Util.Converter.StringToDatetimeISO(dataProcessamento.ToString("yyyy-MM-dd") + " 07:00:00");

                BoServicos boServico = new BoServicos();
                boServico.AgendarServico(TipoServico.EsteiraAutomatica, 0
                        , string.Empty, string.Empty, string.Empty, string.Empty, Convert.ToInt32(strProduto), dataAgendamento, string.Empty);
            }
        }

        public void ProcessarServico(int pIdServico)
        {
            BoServicos boServico = new BoServicos();
            TELVOVIO.BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            if (servico.CodigoBackOffice == 1)
            {
                BoParametrosEsteira boParamEsteira = new BoParametrosEsteira();

                DataSet ds = boParamEsteira.ConsultarPropostasParadasEsteiras();

                // The row-count check only avoids creating BoServicos; the loop below would
                // already do nothing on an empty table.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    BoServicos boServ = new BoServicos();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The queued service takes its user from the row's AEUSUEST column, not
                        // from this service's login, and its action from the AEACAO text.
                        boServ.IncluirServico(TipoServico.Esteira
                            , Convert.ToInt32(dr["PRNRPROP"]), DateTime.Now
                            , Convert.ToString(dr["AEACAO"]),
                            string.Empty, string.Empty, string.Empty, servico.CodigoBackOffice, Convert.ToString(dr["AEUSUEST"]));
                    }
                }
            }
            else if (servico.CodigoBackOffice == 2) 
            {
                TELVOVIO.BPOCartao.BLL.BoParametrosEsteira boParamCartao = new TELVOVIO.BPOCartao.BLL.BoParametrosEsteira();

                DataSet ds = boParamCartao.ConsultarPropostasParadasEsteiras();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    BoServicos boServ = new BoServicos();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        boServ.IncluirServico(TipoServico.Esteira
                            , Convert.ToInt32(dr["PRNRPROP"]), DateTime.Now
                            , Convert.ToString(dr["AEACAO"]),
                            string.Empty, string.Empty, string.Empty, servico.CodigoBackOffice, Convert.ToString(dr["AEUSUEST"]));
                    }
                }
            }
        }

        #endregion


    }
}
