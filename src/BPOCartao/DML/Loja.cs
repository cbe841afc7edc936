/*
 * Holds a store's code and its operator; BoLoja fills only the operator's code.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Loja.
    /// </summary>
    public class Loja
    {
        #region Propriedades

        public int Codigo { get; set; }
        public Operador OperadorLoja { get; set; }

        #endregion
    }
}
