using System.Collections.Generic;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Telefones de um cliente.
    /// </summary>
    public class Telefones : List<Telefone>
    {
    }
}
