/*
 * Holds an employer's TipoDiaVencimento, DiaCorte and FaixaDeCarencia as plain properties, with no
 * checks on their ranges.
 */
namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Empregador (convênio) do cartão.
    /// </summary>
    public class Empregador
    {
        #region Propriedades

        public string TipoDiaVencimento { get; set; }
        public int DiaCorte { get; set; }
        public int FaixaDeCarencia { get; set; }

        #endregion
    }
}
