/*
 * Holds a manager's code and promoter; BoGerente fills in only that promoter's code.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Gerente de operadores.
    /// </summary>
    public class Gerente
    {
        #region Propriedades

        public int Codigo { get; set; }
        public Promotora PromotoraGerente { get; set; }

        #endregion
    }
}
