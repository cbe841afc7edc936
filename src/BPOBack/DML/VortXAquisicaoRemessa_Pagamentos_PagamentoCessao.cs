/*
 * Bank account and amount used to pay the assignor for the cession.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Pagamento da cessão ao cedente.
    /// </summary>
    public class VortXAquisicaoRemessa_Pagamentos_PagamentoCessao
    {
        #region Propriedades

        public string CodigoBanco { get; set; }
        public string CodigoAgencia { get; set; }
        /// <summary>
        /// Agency and account check digits are kept in their own string fields, apart from
        /// CodigoAgencia and Conta.
        /// </summary>
        public string dvAgencia { get; set; }
        public string Conta { get; set; }
        public string dvConta { get; set; }
        public string CPFCNPJ { get; set; }
        public string NomeTitular { get; set; }
        public double ValorTransacao { get; set; }

        #endregion
    }
}
