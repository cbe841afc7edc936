using System.Collections.Generic;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Documentos de uma proposta.
    /// </summary>
    public class PropostaDocumentos : List<PropostaDocumento>
    {
    }
}
