namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Cliente da operação.
    /// </summary>
    public class Cliente
    {
    }
}
