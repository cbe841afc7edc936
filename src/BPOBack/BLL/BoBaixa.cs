using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Baixa de parcelas.
    /// </summary>
    public class BoBaixa
    {
        #region Metodos

        /// <summary>
        /// Registra os movimentos das parcelas do arquivo na data do movimento.
        /// </summary>
        public void BaixarParcelas(int pIdArquivo, DateTime pDataMovimento, int pCodigoUsuario, Parcelas pParcelas)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        #endregion
    }
}
