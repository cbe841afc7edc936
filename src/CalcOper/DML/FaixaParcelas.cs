using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixas de quantidade de parcelas.
    /// </summary>
    public class FaixaParcelas : List<FaixaParcela>
    {
    }
}
