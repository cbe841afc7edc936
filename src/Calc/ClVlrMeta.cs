namespace TELVOVIO.Calc
{
    /// <summary>
    /// Valor meta do cálculo.
    /// </summary>
    public enum ClVlrMeta
    {
        F_F
    }
}
