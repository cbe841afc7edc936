using System;
using TELVOVIO.BPOConsig.DML;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Funcionários dos empregadores (arquivo de funcionários).
    /// </summary>
    public class BoEmpregadorFuncionario
    {
        #region Metodos

        /// <summary>
        /// Grava os funcionários do empregador com o id do arquivo; pSubstituir indica se um
        /// funcionário já existente (mesmo empregador e CPF) é substituído pelos dados do arquivo.
        /// </summary>
        public void IncluirFuncionarios(int pIdArquivo, int pCodigoEmpregador, bool pSubstituir, EmpregadorFuncionarios pFuncionarios)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        #endregion
    }
}
