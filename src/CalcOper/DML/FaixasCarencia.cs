using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixas de carência.
    /// </summary>
    public class FaixasCarencia : List<FaixaCarencia>
    {
    }
}
