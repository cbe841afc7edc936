namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Origens auxiliares da operação.
    /// </summary>
    public class OrigensAuxiliares
    {
    }
}
