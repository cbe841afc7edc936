/*
 * Runs the import handler that matches an uploaded file's type and records the outcome on the
 * file. ProcessarServico reads the service record and loads the file whose id is the service's
 * ChaveExterna, then passes all four keys and the back-office code on. ProcessarArquivo gets a
 * handler from LANTAVIAArquivos for the file type, marks the file as started, and runs it. It then
 * finishes the file as success, or as error with the exception message.
 */
using System;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAArquivosProcessar : BPOServices
    {
        #region BPOServices Members

        /// <summary>
        /// Returns false, so a service of this kind is declared as not reprocessable.
        /// </summary>
        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        /// <summary>
        /// Has an empty body, so scheduling this service does no work here.
        /// </summary>
        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BPOBack.BLL.BoArquivos boArquivos = new BPOBack.BLL.BoArquivos();

            BPOBack.DML.Servico servico = new BPOBack.BLL.BoServicos().ConsultarServico(pIdServico);
            BPOBack.DML.Arquivo arquivoImportacao = boArquivos.ConsultarArquivo(Convert.ToInt32(servico.ChaveExterna));

            // A missing file ends the service silently, without touching any status.
            if (arquivoImportacao != null)
            {
                ProcessarArquivo(servico.IDServico, servico.ChaveExterna, servico.ChaveExterna2, servico.ChaveExterna3, servico.ChaveExterna4, servico.CodigoBackOffice, arquivoImportacao);
            }
        }

        #endregion

        private void ProcessarArquivo(int pIDServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, BPOBack.DML.Arquivo pArquivo)
        {
            // A file type with no handler yields null, and the file is then left as it was, not
            // started or finished.
            ArquivosProcessamento arquivoProcessamento = LANTAVIAArquivos.CriarObjetoArquivoProcessamento(pArquivo.TipoArquivo);

            if (arquivoProcessamento != null)
            {
                BPOBack.BLL.BoArquivos boArquivos = new BPOBack.BLL.BoArquivos();
                // Marking the start happens outside the try, so a failure here propagates to the
                // caller and the file is not finished.
                boArquivos.IniciarProcessamento(pArquivo.IdArquivo, "Processamento iniciado");

                try
                {
                    arquivoProcessamento.ProcessarArquivo(pIDServico, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pArquivo);
                    boArquivos.FinalizarProcessamento(pArquivo.IdArquivo, BPOBack.DML.TiposBack.StatusProcessamento.Sucesso, "Processado com sucesso!");
                }
                catch (Exception ex)
                {
                    // Any handler exception is caught and stored on the file as an error, so the
                    // service itself returns normally.
                    boArquivos.FinalizarProcessamento(pArquivo.IdArquivo, BPOBack.DML.TiposBack.StatusProcessamento.Erro, string.Format("ERRO: {0}", ex.Message));
                }
            }
        }
    }
}
