/*
 * Captures a file through the base LANTAVIAArquivoPadrao capture, but first sets
 * IgnorarPrimeiraLinha to false so the setting is in place when the base call runs.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    class LANTAVIACapturarArquivoCNABSantander : LANTAVIAArquivoPadrao
    {
        public override void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, TELVOVIO.BPOBack.DML.Arquivo pArquivo)
        {
            this.IgnorarPrimeiraLinha = false;
            base.CapturarArquivo(pNrProp, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pArquivo);
        }
    }
}
