using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Lista de bancos.
    /// </summary>
    public class Bancos : List<Banco>
    {
    }
}
