using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixas de taxas.
    /// </summary>
    public class FaixaTaxas : List<FaixaTaxa>
    {
    }
}
