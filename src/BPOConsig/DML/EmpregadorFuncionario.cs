/*
 * Plain holder for one employee of an employer: employer and agency codes, CPF, registration,
 * name, birth date, address, mobile phone, bank account, income and available margin. It has no
 * behaviour or checks, so until set the strings are null, DataNascimento is DateTime.MinValue and
 * the numbers are zero.
 */
using System;

namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Funcionário de um empregador, como vem no arquivo de funcionários.
    /// </summary>
    public class EmpregadorFuncionario
    {
        #region Propriedades

        public int CodigoEmpregador { get; set; }
        public int CodigoOrgao { get; set; }
        /// <summary>
        /// CPF, registration, phone and bank fields are text, so leading zeros are kept exactly as
        /// given.
        /// </summary>
        public string CPF { get; set; }
        public string Matricula { get; set; }
        public string Nome { get; set; }
        public DateTime DataNascimento { get; set; }
        public string CEP { get; set; }
        public string Logradouro { get; set; }
        public string LogradouroNR { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string DDDCEL { get; set; }
        public string FoneCEL { get; set; }
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public string ContaDV { get; set; }
        public double Renda { get; set; }
        public double MargemDisponivel { get; set; }

        #endregion
    }
}
