namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Contrato de um serviço agendado: o agendador cria o handler pelo tipo, chama
    /// ProcessarServico e depois AgendarServico.
    /// </summary>
    public interface BPOServices
    {
        bool PermiteReprocessamento { get; }

        void AgendarServico(int pIdServico);

        void ProcessarServico(int pIdServico);
    }
}
