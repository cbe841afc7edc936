namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Fundo de investimento cessionário e sua conta de pagamento.
    /// </summary>
    public class FIDC
    {
        #region Propriedades

        public string Nome { get; set; }
        public string CNPJ { get; set; }
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }

        #endregion
    }
}
