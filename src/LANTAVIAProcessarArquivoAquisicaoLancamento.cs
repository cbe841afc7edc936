using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarArquivoAquisicaoLancamento : ArquivosProcessamento
    {
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOfice, Arquivo pArquivo)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }
    }
}
