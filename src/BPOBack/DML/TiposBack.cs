using System;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Tipos (enums) do back office e suas conversões. Os valores numéricos são os gravados no banco.
    /// </summary>
    public static class TiposBack
    {
        #region Enums

        /// <summary>
        /// Tipo de serviço da fila (coluna TPSERVICO). Nomes diferentes para o mesmo serviço têm o
        /// mesmo número.
        /// </summary>
        public enum TipoServico
        {
            CapturarArquivos = 1,
            CAPTURAR_ARQUIVO_JSON = 1,
            ProcessarArquivos = 2,
            PROCESSAR_ARQUIVO_JSON = 2,
            NaoPerturbeExtrairBase = 3,
            AquisicaoEfetivarLancamentos = 4,
            CNABSantanderRemessa = 5,
            GeracaoCNAB = 5,
            CessaoLancManual = 6,
            CessaoRemessa = 7,
            GerarArqCessao = 7,
            CessaoLiquidacao = 8,
            EsteiraProposta = 9,
            Esteira = 9,
            CessaoRecompraManual = 10,
            ComissaoFechamento = 11,
            EsteiraAutomatica = 12,
            KDBRetornoConsultaAuxilioBrasil = 13,
            ConsultaAutorizacaoAuxilioBrasil = 13,
            ContabilRemessaAutbank = 14,
            ContabilRemessa3050 = 15,
            ContabilFechamento = 16,
            ContabilPreFechamento = 17,
            ContabilAbertura = 18,
            ContabilRemessa3040 = 19,
            CAPTURAR_ARQUIVO_AGUARDANDO = 20
        }

        /// <summary>
        /// Tipo de arquivo (coluna TPARQUIVO); define a pasta de entrada e as classes de captura e
        /// processamento.
        /// </summary>
        public enum TipoArquivo
        {
            Desconhecido = 0,
            CessaoLancamento = 1,
            CessaoRecompra = 2,
            BaixaParcela = 3,
            AlteracaoVencimento = 4,
            NaoPerturbe = 5,
            AquisicaoLancamento = 6,
            EmpregadorConcilia = 7,
            CNABSantander = 8,
            CadFuncionario = 9,
            FIDC_Monetario = 10,
            FIDC_Portador = 11
        }

        /// <summary>
        /// Status de serviços, arquivos, linhas e registros de cessão.
        /// </summary>
        public enum StatusProcessamento
        {
            Pendente = 1,
            Processando = 2,
            Sucesso = 3,
            Erro = 4,
            ERRO = 4,
            Inconsistente = 5,
            Processado = 6,
            Valido = 7,
            Retorno = 8,
            AguardandoRetorno = 9,
            OperacaoExecutada = 10,
            RegistroComErro = 11,
            BPOCessaoPersistePendencia = 12,
            BPOCessaoRejeitado = 13
        }

        /// <summary>
        /// Plataforma externa que recebe as remessas de uma cessão.
        /// </summary>
        public enum TipoSistemaExternoCessao
        {
            VORTX = 1,
            MEUCASHCARD = 2
        }

        /// <summary>
        /// Tipo de cessão.
        /// </summary>
        public enum TipoCessao
        {
            SemCoobrigacao = 1,
            RegulamentoFundo = 2
        }

        /// <summary>
        /// Back office da operação: 1 empréstimo (consignado), 2 cartão.
        /// </summary>
        public enum TipoOperacaoBackOffice
        {
            Emprestimo = 1,
            Cartao = 2
        }

        /// <summary>
        /// Tipo de movimento de uma parcela.
        /// </summary>
        public enum TipoMovimentoParcela
        {
            Original = 1,
            Prorrogacao = 2
        }

        /// <summary>
        /// Tipo de baixa de uma parcela.
        /// </summary>
        public enum TipoMovimentoBaixa
        {
            NORMAL = 1
        }

        public enum Sexo
        {
            Masculino = 1,
            Feminino = 2
        }

        public enum EstadoCivil
        {
            Solteiro = 1,
            Casado = 2,
            Casado_parcial = 3,
            Separação_judicial = 4,
            Divorciado = 5,
            Viuvo = 6
        }

        public enum TipoProposta
        {
            Produtos = 1
        }

        public enum TipoBeneficiario
        {
            Cliente = 1
        }

        public enum TipoConta
        {
            Corrente = 1
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Nome da subpasta de DiretorioProcessamentoArquivos onde chegam os arquivos do tipo.
        /// FIDC_Monetario e FIDC_Portador usam a mesma pasta ("FIDC").
        /// </summary>
        public static string ConverterNomePastaArquivo(this TipoArquivo pTipoArquivo)
        {
            if (!Enum.IsDefined(typeof(TipoArquivo), pTipoArquivo))
            {
                throw new ArgumentException("Tipo de arquivo inválido: " + ((int)pTipoArquivo).ToString() + ".", nameof(pTipoArquivo));
            }

            if (pTipoArquivo == TipoArquivo.FIDC_Monetario || pTipoArquivo == TipoArquivo.FIDC_Portador)
            {
                return "FIDC";
            }

            return pTipoArquivo.ToString();
        }

        /// <summary>
        /// Converte o código do back office (1 empréstimo, 2 cartão) no tipo de operação.
        /// </summary>
        public static TipoOperacaoBackOffice ConverterTipoOperacaoBackOffice(int pCodigoBackOffice)
        {
            if (pCodigoBackOffice == 1)
            {
                return TipoOperacaoBackOffice.Emprestimo;
            }

            if (pCodigoBackOffice == 2)
            {
                return TipoOperacaoBackOffice.Cartao;
            }

            throw new ArgumentException("Código de back office inválido: " + pCodigoBackOffice.ToString() + ". Use 1 (empréstimo) ou 2 (cartão).", nameof(pCodigoBackOffice));
        }

        #endregion
    }
}
