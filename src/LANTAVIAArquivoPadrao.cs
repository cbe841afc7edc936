/*
 * Reads a captured file line by line into storage, then moves it out of the input folder. The
 * input folder is the configured DiretorioProcessamentoArquivos plus a subfolder for each file
 * type, and Processados and Erro are created beneath it when missing. Non-blank lines are stored
 * under their physical line number, and the first line is skipped while IgnorarPrimeiraLinha
 * holds. A file of more than one line is then moved to Processados, and a ProcessarArquivos
 * service is scheduled with the same external keys. Any failure moves the file to Erro and
 * rethrows with the line count appended.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using TELVOVIO.Util;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOBack.BLL;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAArquivoPadrao : LayoutCapturarArquivos
    {
        /// <summary>
        /// Defaults to true, so the first line is treated as a header unless a caller turns this
        /// off.
        /// </summary>
        private bool _ignorarPrimeiraLinha = true;

        public bool IgnorarPrimeiraLinha
        {
            get { return _ignorarPrimeiraLinha; }
            set { _ignorarPrimeiraLinha = value; }
        }

        public virtual void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            string strDiretorioArquivos = ConfigurationManager.AppSettings["DiretorioProcessamentoArquivos"];
            strDiretorioArquivos = Path.Combine(strDiretorioArquivos, TiposBack.ConverterNomePastaArquivo(pArquivo.TipoArquivo));

            string strDiretorioProcessados = Path.Combine(strDiretorioArquivos, "Processados");
            string strDiretorioErros = Path.Combine(strDiretorioArquivos, "Erro");

            if (!Directory.Exists(strDiretorioProcessados))
            {
                Directory.CreateDirectory(strDiretorioProcessados);
            }

            if (!Directory.Exists(strDiretorioErros))
            {
                Directory.CreateDirectory(strDiretorioErros);
            }

            // Counts every line read, including blank and skipped ones, so stored numbers match
            // the file's physical lines and the error message shows how far reading got.
            int nrLinha = 0;
            string strNomeArquivoFull = Path.Combine(strDiretorioArquivos, pArquivo.NomeArquivo);

            try
            {
                BoArquivos boArquivo = new BoArquivos();

                using (StreamReader sr = new StreamReader(strNomeArquivoFull, System.Text.Encoding.UTF8))
                {
                    while (sr.Peek() > -1)
                    {
                        nrLinha++;
                        string strConteudoLinha = sr.ReadLine();

                        // Ignora a primeira linha se configurado
                        if (nrLinha <= 1 && IgnorarPrimeiraLinha)
                        {
                            // pula para o proximo.
                            continue;
                        }

                        if (!string.IsNullOrWhiteSpace(strConteudoLinha))
                        {
                            boArquivo.IncluirLinhaArquivo(pArquivo.IdArquivo, nrLinha, strConteudoLinha);
                        }
                    }
                }

                // A file of one line or none, such as a header alone, stays in the input folder
                // and schedules no processing, yet the method still returns normally.
                if (nrLinha > 1)
                {
                    // mover arquivo    
                    File.Move(strNomeArquivoFull, Path.Combine(strDiretorioProcessados, pArquivo.NomeArquivo));

                    // incluir processamento
                    BoServicos objBoServicos = new BoServicos();
                    // Scheduled for today's date, passing on the four external keys, back-office
                    // code and capturing user that this capture received.
                    objBoServicos.IncluirServico(TiposBack.TipoServico.ProcessarArquivos, 0, 
                        DateTime.Now.Date, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, 
                        pCodigoBackOffice, pArquivo.UsuarioCaptura);
                }
            }
            catch (Exception ex)
            {
                // On any failure the file moves to Erro; lines already stored stay stored.
                MoverArquivoErro(strNomeArquivoFull, strDiretorioProcessados, strDiretorioErros, pArquivo.NomeArquivo);
                // Only the message survives; the original exception type and stack are dropped. A
                // failure while reading the seventh line ends with " Linha 7".
                throw new Exception(ex.Message + " Linha " + nrLinha.ToString());
            }

        }

        /// <summary>
        /// Move o arquivo para a pasta Erro de onde estiver (entrada ou Processados), substituindo um de
        /// mesmo nome, para que o erro original da captura não se perca.
        /// </summary>
        protected static void MoverArquivoErro(string pNomeArquivoFull, string pDiretorioProcessados, string pDiretorioErros, string pNomeArquivo)
        {
            // Checks the input path first, then Processados, so a failure after the move (for
            // example while scheduling the service) still finds the file.
            string strOrigem = File.Exists(pNomeArquivoFull) ? pNomeArquivoFull : Path.Combine(pDiretorioProcessados, pNomeArquivo);
            if (File.Exists(strOrigem))
            {
                File.Move(strOrigem, Path.Combine(pDiretorioErros, pNomeArquivo), true);
            }
        }

    }
}
