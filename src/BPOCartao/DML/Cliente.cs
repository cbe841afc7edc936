/*
 * Holds a card client's code and registration data, which nest employer data beneath it.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Cliente do cartão.
    /// </summary>
    public class Cliente
    {
        #region Propriedades

        public int CodigoCliente { get; set; }
        public DadosCliente DadosCliente { get; set; }

        #endregion
    }
}
