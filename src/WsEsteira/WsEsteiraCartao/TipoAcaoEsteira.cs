namespace TELVOVIO.BPOServ.WsEsteiraCartao
{
    /// <summary>
    /// Ação pedida à esteira de propostas de cartão.
    /// </summary>
    public enum TipoAcaoEsteira
    {
        Aprovar,
        Pendenciar,
        Reprovar
    }
}
