using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Operações adquiridas, por lote (arquivo).
    /// </summary>
    public class BoAquisicaoOperacao
    {
        #region Metodos

        /// <summary>
        /// Operações do lote do arquivo.
        /// </summary>
        public AquisicaoOperacoes ConsultarAquisicaoLote(int pIdArquivo)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        /// <summary>
        /// Grava o status e a mensagem de uma operação do lote.
        /// </summary>
        public void AtualizarAquisicaoOperacao(int pIdArquivo, int pNumeroLinha, string pNumeroOperacao, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
