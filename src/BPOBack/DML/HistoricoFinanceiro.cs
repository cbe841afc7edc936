namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Histórico financeiro de um movimento.
    /// </summary>
    public class HistoricoFinanceiro
    {
        #region Propriedades

        public int Codigo { get; set; }

        #endregion
    }
}
