namespace TELVOVIO.BPOContabil.DML
{
    /// <summary>
    /// Situação de uma data contábil; o valor é a letra gravada em CONTABIL_DATA.CDSITUACAO.
    /// </summary>
    public enum StatusDataContabil
    {
        Aberta = 'A',
        PreFechada = 'P',
        Fechada = 'F'
    }
}
