/*
 * Runs a capture service by loading the service record, reading the file id from its first
 * external key, and handing the file to the capture handler chosen for its type. The file's
 * processing status is opened before capture and closed as success or error afterwards, so capture
 * failures are recorded on the file instead of being thrown.
 */
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAArquivosCapturar : BPOServices
    {
        public bool PermiteReprocessamento
        {
            get
            {
                // Reports that a capture service cannot be reprocessed.
                return false;
            }
        }

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BoArquivos boArquivo = new BoArquivos();
            BoServicos boServico = new BoServicos();
            Servico objServico = boServico.ConsultarServico(pIdServico);

            // ChaveExterna must hold a numeric file id; a non-numeric key throws here before
            // anything is recorded. If no file is found, the service ends without doing anything.
            Arquivo objArquivo = boArquivo.ConsultarArquivo(Convert.ToInt32(objServico.ChaveExterna));

            if (objArquivo != null)
            {
                CapturarArquivo(objServico.ChaveExterna, objServico.ChaveExterna2, objServico.ChaveExterna3, objServico.ChaveExterna4, objServico.CodigoBackOffice, objArquivo);
            }
        }

        private void CapturarArquivo(string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            LayoutCapturarArquivos objArquivoCaptura = LANTAVIAArquivos.CriarObjetoArquivoCaptura(pArquivo.TipoArquivo);
            if (objArquivoCaptura != null)
            {
                BoArquivos boArquivo = new BoArquivos();

                boArquivo.IniciarProcessamento(pArquivo.IdArquivo, "Captura iniciada");

                try
                {
                    // The proposal number is passed as 0.
                    objArquivoCaptura.CapturarArquivo(0, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pArquivo);

                    // finaliza o processamento
                    boArquivo.FinalizarProcessamento(pArquivo.IdArquivo, TiposBack.StatusProcessamento.Sucesso, "Capturado com sucesso!");
                }
                catch (Exception ex)
                {
                    boArquivo.FinalizarProcessamento(pArquivo.IdArquivo, TiposBack.StatusProcessamento.Erro, string.Format("ERRO: {0}", ex.Message));
                }
            }

        }

    }
}
