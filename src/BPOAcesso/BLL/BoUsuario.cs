using System;
using TELVOVIO.BPOAcesso.DML;

namespace TELVOVIO.BPOAcesso.BLL
{
    /// <summary>
    /// Usuários do back office de um produto.
    /// </summary>
    public class BoUsuario
    {
        #region Variaveis Privadas

        private readonly TiposAcesso.TipoProduto _tipoProduto;

        #endregion

        #region Construtores

        public BoUsuario(TiposAcesso.TipoProduto pTipoProduto)
        {
            _tipoProduto = pTipoProduto;
        }

        #endregion

        #region Metodos

        /// <summary>Usuário do produto pelo login.</summary>
        public Usuario ConsultarUsuario_Login(string pLogin)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
