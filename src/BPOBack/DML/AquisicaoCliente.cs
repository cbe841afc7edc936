/*
 * Client data of one acquired operation, reached through AquisicaoOperacao.DadosCliente. It covers
 * identity and document data, parents, income, a nested AquisicaoEndereco and bank account fields.
 * The members are plain auto-properties with no checks.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Dados do cliente de uma operação adquirida.
    /// </summary>
    public class AquisicaoCliente
    {
        #region Propriedades

        public string CPF { get; set; }
        public string Nome { get; set; }
        public string Matricula { get; set; }
        /// <summary>
        /// An unset DataDeNascimento or DataEmissao reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime DataDeNascimento { get; set; }
        /// <summary>
        /// Sexo and EstadoCivil hold the enum's zero value until they are set.
        /// </summary>
        public TiposBack.Sexo Sexo { get; set; }
        public TiposBack.EstadoCivil EstadoCivil { get; set; }
        public string RG { get; set; }
        public DateTime DataEmissao { get; set; }
        public string OrgaoEmissor { get; set; }
        public string UFRG { get; set; }
        public string Naturalidade { get; set; }
        public string NaturalidadeUF { get; set; }
        public string NomeMae { get; set; }
        public double Renda { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Endereco stays null unless it is assigned.
        /// </summary>
        public AquisicaoEndereco Endereco { get; set; }
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public string DVConta { get; set; }

        #endregion
    }
}
