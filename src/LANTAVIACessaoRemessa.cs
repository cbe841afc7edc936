/*
 * Sends the remittance (remessa) for one assignment. The service record's ChaveExterna is used to
 * load the cessão. The cessão's external system then chooses which acquisition handler receives
 * the service record and cessão together. Only VORTX and MEUCASHCARD are handled, and a cessão for
 * any other system finishes without doing anything.
 */
using TELVOVIO.Util;
using TELVOVIO.Dados;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.BLL;
using TELVOVIO.BPOConsig.DML;
namespace TELVOVIO.BPOServ
{
    class LANTAVIACessaoRemessa : BPOServices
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
            TELVOVIO.BPOBack.DML.Cessao cessao = boCessao.ConsultarCessao(servico.ChaveExterna);

            // The handler classes are separate per system, so supporting a new system needs a new
            // branch here as well.
            if (cessao.SistemaExternoCessao == TELVOVIO.BPOBack.DML.TiposBack.TipoSistemaExternoCessao.VORTX)
            {
                CessaoRemessa.CessaoRemessa_VortXAquisicao objVortXCessaoRemessa = new CessaoRemessa.CessaoRemessa_VortXAquisicao();
                objVortXCessaoRemessa.ProcessarCessaoRemessa(servico, cessao);
            }
            else if (cessao.SistemaExternoCessao == TELVOVIO.BPOBack.DML.TiposBack.TipoSistemaExternoCessao.MEUCASHCARD)
            {
                CessaoRemessa.CessaoRemessa_MCCAquisicao objMCCCessaoRemessa = new CessaoRemessa.CessaoRemessa_MCCAquisicao();
                objMCCCessaoRemessa.ProcessarCessaoRemessa(servico, cessao);
            }
        }

        #endregion
    }
}
