using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Produtos do cartão.
    /// </summary>
    public class BoProduto
    {
        #region Metodos

        /// <summary>Produto pelo código.</summary>
        public Produto ConsultarProduto(int pCodigoProduto)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
