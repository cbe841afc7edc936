/*
 * Carries one card holder's registration data as read from JSON: each property is a string named
 * exactly as its key, with no parsing or checks.
 */
namespace TELVOVIO.BPOServ.Dock
{
    /// <summary>
    /// Portador de cartão do arquivo JSON da Dock (FIDC); propriedades com os nomes das chaves do JSON.
    /// </summary>
    public class FIDCPortador
    {
        #region Propriedades

        /// <summary>
        /// Kept as text, so leading zeros survive; the same key name also appears in FIDCMonetario.
        /// </summary>
        public string cpf { get; set; }
        public string uf { get; set; }
        public string nome { get; set; }
        public string estado_civil { get; set; }
        public string sexo { get; set; }
        public string nacionalidade { get; set; }
        public string nome_mae { get; set; }
        public string nome_pai { get; set; }
        /// <summary>
        /// Dates stay as text in whatever format the JSON uses.
        /// </summary>
        public string data_nascimento { get; set; }
        public string naturalidade { get; set; }
        public string uf_naturalidade { get; set; }
        public string profissao { get; set; }
        /// <summary>
        /// Income is text like every other field and is not converted to a number here.
        /// </summary>
        public string renda { get; set; }
        public string nome_empresa { get; set; }
        /// <summary>
        /// Area code and number come in separate keys, for both home and mobile phones.
        /// </summary>
        public string ddd_residencial { get; set; }
        public string telefone_residencial { get; set; }
        public string ddd_celular { get; set; }
        public string telefone_celular { get; set; }
        public string email { get; set; }
        public string tipo_documento { get; set; }
        public string numero_documento { get; set; }
        public string orgao_emissor { get; set; }
        public string data_emissao { get; set; }
        public string uf_emissao { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string data_vencimento_cartao { get; set; }
        /// <summary>
        /// Held as text, so every digit, including leading zeros, is kept as received.
        /// </summary>
        public string numero_cartao { get; set; }
        public string limite_global { get; set; }

        #endregion
    }
}
