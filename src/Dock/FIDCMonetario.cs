/*
 * Carries one monetary movement as read from JSON: each property is a string named exactly as its
 * key, so amounts, rates, counts and dates stay as text and nothing here parses or checks them.
 */
namespace TELVOVIO.BPOServ.Dock
{
    /// <summary>
    /// Movimento monetário do arquivo JSON da Dock (FIDC); propriedades com os nomes das chaves do JSON.
    /// </summary>
    public class FIDCMonetario
    {
        #region Propriedades

        public string cpf { get; set; }
        public string tipo_documento { get; set; }
        public string numero_controle { get; set; }
        /// <summary>
        /// Amounts stay as received, and this class sets no decimal format for them.
        /// </summary>
        public string valor { get; set; }
        public string valor_futuro { get; set; }
        public string valor_cessao { get; set; }
        /// <summary>
        /// Dates are text too, and their format is whatever the JSON carries.
        /// </summary>
        public string data_originacao { get; set; }
        public string data_primeiraparcela { get; set; }
        public string data_ultimaparcela { get; set; }
        public string numero_parcelas { get; set; }
        public string valor_parcelas { get; set; }
        public string data_emissao { get; set; }
        public string vencimento { get; set; }
        public string valor_iof { get; set; }
        public string taxajuros_remuneratorios { get; set; }
        public string taxajuros_mora { get; set; }
        public string multa { get; set; }
        /// <summary>
        /// Rates, including the CET fields, are kept as text and are not converted here.
        /// </summary>
        public string taxajuros_mensal { get; set; }
        public string taxajuros_anual { get; set; }
        public string cet_mensal { get; set; }
        public string cet_anual { get; set; }
        public string carencia_dias { get; set; }
        public string nome_estabelecimento { get; set; }

        #endregion
    }
}
