using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Applies the standard capture with no change for Não Perturbe files.
    /// </summary>
    class LANTAVIACapturarArquivoNaoPerturbe : LANTAVIAArquivoPadrao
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
