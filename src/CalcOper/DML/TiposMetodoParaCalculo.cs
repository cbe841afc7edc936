namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Método de cálculo dos juros da tabela.
    /// </summary>
    public enum TiposMetodoParaCalculo
    {
        ProRata
    }
}
