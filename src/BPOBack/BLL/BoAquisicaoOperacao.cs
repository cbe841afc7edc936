/*
 * Moves a batch of acquired operations between the AQUISICAO_OPERACAO table and AquisicaoOperacao
 * objects, each holding its client and address. IncluirAquisicaoOperacao writes the whole batch of
 * a file in one transaction, ConsultarAquisicaoLote reads it back in line order, and
 * AtualizarAquisicaoOperacao records the outcome of one line, keyed by file id and line number.
 * Enums are stored as their integer values and read back by casting, and missing dates and amounts
 * read back as DateTime.MinValue and 0.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.Util;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Operações adquiridas, por lote (arquivo).
    /// </summary>
    public class BoAquisicaoOperacao
    {
        #region Metodos

        /// <summary>
        /// Operações do lote do arquivo.
        /// </summary>
        public AquisicaoOperacoes ConsultarAquisicaoLote(int pIdArquivo)
        {
            // Ordered by line number so the list follows the file; a file with no rows yields an
            // empty collection, not null.
            DataTable dtLote = AcessoDados.ConsultarDataSet("SELECT * FROM AQUISICAO_OPERACAO WHERE AQIDARQ = @p0 ORDER BY AQNRLINHA", pIdArquivo).Tables[0];

            AquisicaoOperacoes objOperacoes = new AquisicaoOperacoes();
            foreach (DataRow drLinha in dtLote.Rows)
            {
                AquisicaoOperacao objOperacao = new AquisicaoOperacao();
                objOperacao.IDArquivo = Convert.ToInt32(drLinha["AQIDARQ"]);
                objOperacao.NumeroLinha = Convert.ToInt32(drLinha["AQNRLINHA"]);
                // The status is stored as the enum's integer, and the cast accepts any number, so
                // an unknown code becomes an undefined enum value rather than an error.
                objOperacao.StatusProcessamento = (TiposBack.StatusProcessamento)Convert.ToInt32(drLinha["AQSTATUS"]);
                objOperacao.NumeroOperacao = Convert.ToString(drLinha["AQNROPER"]);
                objOperacao.CodigoEmpregador = Converter.NullToInt32Zero(drLinha["AQCODEMP"]);
                objOperacao.CodigoOrgao = Converter.NullToInt32Zero(drLinha["AQCODORGAO"]);
                objOperacao.CodigoLoja = Converter.NullToInt32Zero(drLinha["AQCODLOJA"]);
                objOperacao.CodigoProduto = Converter.NullToInt32Zero(drLinha["AQCODPROD"]);
                // Dates and amounts go through Data and Numero, which turn a database null into
                // DateTime.MinValue or 0 instead of throwing.
                objOperacao.DataBase = Data(drLinha["AQDTBASE"]);
                objOperacao.Data1Vcto = Data(drLinha["AQDT1VCTO"]);
                objOperacao.Prazo = Converter.NullToInt32Zero(drLinha["AQPRAZO"]);
                objOperacao.TaxaCL = Numero(drLinha["AQTXCL"]);
                objOperacao.ValorParcela = Numero(drLinha["AQVLRPARC"]);
                objOperacao.ValorFinanciado = Numero(drLinha["AQVLRFIN"]);
                objOperacao.ValorLiquidoCliente = Numero(drLinha["AQVLRLIQCLI"]);
                objOperacao.ValorIOF = Numero(drLinha["AQVLRIOF"]);
                objOperacao.ValorTC = Numero(drLinha["AQVLRTC"]);
                // Convert.ToString turns a database null into an empty string, so text fields are
                // never null after loading.
                objOperacao.NumeroAutorizacao = Convert.ToString(drLinha["AQNRAUTORIZ"]);
                objOperacao.NumeroCompromisso = Convert.ToString(drLinha["AQNRCOMPROM"]);

                AquisicaoCliente objCliente = new AquisicaoCliente();
                objCliente.CPF = Convert.ToString(drLinha["AQCPF"]);
                objCliente.Nome = Convert.ToString(drLinha["AQNOME"]);
                objCliente.Matricula = Convert.ToString(drLinha["AQMATRICULA"]);
                objCliente.DataDeNascimento = Data(drLinha["AQDTNASC"]);
                // Sex and marital status pass through Converter.NullToInt32Zero before the cast,
                // and whatever integer results is cast without checking that the enum defines it.
                objCliente.Sexo = (TiposBack.Sexo)Converter.NullToInt32Zero(drLinha["AQSEXO"]);
                objCliente.EstadoCivil = (TiposBack.EstadoCivil)Converter.NullToInt32Zero(drLinha["AQESTCIVIL"]);
                objCliente.RG = Convert.ToString(drLinha["AQRG"]);
                objCliente.DataEmissao = Data(drLinha["AQDTEMISRG"]);
                objCliente.OrgaoEmissor = Convert.ToString(drLinha["AQORGEMIS"]);
                objCliente.UFRG = Convert.ToString(drLinha["AQUFRG"]);
                objCliente.Naturalidade = Convert.ToString(drLinha["AQNATURAL"]);
                objCliente.NaturalidadeUF = Convert.ToString(drLinha["AQUFNATURAL"]);
                objCliente.NomeMae = Convert.ToString(drLinha["AQNOMEMAE"]);
                objCliente.Renda = Numero(drLinha["AQRENDA"]);
                objCliente.Email = Convert.ToString(drLinha["AQEMAIL"]);
                objCliente.Banco = Convert.ToString(drLinha["AQBANCO"]);
                objCliente.Agencia = Convert.ToString(drLinha["AQAGENCIA"]);
                objCliente.Conta = Convert.ToString(drLinha["AQCONTA"]);
                objCliente.DVConta = Convert.ToString(drLinha["AQDVCONTA"]);
                // The address sits in the same row as the client and is built as a nested object,
                // mirroring the columns written by IncluirAquisicaoOperacao.
                objCliente.Endereco = new AquisicaoEndereco
                {
                    CEP = Convert.ToString(drLinha["AQCEP"]),
                    Logradouro = Convert.ToString(drLinha["AQEND"]),
                    Numero = Convert.ToString(drLinha["AQNREND"]),
                    Complemento = Convert.ToString(drLinha["AQCMPLTO"]),
                    Bairro = Convert.ToString(drLinha["AQBAIRRO"]),
                    Cidade = Convert.ToString(drLinha["AQCIDADE"]),
                    UF = Convert.ToString(drLinha["AQUF"])
                };
                objOperacao.DadosCliente = objCliente;
                // Each operation keeps its line number, which AtualizarAquisicaoOperacao later
                // uses to record the outcome of that line.
                objOperacoes.Add(objOperacao);
            }
            return objOperacoes;
        }

        /// <summary>
        /// Grava o status e a mensagem de uma operação do lote.
        /// </summary>
        public void AtualizarAquisicaoOperacao(int pIdArquivo, int pNumeroLinha, string pNumeroOperacao, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            // Only status and message change; the row is found by file id and line number, the
            // same pair that orders the batch.
            AcessoDados.ExecutarComando("UPDATE AQUISICAO_OPERACAO SET AQSTATUS = @p0, AQMSG = @p1 WHERE AQIDARQ = @p2 AND AQNRLINHA = @p3",
                (int)pStatus, pMensagem, pIdArquivo, pNumeroLinha);
        }

        /// <summary>
        /// Maps a database null to DateTime.MinValue; any other value goes through
        /// Convert.ToDateTime.
        /// </summary>
        private static DateTime Data(object pValor)
        {
            return pValor == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pValor);
        }

        /// <summary>
        /// Maps a database null to 0, so a stored 0 and a missing amount look the same afterwards.
        /// </summary>
        private static double Numero(object pValor)
        {
            return pValor == DBNull.Value ? 0 : Convert.ToDouble(pValor);
        }

        #endregion

        #region Carga do lote

        /// <summary>
        /// Grava as operações lidas do arquivo no lote (AQUISICAO_OPERACAO), numa transação, com o
        /// status de cada uma (Pendente na carga).
        /// </summary>
        public void IncluirAquisicaoOperacao(AquisicaoOperacoes pOperacoes)
        {
            // One connection and transaction serve the whole batch: if any insert throws,
            // Confirmar is never reached and the batch is not confirmed.
            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                foreach (AquisicaoOperacao objOperacao in pOperacoes)
                {
                    AquisicaoCliente objCliente = objOperacao.DadosCliente;
                    AquisicaoEndereco objEndereco = objCliente.Endereco;
                    // The 45 values are bound by position to @p0..@p44, so adding a column means
                    // adding it to the column list, the VALUES list and this argument list at the
                    // same place. Enums are written as integers, matching the casts in
                    // ConsultarAquisicaoLote.
                    objDados.Executar("INSERT INTO AQUISICAO_OPERACAO (AQIDARQ, AQNRLINHA, AQSTATUS, AQNROPER, AQCODEMP, AQCODORGAO, AQCODLOJA, AQCODPROD, " +
                        "AQDTBASE, AQDT1VCTO, AQPRAZO, AQTXCL, AQVLRPARC, AQVLRFIN, AQVLRLIQCLI, AQVLRIOF, AQVLRTC, AQNRAUTORIZ, AQNRCOMPROM, " +
                        "AQCPF, AQNOME, AQMATRICULA, AQDTNASC, AQSEXO, AQESTCIVIL, AQRG, AQDTEMISRG, AQORGEMIS, AQUFRG, AQNATURAL, AQUFNATURAL, " +
                        "AQNOMEMAE, AQRENDA, AQEMAIL, AQBANCO, AQAGENCIA, AQCONTA, AQDVCONTA, AQCEP, AQEND, AQNREND, AQCMPLTO, AQBAIRRO, AQCIDADE, AQUF) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, " +
                        "@p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35, @p36, @p37, @p38, @p39, @p40, @p41, @p42, @p43, @p44)",
                        objOperacao.IDArquivo, objOperacao.NumeroLinha, (int)objOperacao.StatusProcessamento, objOperacao.NumeroOperacao,
                        objOperacao.CodigoEmpregador, objOperacao.CodigoOrgao, objOperacao.CodigoLoja, objOperacao.CodigoProduto,
                        objOperacao.DataBase, objOperacao.Data1Vcto, objOperacao.Prazo, objOperacao.TaxaCL, objOperacao.ValorParcela,
                        objOperacao.ValorFinanciado, objOperacao.ValorLiquidoCliente, objOperacao.ValorIOF, objOperacao.ValorTC,
                        objOperacao.NumeroAutorizacao, objOperacao.NumeroCompromisso,
                        objCliente.CPF, objCliente.Nome, objCliente.Matricula, objCliente.DataDeNascimento, (int)objCliente.Sexo, (int)objCliente.EstadoCivil,
                        objCliente.RG, objCliente.DataEmissao, objCliente.OrgaoEmissor, objCliente.UFRG, objCliente.Naturalidade, objCliente.NaturalidadeUF,
                        objCliente.NomeMae, objCliente.Renda, objCliente.Email, objCliente.Banco, objCliente.Agencia, objCliente.Conta, objCliente.DVConta,
                        objEndereco.CEP, objEndereco.Logradouro, objEndereco.Numero, objEndereco.Complemento, objEndereco.Bairro, objEndereco.Cidade, objEndereco.UF);
                }
                // Commits only after every operation of the batch was inserted.
                objDados.Confirmar();
            }
        }

        #endregion
    }
}
