namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Valor que o cálculo tem como meta.
    /// </summary>
    public enum ValorMeta
    {
        Apercebido
    }
}
