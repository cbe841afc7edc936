namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Forma de fechamento da folha de pagamento.
    /// </summary>
    public enum TiposFechamentoFolha
    {
        FixoPorBeneficio
    }
}
