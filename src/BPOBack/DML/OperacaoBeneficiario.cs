/*
 * Holds the payee of an operation's released amount: who receives it, the bank account it goes to
 * and how much. Every field is a plain settable property with no checks.
 */
using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Beneficiário do valor liberado de uma operação.
    /// </summary>
    public class OperacaoBeneficiario
    {
        #region Propriedades

        public string NumeroOperacao { get; set; }
        public TiposBack.TipoBeneficiario TipoBeneficiario { get; set; }
        public string NomeBeneficiario { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NumeroBanco { get; set; }
        public string NumeroAgencia { get; set; }
        public string NumeroConta { get; set; }
        public string DigitoConta { get; set; }
        public TiposBack.TipoConta TipoConta { get; set; }
        /// <summary>
        /// Valor is a double, so amounts carry binary floating-point rounding.
        /// </summary>
        public double Valor { get; set; }
        public DateTime DataStatus { get; set; }
        public int CodigoLiberacao { get; set; }

        #endregion
    }
}
