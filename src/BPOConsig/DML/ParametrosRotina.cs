using System.Collections.Generic;

namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Parâmetros de uma rotina.
    /// </summary>
    public class ParametrosRotina : List<ParametroRotina>
    {
    }
}
