/*
 * Reads back the lines stored for a holder file, deserializes each into a holder record and
 * inserts it through BoDock, then marks the line Sucesso or Erro with FinalizarProcessamentoLinha.
 * Lines that fail to parse or lack cpf get the invalid-layout Erro, and the loop moves on. The
 * insert has no catch, so any exception it throws leaves the method at that line. Earlier lines
 * keep their statuses, while that line and the ones after it get none.
 */
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarArquivoDockFIDCPortador : ArquivosProcessamento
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
            // Used both for reading the lines and for every status.
            var boArquivos = new BoArquivos();

            // An empty list means the loop does nothing and no status is written.
            List<LinhaArquivo> linhasArquivo = boArquivos.ConsultarDetalheArquivo(pArquivo.IdArquivo);

            // Lines are handled in the order returned, with one insert and one status each.
            foreach (LinhaArquivo lArquivo in linhasArquivo)
            {
                // Starts null so that a caught JsonException leaves nothing usable and the cpf
                // check below fails.
                Dock.FIDCPortador fidcPortador = null;
                try
                {
                    // A literal null returns null without throwing; exceptions other than
                    // JsonException propagate and end the file.
                    fidcPortador = JsonConvert.DeserializeObject<Dock.FIDCPortador>(lArquivo.Conteudo);
                }
                catch (JsonException)
                {
                }

                // A line without cpf, or whose JSON does not parse, counts as an invalid layout.
                if (fidcPortador != null && !string.IsNullOrWhiteSpace(fidcPortador.cpf))
                {
                    // A new instance is made for each valid line, unlike the single file-wide
                    // instance in the monetary processing.
                    BoDock boDock = new BoDock();

                    // The capture line number and today's date without time go in with every
                    // field, e.g. a run at 09:10 stores that day at 00:00.
                    boDock.IncluirLinhaDockPortador(
                                                    pArquivo.IdArquivo,
                                                    lArquivo.NrLinha,
                                                    DateTime.Now.Date,
                                                    fidcPortador.cpf,
                                                    fidcPortador.uf,
                                                    fidcPortador.nome,
                                                    fidcPortador.estado_civil,
                                                    fidcPortador.sexo,
                                                    fidcPortador.nacionalidade,
                                                    fidcPortador.nome_mae,
                                                    fidcPortador.nome_pai,
                                                    fidcPortador.data_nascimento,
                                                    fidcPortador.naturalidade,
                                                    fidcPortador.uf_naturalidade,
                                                    fidcPortador.profissao,
                                                    fidcPortador.renda,
                                                    fidcPortador.nome_empresa,
                                                    fidcPortador.ddd_residencial,
                                                    fidcPortador.telefone_residencial,
                                                    fidcPortador.ddd_celular,
                                                    fidcPortador.telefone_celular,
                                                    fidcPortador.email,
                                                    fidcPortador.tipo_documento,
                                                    fidcPortador.numero_documento,
                                                    fidcPortador.orgao_emissor,
                                                    fidcPortador.data_emissao,
                                                    fidcPortador.uf_emissao,
                                                    fidcPortador.logradouro,
                                                    fidcPortador.numero,
                                                    fidcPortador.complemento,
                                                    fidcPortador.bairro,
                                                    fidcPortador.cidade,
                                                    fidcPortador.data_vencimento_cartao,
                                                    fidcPortador.numero_cartao,
                                                    fidcPortador.limite_global);

                    // Written only after the insert returned, so an insert that throws leaves this
                    // line without a status.
                    boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                            lArquivo.NrLinha,
                                                            TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Sucesso,
                                                            "Portador importado com sucesso!");
                }
                else
                {
                    // A parsed record with a blank cpf gets the same message as unparsable JSON.
                    boArquivos.FinalizarProcessamentoLinha(pArquivo.IdArquivo,
                                                            lArquivo.NrLinha,
                                                            TELVOVIO.BPOBack.DML.TiposBack.StatusProcessamento.Erro,
                                                            "Layout inválido! Não foi possível converter o JSON!");

                    // An invalid line does not stop the lines after it.
                    continue;
                }
            }
        }
    }
}
