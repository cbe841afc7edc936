namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Política de despesas da operação.
    /// </summary>
    public class PoliticaDespesa
    {
    }
}
