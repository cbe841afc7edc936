namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Periodicidade dos vencimentos.
    /// </summary>
    public enum TiposPeriodicidadeVencimento
    {
        Mensal
    }
}
