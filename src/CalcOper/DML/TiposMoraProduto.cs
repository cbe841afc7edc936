namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Tratamento da mora do produto.
    /// </summary>
    public enum TiposMoraProduto
    {
        SalvarMoraRebate
    }
}
