/*
 * Reads back the lines stored for a monetary file, deserializes each into a record and inserts it
 * through BoDock, then records a per-line status and message with FinalizarProcessamentoLinha.
 * Lines are handled in the order ConsultarDetalheArquivo returns them. A failed parse or blank cpf
 * gets the invalid-layout Erro, a SQLite failure gets an Erro naming the numero_controle, and a
 * completed insert gets Sucesso. The line number stored at capture goes to both the insert and the
 * status, tying the two to the same line.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarArquivoDockFIDCMonetario : ArquivosProcessamento
    {
        /// <summary>
        /// Processar o json do arquivo
        /// </summary>
        /// <param name="pIdServico"></param>
        /// <param name="pChaveExterna"></param>
        /// <param name="pChaveExterna2"></param>
        /// <param name="pChaveExterna3"></param>
        /// <param name="pChaveExterna4"></param>
        /// <param name="pCodigoBackOffice"></param>
        /// <param name="pArquivo"></param>
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            // One instance of each serves every line of the file.
            var boArquivos = new BoArquivos();
            var boDock = new BoDock();

            // An empty list means no line gets any status.
            List<LinhaArquivo> linhasArquivo = boArquivos.ConsultarDetalheArquivo(pArquivo.IdArquivo);

            // Each line is finished on its own; nothing here undoes statuses already written for
            // earlier lines when a later line stops the loop.
            foreach (LinhaArquivo lArquivo in linhasArquivo)
            {
                // A line whose JSON does not parse is left null and gets the invalid layout status
                // below; the remaining lines go on.
                Dock.FIDCMonetario fidcMonetario = null;
                try
                {
                    // A JSON literal null returns null without throwing and takes the same
                    // invalid-layout path; exceptions other than JsonException are not caught and
                    // end the file.
                    fidcMonetario = JsonConvert.DeserializeObject<Dock.FIDCMonetario>(lArquivo.Conteudo);
                }
                catch (JsonException)
                {
                }

                // A blank cpf is treated like unparsable JSON, so a record whose cpf is only
                // spaces parses but still gets "Layout inválido".
                if (fidcMonetario != null && !string.IsNullOrWhiteSpace(fidcMonetario.cpf))
                {
                    // The insert is stamped with today's date at midnight, e.g. a run at 14:35
                    // stores that day at 00:00.
                    try
                    {
                        // Only SqliteException is caught; any other exception from this insert ends
                        // the whole file.
                        boDock.IncluirLinhaDockMonetario(
                                                         pArquivo.IdArquivo,
                                                         lArquivo.NrLinha,
                                                         DateTime.Now.Date,
                                                         fidcMonetario.cpf,
                                                         fidcMonetario.tipo_documento,
                                                         fidcMonetario.numero_controle,
                                                         fidcMonetario.valor,
                                                         fidcMonetario.valor_futuro,
                                                         fidcMonetario.valor_cessao,
                                                         fidcMonetario.data_originacao,
                                                         fidcMonetario.data_primeiraparcela,
                                                         fidcMonetario.data_ultimaparcela,
                                                         fidcMonetario.numero_parcelas,
                                                         fidcMonetario.valor_parcelas,
                                                         fidcMonetario.data_emissao,
                                                         fidcMonetario.vencimento,
                                                         fidcMonetario.valor_iof,
                                                         fidcMonetario.taxajuros_remuneratorios,
                                                         fidcMonetario.taxajuros_mora,
                                                         fidcMonetario.multa,
                                                         fidcMonetario.taxajuros_mensal,
                                                         fidcMonetario.taxajuros_anual,
                                                         fidcMonetario.cet_mensal,
                                                         fidcMonetario.cet_anual,
                                                         fidcMonetario.carencia_dias,
                                                         fidcMonetario.nome_estabelecimento);
                    }
                    catch (SqliteException ex)
                    {
                        // 1555 and 2067 are the SQLite primary-key and unique-constraint
                        // violations, reported as an already-captured numero_controle.
                        if (ex.SqliteExtendedErrorCode == 1555 || ex.SqliteExtendedErrorCode == 2067)
                        {
                            // fidcMonetario is non-null here because the branch required it, so
                            // reading numero_controle for the message cannot fail on it.
                            boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                                    lArquivo.NrLinha,
                                                                    TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Erro,
                                                                    "Violação de chave primária! Verificar se arquivo já foi capturado, ou se número controle (" + fidcMonetario.numero_controle + ") já foi capturado em outro arquivo.");
                        }
                        else
                        {
                            // Other SQLite errors keep the driver's message after the
                            // numero_controle, so the stored text shows the underlying cause.
                            boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                                    lArquivo.NrLinha,
                                                                    TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Erro,
                                                                    "Erro durante captura do movimento (" + fidcMonetario.numero_controle + "): " + ex.Message);
                        }

                        // Skips the Sucesso status below, so a line that failed its insert ends
                        // with only this Erro.
                        continue;
                    }

                    // Reached only when the insert returned without throwing.
                    boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                            lArquivo.NrLinha,
                                                            TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Sucesso,
                                                            "Monetário importado com sucesso!");
                }
                else
                {
                    // A parse failure and a parsed record without cpf both end here with the same
                    // message, so the status does not tell them apart.
                    boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                            lArquivo.NrLinha,
                                                            TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Erro,
                                                            "Layout inválido! Não foi possível converter o JSON!");
                }
            }
        }
    }
}
