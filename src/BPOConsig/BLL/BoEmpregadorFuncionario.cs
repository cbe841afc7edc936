using System;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Funcionários dos empregadores (arquivo de funcionários).
    /// </summary>
    public class BoEmpregadorFuncionario
    {
        #region Metodos

        /// <summary>
        /// Grava os funcionários, cada um sob o seu empregador, com o id do arquivo; pSubstituir indica
        /// se um funcionário já existente (mesmo empregador e CPF) é substituído pelos dados do arquivo,
        /// senão o já existente fica e só os novos entram. pChaveExterna é a chave do serviço (o id do
        /// arquivo) e não entra na gravação.
        /// </summary>
        public void IncluirFuncionarios(int pIdArquivo, int pChaveExterna, bool pSubstituir, EmpregadorFuncionarios pFuncionarios)
        {
            string strSql = (pSubstituir ? "INSERT OR REPLACE" : "INSERT OR IGNORE") +
                " INTO EMPREGADOR_FUNCIONARIO (EMCODEMP, EFCPF, EFCODORGAO, EFMATRICULA, EFNOME, EFDTNASC, EFCEP, EFEND, EFNREND, EFCMPLTO, EFBAIRRO, EFCIDADE, EFUF, " +
                "EFDDDCEL, EFFONECEL, EFBANCO, EFAGENCIA, EFCONTA, EFDVCONTA, EFRENDA, EFMARGEM, EFIDARQ) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21)";

            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                foreach (EmpregadorFuncionario objFuncionario in pFuncionarios)
                {
                    objDados.Executar(strSql, objFuncionario.CodigoEmpregador, objFuncionario.CPF, objFuncionario.CodigoOrgao, objFuncionario.Matricula,
                        objFuncionario.Nome, objFuncionario.DataNascimento, objFuncionario.CEP, objFuncionario.Logradouro, objFuncionario.LogradouroNR,
                        objFuncionario.Complemento, objFuncionario.Bairro, objFuncionario.Cidade, objFuncionario.UF, objFuncionario.DDDCEL,
                        objFuncionario.FoneCEL, objFuncionario.Banco, objFuncionario.Agencia, objFuncionario.Conta, objFuncionario.ContaDV,
                        objFuncionario.Renda, objFuncionario.MargemDisponivel, pIdArquivo);
                }
                objDados.Confirmar();
            }
        }

        #endregion
    }
}
