using System.Collections.Generic;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Parâmetros de uma rotina.
    /// </summary>
    public class ParametrosRotina : List<ParametroRotina>
    {
    }
}
