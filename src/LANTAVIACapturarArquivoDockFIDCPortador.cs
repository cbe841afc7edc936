/*
 * Splits the file's single JSON array of holder records into one stored line per element, numbered
 * from 1. When anything was stored, the file is moved to "Processados" and a
 * PROCESSAR_ARQUIVO_JSON service is scheduled. A failure inside the try moves the file to "Erro"
 * and rethrows with the number of lines stored before it. An empty file or empty array leaves the
 * file in place with nothing scheduled.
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
    internal class LANTAVIACapturarArquivoDockFIDCPortador : LANTAVIAArquivoPadrao
    {
        public override void CapturarArquivo(int pNrProp, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            //Considera o diretório de origem para processar os arquivos, verifica se o diretório de destino existe, caso contrário cria
            string dirOrigem = ConfigurationManager.AppSettings["DiretorioProcessamentoArquivos"];
            dirOrigem = Path.Combine(dirOrigem, pArquivo.TipoArquivo.ConverterNomePastaArquivo());

            string dirDestino = Path.Combine(dirOrigem, "Processados");
            string dirErro = Path.Combine(dirOrigem, "Erro");

            // Both folders exist before the moves need them; a failure here is outside the try and
            // is not followed by the error move.
            if (!Directory.Exists(dirDestino))
            {
                Directory.CreateDirectory(dirDestino);
            }

            if (!Directory.Exists(dirErro))
            {
                Directory.CreateDirectory(dirErro);
            }

            #region Processamento do arquivo

            int lineCount = 0;

            string nomeArquivo = Path.Combine(dirOrigem, pArquivo.NomeArquivo);

            try
            {
                var boArquivos = new BoArquivos();

                using (StreamReader reader = new StreamReader(nomeArquivo, System.Text.Encoding.UTF8))
                {
                    while (reader.Peek() > -1)
                    {
                        // The whole file is read in one call, so this loop runs at most once.
                        string linha = reader.ReadToEnd();

                        if (!string.IsNullOrWhiteSpace(linha))
                        {
                            // A body that is not a JSON array throws here and reaches the catch
                            // with lineCount still 0; a literal null yields no list and stores
                            // nothing.
                            List<Dock.FIDCPortador> lista = JsonConvert.DeserializeObject<List<Dock.FIDCPortador>>(linha);

                            if (lista != null && lista.Count > 0)
                            {
                                foreach(Dock.FIDCPortador fidcPortador in lista)
                                {
                                    string content = JsonConvert.SerializeObject(fidcPortador);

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
            catch(Exception ex)
            {
                //Mover o arquivo para a pasta Erro
                MoverArquivoErro(nomeArquivo, dirDestino, dirErro, pArquivo.NomeArquivo);

                // Only the message is kept, with the stored count appended, e.g. "... Linha 2"
                // when the third element failed.
                throw new Exception(ex.Message + " Linha " + lineCount.ToString());
            }

            #endregion
        }
    }
}
