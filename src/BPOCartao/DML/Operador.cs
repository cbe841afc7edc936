/*
 * Holds an operator's code and its manager; BoOperador fills only the manager's code.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Operador de lojas.
    /// </summary>
    public class Operador
    {
        #region Propriedades

        public int Codigo { get; set; }
        public Gerente GerenteOperador { get; set; }

        #endregion
    }
}
