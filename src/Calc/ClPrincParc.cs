namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma de cálculo do principal das parcelas.
    /// </summary>
    public enum ClPrincParc
    {
        F_F
    }
}
