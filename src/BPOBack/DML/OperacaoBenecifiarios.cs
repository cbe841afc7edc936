using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Beneficiários de uma operação.
    /// </summary>
    public class OperacaoBenecifiarios : List<OperacaoBeneficiario>
    {
    }
}
