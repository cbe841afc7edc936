namespace TELVOVIO.Calc
{
    /// <summary>
    /// Origem do valor das parcelas.
    /// </summary>
    public enum ClTpValor
    {
        F_Inf
    }
}
