using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Operações de um lote de aquisição.
    /// </summary>
    public class AquisicaoOperacoes : List<AquisicaoOperacao>
    {
    }
}
