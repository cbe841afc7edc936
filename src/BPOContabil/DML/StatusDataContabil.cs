namespace TELVOVIO.BPOContabil.DML
{
    /// <summary>
    /// Situação de uma data contábil.
    /// </summary>
    public enum StatusDataContabil
    {
        Aberta = 1,
        PreFechada = 2,
        Fechada = 3
    }
}
