namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Liberações da operação.
    /// </summary>
    public class Liberacoes
    {
    }
}
