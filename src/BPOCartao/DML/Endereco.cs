/*
 * Holds one client address; every field, including CEP and the coordinates, is a string, so
 * formatting and validation are left to whoever fills or reads it.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Endereço de cliente.
    /// </summary>
    public class Endereco
    {
        #region Propriedades

        public TiposCartao.TipoEndereco TipoEndereco { get; set; }
        public string CEP { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        #endregion
    }
}
