using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Parcelas de uma operação.
    /// </summary>
    public class Parcelas : List<Parcela>
    {
    }
}
