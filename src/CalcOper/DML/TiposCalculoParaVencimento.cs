namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Regra de cálculo do primeiro vencimento.
    /// </summary>
    public enum TiposCalculoParaVencimento
    {
        D15A30
    }
}
