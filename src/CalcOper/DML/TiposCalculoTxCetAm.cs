namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Forma de cálculo da taxa CET mensal.
    /// </summary>
    public enum TiposCalculoTxCetAm
    {
        CETPadrao
    }
}
