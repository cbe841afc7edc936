/*
 * Plain holder for an employer's cut-off day, grace band and due day, all integers, unchecked.
 */
namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Empregador (convênio) do empréstimo.
    /// </summary>
    public class Empregador
    {
        #region Propriedades

        public int DiaCorte { get; set; }
        public int FaixaDeCarencia { get; set; }
        public int DiaVencimento { get; set; }

        #endregion
    }
}
