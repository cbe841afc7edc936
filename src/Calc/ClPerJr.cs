namespace TELVOVIO.Calc
{
    /// <summary>
    /// Periodicidade da taxa de juros.
    /// </summary>
    public enum ClPerJr
    {
        F_Mensal
    }
}
