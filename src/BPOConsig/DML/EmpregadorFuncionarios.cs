using System.Collections.Generic;

namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Funcionários de um empregador.
    /// </summary>
    public class EmpregadorFuncionarios : List<EmpregadorFuncionario>
    {
    }
}
