/*
 * Captures cession-entry files exactly as the default capture does: the first line is skipped as a
 * header, non-blank lines are stored, and the file is moved and scheduled for processing.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    class LANTAVIACapturarArquivoCessaoLancamento : LANTAVIAArquivoPadrao
    {
        public override void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            base.CapturarArquivo(pNrProp, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pArquivo);
        }
        
    }
}
