namespace TELVOVIO.Calc
{
    /// <summary>
    /// Base de dias para o cálculo dos juros.
    /// </summary>
    public enum ClBaseClcJr
    {
        F_252DU,
        F_360EU
    }
}
