namespace TELVOVIO.BPOContabil.DML
{
    /// <summary>
    /// Tipo de evento contábil (CONTABIL_EVENTO.EVCODEVT), cada um com suas contas de débito e crédito.
    /// </summary>
    public enum TipoEventoContabil
    {
        OperacaoIncluida = 1,
        MovimentoParcela = 2,
        ParcelaCedida = 3,
        ParcelaRecomprada = 4
    }
}
