/*
 * One operation of an acquisition batch, tied to its source by IDArquivo and NumeroLinha. It
 * carries its own StatusProcessamento, the credit terms and amounts, and the client in
 * DadosCliente. AquisicaoOperacoes collects these as a plain list.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Operação de um lote de aquisição, lida de uma linha do arquivo.
    /// </summary>
    public class AquisicaoOperacao
    {
        #region Propriedades

        public int IDArquivo { get; set; }
        public int NumeroLinha { get; set; }
        /// <summary>
        /// Holds the enum's zero value until the processing code sets a status.
        /// </summary>
        public TiposBack.StatusProcessamento StatusProcessamento { get; set; }
        public string NumeroOperacao { get; set; }
        public int CodigoEmpregador { get; set; }
        public int CodigoOrgao { get; set; }
        public int CodigoLoja { get; set; }
        public int CodigoProduto { get; set; }
        public DateTime DataBase { get; set; }
        public DateTime Data1Vcto { get; set; }
        public int Prazo { get; set; }
        public double TaxaCL { get; set; }
        public double ValorParcela { get; set; }
        public double ValorFinanciado { get; set; }
        public double ValorLiquidoCliente { get; set; }
        public double ValorIOF { get; set; }
        public double ValorTC { get; set; }
        public string NumeroAutorizacao { get; set; }
        public string NumeroCompromisso { get; set; }
        /// <summary>
        /// DadosCliente stays null unless the reader of the line fills it.
        /// </summary>
        public AquisicaoCliente DadosCliente { get; set; }

        #endregion
    }
}
