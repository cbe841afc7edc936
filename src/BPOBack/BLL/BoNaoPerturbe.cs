using System;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Extração da base de Não Perturbe.
    /// </summary>
    public class BoNaoPerturbe
    {
        #region Metodos

        /// <summary>
        /// Grava a base de Não Perturbe num arquivo da pasta de extração e devolve o nome do arquivo.
        /// </summary>
        public string ExtrairArquivoNaoPerturbe(string pDiretorioBCP, string pDiretorioExtracao, string pChaveExterna, string pChaveExterna2, string pChaveExterna3)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
