using System.Collections.Generic;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Clientes do cartão.
    /// </summary>
    public class Clientes : List<Cliente>
    {
    }
}
