namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Matriz de uma promotora.
    /// </summary>
    public class Matriz
    {
        #region Propriedades

        public int Codigo { get; set; }

        #endregion
    }
}
