/*
 * Delegates to BoConciliacao.CapturarArquivoPagamento with the service id alone, ignoring the
 * file's lines and keys.
 */
using TELVOVIO.BPOBack.DML;
using System;
using TELVOVIO.BPOBack.BLL;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarEmpregadorConciliacao : ArquivosProcessamento
	{
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            BoConciliacao bo = new BoConciliacao();

            try
            {
                bo.CapturarArquivoPagamento(pIdServico);
            }
            catch (Exception ex)
            {
                // Only the inner message is kept; its exception type and stack trace are lost.
                throw new Exception("Erro no processamento do arquivo: " + ex.Message);
            }
        }
    }
}
