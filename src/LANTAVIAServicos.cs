/*
 * Maps a service type to a new instance of the object that runs it, and returns null for any type
 * not listed. The service built for CapturarArquivos schedules a ProcessarArquivos service after a
 * successful read, and this same factory then resolves that type to the processing service.
 * Callers must handle the null returned for unknown types.
 */
using TELVOVIO.BPOServ;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOServ.Contabil;

namespace TELVOVIO.BPOServ
{
    public class LANTAVIAServicos
    {
        public static BPOServices CriarObjetoServico(TiposBack.TipoServico pTipoServico)
        {
            BPOServices objServico = null;

            // Types are compared one at a time in a fixed chain and the first match wins. Each
            // call builds a fresh object, so no state is shared between service runs.
            if(pTipoServico == TiposBack.TipoServico.CapturarArquivos)
            {
                objServico = new LANTAVIAArquivosCapturar();
            }
            else if (pTipoServico == TiposBack.TipoServico.ProcessarArquivos)
            {
                // Reached again for each file after capture, because the capture step schedules
                // this type once it has stored the lines.
                objServico = new LANTAVIAArquivosProcessar();
            }
            else if (pTipoServico == TiposBack.TipoServico.NaoPerturbeExtrairBase)
            {
                objServico = new LANTAVIANaoPerturbeExtrairBase();
            }
            else if (pTipoServico == TiposBack.TipoServico.AquisicaoEfetivarLancamentos)
            {
                objServico = new LANTAVIAAquisicaoEfetivarLancamentos();
            }
            else if (pTipoServico == TiposBack.TipoServico.CNABSantanderRemessa)
            {
                objServico = new ICSCNABSantanderRemessa();
            }
            else if (pTipoServico == TiposBack.TipoServico.CessaoLancManual)
            {
                objServico = new LANTAVIACessaoLancamentoManual();
            }
            else if (pTipoServico == TiposBack.TipoServico.CessaoRemessa)
            {
                objServico = new LANTAVIACessaoRemessa();
            }
            else if (pTipoServico == TiposBack.TipoServico.CessaoLiquidacao)
            {
                objServico = new LANTAVIACessaoLiquidacao();
            }
            else if (pTipoServico == TiposBack.TipoServico.EsteiraProposta)
            {
                objServico = new LANTAVIAEsteiraProposta();
            }
            else if (pTipoServico == TiposBack.TipoServico.CessaoRecompraManual)
            {
                objServico = new LANTAVIACessaoRecompraManual();
            }
            else if (pTipoServico == TiposBack.TipoServico.ComissaoFechamento)
            {
                objServico = new LANTAVIAComissaoFechamento();
            }
            else if (pTipoServico == TiposBack.TipoServico.EsteiraAutomatica)
            {
                objServico = new LANTAVIAEsteiraAutomatica();
            }
            else if (pTipoServico == TiposBack.TipoServico.KDBRetornoConsultaAuxilioBrasil)
            {
                objServico = new ICSKDBRetornoConsultaAuxilioBrasil();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilRemessaAutbank)
            {
                // The accounting services are written fully qualified from the Contabil namespace,
                // even though that namespace is also imported above.
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilRemessa_Autbank();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilRemessa3050)
            {
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilRemessa_3050();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilFechamento)
            {
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilFechamento();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilPreFechamento)
            {
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilPreFechamento();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilAbertura)
            {
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilAbertura();
            }
            else if (pTipoServico == TiposBack.TipoServico.ContabilRemessa3040)
            {
                objServico = new TELVOVIO.BPOServ.Contabil.ContabilRemessa_3040();
            }
            else if (pTipoServico == TiposBack.TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO)
            {
                // This type is handled by a class separate from the one built for
                // CapturarArquivos.
                objServico = new LANTAVIADockFIDCMonitorarDiretorio();
            }

            // A null here means the type has no implementation in this factory; nothing is logged
            // or thrown.
            return objServico;
        }
    }
}
