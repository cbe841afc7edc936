/*
 * Two factories map a file type to the object that handles it, one for the capture step and one
 * for the processing step. Each compares the type against a fixed chain and returns a new
 * instance, or null when the type is not listed, so callers must check for null. Both chains list
 * the same types except NaoPerturbe, which has a capture handler here but no processing handler.
 */
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    public class LANTAVIAArquivos
    {
        /// <summary>
        /// Used by the capture service, which skips the file entirely on a null return, so no
        /// processing status is opened or closed for an unlisted type.
        /// </summary>
        public static LayoutCapturarArquivos CriarObjetoArquivoCaptura(TiposBack.TipoArquivo pTipoArquivo)
        {
            LayoutCapturarArquivos objArquivoCaptura = null;

            // Each branch creates a fresh object, so no capture state carries over from one file
            // to the next.
            if (pTipoArquivo == TiposBack.TipoArquivo.CessaoLancamento)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoCessaoLancamento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CessaoRecompra)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoCessaoRecompra();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.BaixaParcela)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoBaixaParcela();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.AlteracaoVencimento)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoAlteracaoVencimento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.NaoPerturbe)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoNaoPerturbe();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.AquisicaoLancamento)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoAquisicaoLancamento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.EmpregadorConcilia)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoEmpregadorConciliacao();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CNABSantander)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoCNABSantander();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CadFuncionario)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoEmpregadorFuncionarios();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.FIDC_Monetario)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoDockFIDCMonetario();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.FIDC_Portador)
            {
                objArquivoCaptura = new LANTAVIACapturarArquivoDockFIDCPortador();
            }

            // The two chains are independent: a new file type gets a handler only in the factories
            // where a branch is added for it.
            return objArquivoCaptura;
        }

        /// <summary>
        /// NaoPerturbe and any other unlisted type fall through and return null, so a processing
        /// step for them finds no handler.
        /// </summary>
        public static ArquivosProcessamento CriarObjetoArquivoProcessamento(TiposBack.TipoArquivo pTipoArquivo)
        {
            ArquivosProcessamento objArquivoProcessar = null;

            if (pTipoArquivo == TiposBack.TipoArquivo.CessaoLancamento)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoCessaoLancamento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CessaoRecompra)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoCessaoRecompra();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.BaixaParcela)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoBaixaParcela();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.AlteracaoVencimento)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoAlteracaoVencimento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.AquisicaoLancamento)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoAquisicaoLancamento();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.EmpregadorConcilia)
            {
                objArquivoProcessar = new LANTAVIAProcessarEmpregadorConciliacao();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CNABSantander)
            {
                objArquivoProcessar = new LANTAVIAProcessarCNABSantander();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.CadFuncionario)
            {
                objArquivoProcessar = new LANTAVIAProcessarEmpregadorFuncionarios();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.FIDC_Monetario)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoDockFIDCMonetario();
            }
            else if (pTipoArquivo == TiposBack.TipoArquivo.FIDC_Portador)
            {
                objArquivoProcessar = new LANTAVIAProcessarArquivoDockFIDCPortador();
            }

            // Returns null without logging or throwing; deciding what a missing handler means is
            // left to the caller.
            return objArquivoProcessar;
        }

    }
}
