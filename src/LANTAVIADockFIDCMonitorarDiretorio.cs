using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.Dados;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Scheduled job that lists the JSON files waiting in the folder, registers each as an Arquivo
    /// and queues a CAPTURAR_ARQUIVO_JSON service for it.
    /// </summary>
    class LANTAVIADockFIDCMonitorarDiretorio : BPOServices
    {
        private string _nomeArquivo = string.Empty;

        public bool PermiteReprocessamento
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Serviço acionado apenas via agendamento. Verifica se deve agendar de captura dos arquivos.
        /// </summary>
        /// <param name="pIdServico"></param>
        public void AgendarServico(int pIdServico)
        {
            // Only the DOCK_FIDC installation schedules this scan; any other client sigla returns
            // without scheduling anything.
            if (SiglaCliente.Sigla == SiglaCliente.TipoCliente.DOCK_FIDC)
            {
                //Considera o código da empresa para processar os arquivos (cada instalação pode ter mais de uma empresa)
                string codigoEmpresa = ConfigurationManager.AppSettings["Produto"];

                // Without a "Produto" setting nothing is scheduled; a value that is not an integer
                // makes Convert.ToInt32 throw below.
                if (!string.IsNullOrWhiteSpace(codigoEmpresa))
                {
                    DateTime dtAgendamento;
                    // The time is advanced one minute before taking the date, so a run at 23:59:30
                    // schedules 07:00 of the next day; once 07:00 of that day has passed, the next
                    // day's 07:00 is taken.
                    DateTime dtSistema = DateTime.Now;

                    //Adiciona 1 minuto, para que o Agendador de Serviços não verifique o arquivo enquanto está sendo construído
                    dtSistema = dtSistema.AddMinutes(1);

                    //As 07:00
                    dtAgendamento = Util.Converter.StringToDatetimeISO(dtSistema.ToString("yyyy-MM-dd") + " 07:00:00");
                    if (dtAgendamento <= dtSistema)
                    {
                        dtAgendamento = dtAgendamento.AddDays(1);
                    }

                    //Agenda leitura do diretório
                    BoServicos boServico = new BoServicos();
                    // The company code from "Produto" goes in the back-office argument, which
                    // ProcessarServico later checks against 2.
                    boServico.AgendarServico(TipoServico.CAPTURAR_ARQUIVO_AGUARDANDO,
                                                            0,
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            Convert.ToInt32(codigoEmpresa),
                                                            dtAgendamento,
                                                            string.Empty);

                }
            }
        }

        /// <summary>
        /// Lista os arquivos json do diretório, inclui cada arquivo e agenda a sua captura.
        /// </summary>
        /// <param name="pIdServico"></param>
        public void ProcessarServico(int pIdServico)
        {
            // Loads the service row to get its back-office code and the login used for every file
            // and service queued below.
            BoServicos boServico = new BoServicos();
            Servico servico = boServico.ConsultarServico(pIdServico);

            //Só processar serviços se for para o produto Back
            if (servico.CodigoBackOffice == 2)
            {
                //Considera o diretório de origem para processar os arquivos
                string dirOrigem = Path.Combine(ConfigurationManager.AppSettings["DiretorioProcessamentoArquivos"], TipoArquivo.FIDC_Monetario.ConverterNomePastaArquivo());

                // Path.Combine already appended the folder name, so this check does not catch an
                // empty setting; a null setting makes Path.Combine throw first.
                if (string.IsNullOrWhiteSpace(dirOrigem))
                {
                    throw new Exception("Diretório não parametrizado! Favor cadastrar os parâmetros e tentar novamente!");
                }

                #region Verificar se existe arquivos de Portador e Monetario

                //Lista todos os arquivos para processar em ordem decrescente de nome
                string[] arquivos = Directory.GetFiles(dirOrigem, "*.json", SearchOption.TopDirectoryOnly);

                if (arquivos != null && arquivos.Length > 0)
                {
                    // Ordinal descending sort on the full path, so "b.json" comes before "a.json"
                    // and files are registered in that order.
                    Array.Sort(arquivos, (x, y) => y.CompareTo(x));
                }

                var boArquivos = new BoArquivos();
                var boServicos = new BoServicos();

                // GetFiles never returns null, so an empty folder simply registers nothing.
                foreach (string arquivo in arquivos)
                {
                    TipoArquivo tipoArquivo = TipoArquivo.Desconhecido;

                    // Matching is case-sensitive and requires the word after position 0 of the
                    // full path; "Portador" in upper case stays Desconhecido.
                    if (arquivo.IndexOf("portador") > 0)
                    {
                        tipoArquivo = TipoArquivo.FIDC_Portador;
                    }
                    else if(arquivo.IndexOf("monetario") > 0)
                    {
                        tipoArquivo = TipoArquivo.FIDC_Monetario;
                    }

                    // Files that match neither word are still registered, with
                    // TipoArquivo.Desconhecido.
                    int IdArquivo = boArquivos.IncluirArquivo(tipoArquivo, Path.GetFileName(arquivo), 0, servico.LoginUsuario, string.Empty, string.Empty, string.Empty, string.Empty, null);

                    // The new Arquivo id travels as the first external key, as a string, so the
                    // capture service can find the file.
                    boServicos.IncluirServico(TipoServico.CAPTURAR_ARQUIVO_JSON,
                                              0,
                                              DateTime.Now.Date,
                                              Convert.ToString(IdArquivo),
                                              string.Empty,
                                              string.Empty,
                                              string.Empty,
                                              servico.CodigoBackOffice,
                                              servico.LoginUsuario);
                }

                #endregion
            }
        }
    }
}
