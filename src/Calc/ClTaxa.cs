namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma de cálculo da taxa.
    /// </summary>
    public enum ClTaxa
    {
        F_F
    }
}
