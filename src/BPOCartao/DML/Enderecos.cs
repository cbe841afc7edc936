using System.Collections.Generic;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Endereços de um cliente.
    /// </summary>
    public class Enderecos : List<Endereco>
    {
    }
}
