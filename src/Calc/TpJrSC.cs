namespace TELVOVIO.Calc
{
    /// <summary>
    /// Regime de juros.
    /// </summary>
    public enum TpJrSC
    {
        F_Simples
    }
}
