namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Clientes do back office de empréstimo.
    /// </summary>
    public class BoCliente
    {
    }
}
