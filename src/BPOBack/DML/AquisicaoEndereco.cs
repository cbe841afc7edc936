/*
 * Address of an acquired operation's client, held in AquisicaoCliente.Endereco. Every part, CEP
 * and Numero included, is a string, so leading zeros and letters are kept.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Endereço do cliente de uma operação adquirida.
    /// </summary>
    public class AquisicaoEndereco
    {
        #region Propriedades

        public string CEP { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }

        #endregion
    }
}
