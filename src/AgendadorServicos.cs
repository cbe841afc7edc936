/*
 * Runs one pass over the pending service queue fetched for the current time. For each row it
 * builds a handler from the service type and refuses types with no handler, as well as reruns the
 * handler does not allow. Otherwise it marks the service started, processes it and records success
 * or the exception text, then asks the handler to schedule its next run. Status is written only
 * through BoServicos, and each row's processing and scheduling errors are caught so one failing
 * service doesn't stop the pass.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Agendador: a cada passagem executa, em ordem de id, os serviços pendentes cuja data de
    /// agendamento já chegou.
    /// </summary>
    public class AgendadorServicos
    {
        /// <summary>
        /// Uma passagem pela fila: marca cada serviço em processamento, cria o handler pelo tipo,
        /// processa, grava sucesso ou erro e chama AgendarServico do handler.
        /// </summary>
        public void ExecutarServicosPendentes()
        {
            BoServicos boServicos = new BoServicos();
            DataSet dsServicos = boServicos.ConsultarServicosPendentes(DateTime.Now);

            foreach (DataRow drServico in dsServicos.Tables[0].Rows)
            {
                int intIdServico = Convert.ToInt32(drServico["IDSERVICO"]);
                TiposBack.TipoServico vTipoServico = (TiposBack.TipoServico)Convert.ToInt32(drServico["TPSERVICO"]);
                // A row that already has a start date counts as run before, and that decides the
                // reprocessing check below.
                bool vJaExecutado = drServico["DTINICIO"] != DBNull.Value;

                BPOServices objServico = LANTAVIAServicos.CriarObjetoServico(vTipoServico);

                if (objServico == null)
                {
                    boServicos.FinalizarServico(intIdServico, TiposBack.StatusProcessamento.Erro, "Tipo de serviço não implementado: " + vTipoServico);
                    continue;
                }

                // Services rejected here and above are closed as Erro without calling
                // AgendarServico, so they aren't rescheduled.
                if (vJaExecutado && !objServico.PermiteReprocessamento)
                {
                    boServicos.FinalizarServico(intIdServico, TiposBack.StatusProcessamento.Erro, "O serviço não permite reprocessamento.");
                    continue;
                }

                boServicos.IniciarServico(intIdServico);

                try
                {
                    objServico.ProcessarServico(intIdServico);
                    boServicos.FinalizarServico(intIdServico, TiposBack.StatusProcessamento.Sucesso, "Processado com sucesso!");
                }
                catch (Exception ex)
                {
                    boServicos.FinalizarServico(intIdServico, TiposBack.StatusProcessamento.Erro, ex.Message);
                }

                // Scheduling runs after both success and failure; if it throws, the row's final
                // status is overwritten with Erro even when processing succeeded.
                try
                {
                    objServico.AgendarServico(intIdServico);
                }
                catch (Exception ex)
                {
                    boServicos.FinalizarServico(intIdServico, TiposBack.StatusProcessamento.Erro, "Erro ao agendar o próximo serviço: " + ex.Message);
                }
            }
        }
    }
}
