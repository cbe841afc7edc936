namespace TELVOVIO.BPOServ.WsEsteiraEmprestimo
{
    /// <summary>
    /// Ação pedida à esteira de propostas de empréstimo.
    /// </summary>
    public enum TipoAcaoEsteira
    {
        Aprovar,
        Pendenciar,
        Reprovar
    }
}
