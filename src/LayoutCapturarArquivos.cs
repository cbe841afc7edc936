using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Captura de um arquivo registrado: grava as linhas e agenda o processamento.
    /// </summary>
    public interface LayoutCapturarArquivos
    {
        void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo);
    }
}
