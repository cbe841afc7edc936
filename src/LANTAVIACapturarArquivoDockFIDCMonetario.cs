/*
 * Splits a JSON array of monetary records into one stored line per element, numbered from 1 in
 * array order under the file's id. The file is named in pArquivo and is read from the configured
 * processing folder for its type. When at least one line was stored, the file is moved to the
 * "Processados" subfolder and a PROCESSAR_ARQUIVO_JSON service is scheduled with the same external
 * keys, so the lines are processed in a later run. A failure inside the try sends the file to
 * "Erro" through MoverArquivoErro and rethrows with the count stored so far. An empty file or
 * empty array stores nothing, leaves the file in place and schedules nothing.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.Dados;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace TELVOVIO.BPOServ
{
    internal class LANTAVIACapturarArquivoDockFIDCMonetario : LANTAVIAArquivoPadrao
    {
        /// <summary>
        /// Método padrão para captura de arquivos json
        /// </summary>
        /// <param name="pNrProp"></param>
        /// <param name="pChaveExterna"></param>
        /// <param name="pChaveExterna2"></param>
        /// <param name="pChaveExterna3"></param>
        /// <param name="pChaveExterna4"></param>
        /// <param name="pCodigoBackOffice"></param>
        /// <param name="pArquivo"></param>
        public override void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            //Considera o diretório de origem para processar os arquivos, verifica se o diretório de destino existe, caso contrário cria
            string dirOrigem = ConfigurationManager.AppSettings["DiretorioProcessamentoArquivos"];
            // These folder steps run before the try, so a missing setting or a folder that cannot
            // be created throws without the file being moved to "Erro".
            dirOrigem = Path.Combine(dirOrigem, pArquivo.TipoArquivo.ConverterNomePastaArquivo());

            string dirDestino = Path.Combine(dirOrigem, "Processados");
            string dirErro = Path.Combine(dirOrigem, "Erro");

            if (!Directory.Exists(dirDestino))
            {
                Directory.CreateDirectory(dirDestino);
            }

            if (!Directory.Exists(dirErro))
            {
                Directory.CreateDirectory(dirErro);
            }

            #region Processamento do arquivo

            // Declared outside the try so the catch can report progress: if the fourth element
            // fails to store, the message ends in " Linha 3".
            int lineCount = 0;

            string nomeArquivo = Path.Combine(dirOrigem, pArquivo.NomeArquivo);

            try
            {
                var boArquivos = new BoArquivos();

                using (StreamReader reader = new StreamReader(nomeArquivo, System.Text.Encoding.UTF8))
                {
                    while (reader.Peek() > -1)
                    {
                        // ReadToEnd consumes the whole stream, so the loop body runs at most once
                        // and the file must hold a single JSON array rather than one record per
                        // line.
                        string linha = reader.ReadToEnd();

                        if (!string.IsNullOrWhiteSpace(linha))
                        {
                            List<Dock.FIDCMonetario> lista = JsonConvert.DeserializeObject<List<Dock.FIDCMonetario>>(linha);

                            if (lista != null && lista.Count > 0)
                            {
                                foreach (Dock.FIDCMonetario fidcMonetario in lista)
                                {
                                    // Each element is serialized again on its own, so the stored
                                    // content is a standalone JSON object that the processing step
                                    // can deserialize by itself.
                                    string content = JsonConvert.SerializeObject(fidcMonetario);

                                    lineCount += 1;

                                    boArquivos.IncluirLinhaArquivo(pArquivo.IdArquivo, lineCount, content);
                                }
                            }
                        }
                    }
                }

                if (lineCount > 0)
                {
                    //Mover o arquivo para a pasta Processados
                    File.Move(nomeArquivo, Path.Combine(dirDestino, pArquivo.NomeArquivo));

                    //Agendar a leitura das linhas, agendando o próximo serviço
                    new BoServicos().IncluirServico(TipoServico.PROCESSAR_ARQUIVO_JSON,
                                        0,
                                        DateTime.Now.Date,
                                        pChaveExterna,
                                        pChaveExterna2,
                                        pChaveExterna3,
                                        pChaveExterna4,
                                        pCodigoBackOffice,
                                        pArquivo.UsuarioCaptura);
                }
            }
            catch (Exception ex)
            {
                //Mover o arquivo para a pasta Erro
                MoverArquivoErro(nomeArquivo, dirDestino, dirErro, pArquivo.NomeArquivo);

                throw new Exception(ex.Message + " Linha " + lineCount.ToString());
            }

            #endregion
        }
    }
}
