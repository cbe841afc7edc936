namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Faixa de carência em dias.
    /// </summary>
    public class FaixaCarencia
    {
        #region Propriedades

        public short Inicial { get; set; }

        public short Final { get; set; }

        #endregion
    }
}
