/*
 * Holds a promoter's code and matrix; BoPromotora fills only the matrix code.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Promotora.
    /// </summary>
    public class Promotora
    {
        #region Propriedades

        public int Codigo { get; set; }
        public Matriz MatrizPromotora { get; set; }

        #endregion
    }
}
