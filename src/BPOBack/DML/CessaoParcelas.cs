using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Parcelas de uma cessão.
    /// </summary>
    public class CessaoParcelas : List<CessaoParcela>
    {
    }
}
