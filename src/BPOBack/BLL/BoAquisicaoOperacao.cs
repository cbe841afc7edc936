using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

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
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        /// <summary>
        /// Grava o status e a mensagem de uma operação do lote.
        /// </summary>
        public void AtualizarAquisicaoOperacao(int pIdArquivo, int pNumeroLinha, string pNumeroOperacao, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion

        #region Carga do lote

        /// <summary>
        /// Grava as operações lidas do arquivo no lote (AQUISICAO_OPERACAO), numa transação, com o
        /// status de cada uma (Pendente na carga).
        /// </summary>
        public void IncluirAquisicaoOperacao(AquisicaoOperacoes pOperacoes)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                foreach (AquisicaoOperacao objOperacao in pOperacoes)
                {
                    AquisicaoCliente objCliente = objOperacao.DadosCliente;
                    AquisicaoEndereco objEndereco = objCliente.Endereco;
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
                objDados.Confirmar();
            }
        }

        #endregion
    }
}
