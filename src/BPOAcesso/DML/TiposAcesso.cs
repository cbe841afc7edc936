using System;

namespace TELVOVIO.BPOAcesso.DML
{
    /// <summary>
    /// Tipos do módulo de acesso (usuários).
    /// </summary>
    public static class TiposAcesso
    {
        #region Enums

        /// <summary>
        /// Produto (back office) a que pertence o cadastro de usuários; o valor é o código do back
        /// office (1 empréstimo, 2 cartão).
        /// </summary>
        public enum TipoProduto
        {
            BackOffice = 1,
            BackOfficeCartao = 2
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Produto pelo código do back office do serviço (1 empréstimo, 2 cartão).
        /// </summary>
        public static TipoProduto ConverterTipoProduto(int pCodigoBackOffice)
        {
            switch (pCodigoBackOffice)
            {
                case (int)TipoProduto.BackOffice:
                    return TipoProduto.BackOffice;
                case (int)TipoProduto.BackOfficeCartao:
                    return TipoProduto.BackOfficeCartao;
                default:
                    throw new ArgumentException("Código de back office inválido: " + pCodigoBackOffice + "!");
            }
        }

        #endregion
    }
}
