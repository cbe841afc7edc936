namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma de aplicação dos juros.
    /// </summary>
    public enum ClFmJuros
    {
        F_Exponenc
    }
}
