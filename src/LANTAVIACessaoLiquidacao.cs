/*
 * Runs the settlement (liquidação) step for two external assignment systems in a fixed order,
 * Vortx first and MeuCashCard second, handing each the same service record. A failure in either is
 * rethrown with a prefix naming that system. The last-settlement date comes from ChaveExterna2 and
 * is stored only once both have finished.
 */
using System;
using TELVOVIO.Util;
using TELVOVIO.Dados;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.BLL;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOServ
{
    class LANTAVIACessaoLiquidacao : BPOServices
    {

        #region "Propriedades"

        public bool PermiteReprocessamento
        {
            get { return true; }
        }


        #endregion

        #region "Métodos Principais"

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BoServicos boServico = new BoServicos();
            BoCessao boCessao = new BoCessao();
            TELVOVIO.BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            try
            {
                CessaoRemessa.CessaoRemessa_VortXLiquidacao objVortXCessaoRemessa = new CessaoRemessa.CessaoRemessa_VortXLiquidacao();
                objVortXCessaoRemessa.ProcessarCessaoRemessa(servico);
            }
            catch (Exception ex)
            {
                // Rethrowing here stops the run, so the MeuCashCard settlement and the date update
                // below are skipped.
                throw new Exception("Erro na Liquidação Vortx: " + ex.Message);
            }

            try
            {
                CessaoRemessa.CessaoRemessa_MCCLiquidacao objMCCCessaoRemessa = new CessaoRemessa.CessaoRemessa_MCCLiquidacao();
                objMCCCessaoRemessa.ProcessarCessaoRemessa(servico);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro na Liquidação MeuCashCard: " + ex.Message);
            }

            // ChaveExterna2 must hold a date Convert.ToDateTime can parse, or the run fails after
            // both settlements have already been processed.
            boCessao.AtualizarDataUltimaLiquidacao(Convert.ToDateTime(servico.ChaveExterna2));
        }

        #endregion
    }
}
