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
            DataTable dtLote = AcessoDados.ConsultarDataSet("SELECT * FROM AQUISICAO_OPERACAO WHERE AQIDARQ = @p0 ORDER BY AQNRLINHA", pIdArquivo).Tables[0];

            AquisicaoOperacoes objOperacoes = new AquisicaoOperacoes();
            foreach (DataRow drLinha in dtLote.Rows)
            {
                AquisicaoOperacao objOperacao = new AquisicaoOperacao();
                objOperacao.IDArquivo = Convert.ToInt32(drLinha["AQIDARQ"]);
                objOperacao.NumeroLinha = Convert.ToInt32(drLinha["AQNRLINHA"]);
                objOperacao.StatusProcessamento = (TiposBack.StatusProcessamento)Convert.ToInt32(drLinha["AQSTATUS"]);
                objOperacao.NumeroOperacao = Convert.ToString(drLinha["AQNROPER"]);
                objOperacao.CodigoEmpregador = Converter.NullToInt32Zero(drLinha["AQCODEMP"]);
                objOperacao.CodigoOrgao = Converter.NullToInt32Zero(drLinha["AQCODORGAO"]);
                objOperacao.CodigoLoja = Converter.NullToInt32Zero(drLinha["AQCODLOJA"]);
                objOperacao.CodigoProduto = Converter.NullToInt32Zero(drLinha["AQCODPROD"]);
                objOperacao.DataBase = Data(drLinha["AQDTBASE"]);
                objOperacao.Data1Vcto = Data(drLinha["AQDT1VCTO"]);
                objOperacao.Prazo = Converter.NullToInt32Zero(drLinha["AQPRAZO"]);
                objOperacao.TaxaCL = Numero(drLinha["AQTXCL"]);
                objOperacao.ValorParcela = Numero(drLinha["AQVLRPARC"]);
                objOperacao.ValorFinanciado = Numero(drLinha["AQVLRFIN"]);
                objOperacao.ValorLiquidoCliente = Numero(drLinha["AQVLRLIQCLI"]);
                objOperacao.ValorIOF = Numero(drLinha["AQVLRIOF"]);
                objOperacao.ValorTC = Numero(drLinha["AQVLRTC"]);
                objOperacao.NumeroAutorizacao = Convert.ToString(drLinha["AQNRAUTORIZ"]);
                objOperacao.NumeroCompromisso = Convert.ToString(drLinha["AQNRCOMPROM"]);

                AquisicaoCliente objCliente = new AquisicaoCliente();
                objCliente.CPF = Convert.ToString(drLinha["AQCPF"]);
                objCliente.Nome = Convert.ToString(drLinha["AQNOME"]);
                objCliente.Matricula = Convert.ToString(drLinha["AQMATRICULA"]);
                objCliente.DataDeNascimento = Data(drLinha["AQDTNASC"]);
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
                objOperacoes.Add(objOperacao);
            }
            return objOperacoes;
        }

        /// <summary>
        /// Grava o status e a mensagem de uma operação do lote.
        /// </summary>
        public void AtualizarAquisicaoOperacao(int pIdArquivo, int pNumeroLinha, string pNumeroOperacao, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            AcessoDados.ExecutarComando("UPDATE AQUISICAO_OPERACAO SET AQSTATUS = @p0, AQMSG = @p1 WHERE AQIDARQ = @p2 AND AQNRLINHA = @p3",
                (int)pStatus, pMensagem, pIdArquivo, pNumeroLinha);
        }

        private static DateTime Data(object pValor)
        {
            return pValor == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pValor);
        }

        private static double Numero(object pValor)
        {
            return pValor == DBNull.Value ? 0 : Convert.ToDouble(pValor);
        }

        #endregion
    }
}
