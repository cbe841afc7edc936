namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma dos juros da operação: base de dias, forma, regime e periodicidade.
    /// </summary>
    public class Juros
    {
        #region Propriedades

        public ClBaseClcJr BaseClc { get; set; }

        public ClFmJuros FmJuros { get; set; }

        public TpJrSC TpSC { get; set; }

        public ClPerJr TpPer { get; set; }

        #endregion
    }
}
