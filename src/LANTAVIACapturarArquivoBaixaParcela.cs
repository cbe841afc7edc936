/*
 * Capturing a file here means calling the base LANTAVIAArquivoPadrao.CapturarArquivo with the same
 * seven arguments; the override adds no step, check or setting of its own.
 */
using TELVOVIO.Util;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.BLL;
using DML = TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOServ
{
    class LANTAVIACapturarArquivoBaixaParcela : LANTAVIAArquivoPadrao
    {
        #region Overrides of LANTAVIAArquivoPadrao

        public override void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2,
                                             string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            base.CapturarArquivo(pNrProp, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pArquivo);
        }

        #endregion
    }
}
