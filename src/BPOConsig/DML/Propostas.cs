using System.Collections.Generic;

namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Propostas de empréstimo.
    /// </summary>
    public class Propostas : List<Proposta>
    {
    }
}
