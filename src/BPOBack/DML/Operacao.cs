/*
 * Data of one back-office operation: identifiers and types, the client code and the chain of
 * business codes, the amounts, the table, coefficient and due dates, and several rates given as
 * monthly and yearly pairs. The members are plain auto-properties with no checks or derived
 * values, so any consistency between fields is left to the code that fills them.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Operação do back office (empréstimo ou cartão).
    /// </summary>
    public class Operacao
    {
        #region Propriedades

        public string NumeroOperacao { get; set; }
        public TiposBack.TipoOperacaoBackOffice TipoOperacaoBackOffice { get; set; }
        /// <summary>
        /// NumeroProposta is a string here, unlike the int proposal numbers in Servico.
        /// </summary>
        public string NumeroProposta { get; set; }
        public TiposBack.TipoProposta TipoProposta { get; set; }
        public int CodigoCliente { get; set; }
        public DateTime DataBase { get; set; }
        /// <summary>
        /// Amounts are doubles with no fixed cent scale, and nothing here rounds them.
        /// </summary>
        public double ValorSolicitado { get; set; }
        public double ValorIOF { get; set; }
        public double ValorFinanciado { get; set; }
        public int Prazo { get; set; }
        public double ValorParcela { get; set; }
        public double ValorBruto { get; set; }
        public double ValorLiquido { get; set; }
        public double ValorCompra { get; set; }
        public double ValorDespesas { get; set; }
        public double ValorTC { get; set; }
        public double ValorComissao { get; set; }
        public int CodigoMatriz { get; set; }
        public int CodigoPromotora { get; set; }
        public int CodigoGerente { get; set; }
        public int CodigoOperador { get; set; }
        public int CodigoLoja { get; set; }
        public int CodigoEmpregador { get; set; }
        public int CodigoOrgao { get; set; }
        public string CodigoTabela { get; set; }
        public double Coeficiente { get; set; }
        /// <summary>
        /// An unset Data1Vcto or DataUltVcto reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime Data1Vcto { get; set; }
        public DateTime DataUltVcto { get; set; }
        public int CodigoProponente { get; set; }
        public int CodigoUsuario { get; set; }
        /// <summary>
        /// Each _AM and _AA rate is set on its own; neither is computed from the other.
        /// </summary>
        public double TaxaCL_AM { get; set; }
        public double TaxaCL_AA { get; set; }
        public double TaxaAP_AM { get; set; }
        public double TaxaAP_AA { get; set; }
        public double TaxaNOM_AM { get; set; }
        public double TaxaNOM_AA { get; set; }
        public double TaxaCET_AM { get; set; }
        public double TaxaCET_AA { get; set; }
        public int IDTabela { get; set; }
        public double ValorRefin { get; set; }
        public int CodigoProduto { get; set; }
        public string NumeroOperacaoConsignada { get; set; }
        public string ADE { get; set; }
        public int CodigoModalidade { get; set; }
        public string NumeroAutorizacao { get; set; }
        public string NumeroCompromisso { get; set; }
        /// <summary>
        /// Beneficiarios stays null unless it is assigned.
        /// </summary>
        public OperacaoBenecifiarios Beneficiarios { get; set; }

        #endregion
    }
}
