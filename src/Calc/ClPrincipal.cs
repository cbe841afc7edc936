namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma de cálculo do principal da operação.
    /// </summary>
    public enum ClPrincipal
    {
        F_DLC
    }
}
