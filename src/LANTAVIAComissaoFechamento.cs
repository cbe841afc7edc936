/*
 * Closes commissions for one promoter up to a limit date. The promoter code and date come from the
 * service keys. It settles PMT commissions first and then reverses commissions, both stamped with
 * today's date.
 */
using System;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAComissaoFechamento : BPOServices
    {
        #region BPOServices Members

        /// <summary>
        /// Returns true, so this service is declared as reprocessable.
        /// </summary>
        public bool PermiteReprocessamento
        {
            get { return true; }
        }

        /// <summary>
        /// Has an empty body, so scheduling this service does no work here.
        /// </summary>
        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BPOBack.DML.Servico servico = new BPOBack.BLL.BoServicos().ConsultarServico(pIdServico);
            int codigoPromotora = Convert.ToInt32(servico.ChaveExterna);
            DateTime dataLimiteComissao = Convert.ToDateTime(servico.ChaveExterna2);

            BPOCmss.BLL.BoCalculoComissao boCalculoComissao = new BPOCmss.BLL.BoCalculoComissao();

            // Both calls use the same promoter, limit date and today's date, in this order:
            // settlement first, then reversal.
            boCalculoComissao.BaixarComissoesPMT(codigoPromotora, dataLimiteComissao, DateTime.Now.Date);
            boCalculoComissao.EstornarComissoes(codigoPromotora, dataLimiteComissao, DateTime.Now.Date);
        }

        #endregion
    }
}
