namespace TELVOVIO.Calc
{
    /// <summary>
    /// Forma de cálculo das parcelas.
    /// </summary>
    public enum ClParcela
    {
        F_DFIXAS
    }
}
