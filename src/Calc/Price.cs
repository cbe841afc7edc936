namespace TELVOVIO.Calc
{
    /// <summary>
    /// Sistema de amortização Price, passado a CalcOper.L_ClcPrJr.
    /// </summary>
    public class Price
    {
    }
}
