/*
 * Holds one client phone as DDD and number strings plus its type (residential, commercial or
 * mobile).
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Telefone de cliente.
    /// </summary>
    public class Telefone
    {
        #region Propriedades

        public string DDD { get; set; }
        public string NumeroTelefone { get; set; }
        public TiposCartao.TipoTelefone TipoTelefone { get; set; }

        #endregion
    }
}
