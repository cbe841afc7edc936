using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Processamento das linhas capturadas de um arquivo, conforme o seu tipo.
    /// </summary>
    public interface ArquivosProcessamento
    {
        void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo);
    }
}
