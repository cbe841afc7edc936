namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Como o primeiro vencimento é informado.
    /// </summary>
    public enum Tipo1oVencimento
    {
        Data
    }
}
