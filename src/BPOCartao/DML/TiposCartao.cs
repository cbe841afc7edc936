using System;

namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Tipos do back office de cartão e as conversões entre códigos gravados e enums.
    /// </summary>
    public static class TiposCartao
    {
        #region Enums

        /// <summary>Status de processamento das liberações de proposta (CNAB Santander).</summary>
        public enum StatusProcessamento
        {
            Indefinido = 0,
            Processando = 1,
            Valido = 2,
            Erro = 3
        }

        /// <summary>Ações da esteira de propostas de cartão.</summary>
        public enum TipoAcaoEsteira
        {
            Pendenciar = 1,
            Reprovar = 2,
            Liberar = 3,
            NaoLiberar = 4
        }

        /// <summary>Tipo da conta bancária (código gravado = valor do enum).</summary>
        public enum TipoConta
        {
            Corrente = 1,
            Credito = 2
        }

        /// <summary>Métodos das APIs externas registrados nas requisições do Banco Máxima.</summary>
        public enum MetodosAPI
        {
            GET_VortXAquisition = 1,
            MCCAquisicaoRemessa = 2,
            BB_VORTX_SendFile = 3,
            BB_MCC_Cessao_SendFile = 4
        }

        /// <summary>Tipos de documento de proposta.</summary>
        public enum TipoDocumento
        {
            VortXDocumentos = 1,
            CCB22 = 2
        }

        public enum TipoEndereco
        {
            Residencial = 1,
            Comercial = 2,
            Correspondencia = 3
        }

        public enum TipoTelefone
        {
            Residencial = 1,
            Comercial = 2,
            Celular = 3
        }

        public enum Sexo
        {
            SemDefinicao = 0,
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

        public enum TipoPessoa
        {
            Fisica = 1
        }

        public enum TipoResidencia
        {
            SemInformacao = 0
        }

        public enum NaturezaOcupacao
        {
            NaoDefinido = 0
        }

        public enum TipoInstalacao
        {
            Nenhum = 0
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Tipo de conta pelo código gravado (1 corrente, 2 crédito).
        /// </summary>
        public static TipoConta ConverterTipoConta(int pTipoConta)
        {
            switch (pTipoConta)
            {
                case (int)TipoConta.Corrente:
                    return TipoConta.Corrente;
                case (int)TipoConta.Credito:
                    return TipoConta.Credito;
                default:
                    throw new ArgumentException("Tipo de conta inválido: " + pTipoConta + "!");
            }
        }

        /// <summary>
        /// Ação da esteira pelo código gravado em ChaveExterna (o nome da ação).
        /// </summary>
        public static TipoAcaoEsteira ConverterTipoAcaoEsteira(string pAcao)
        {
            string strAcao = pAcao == null ? string.Empty : pAcao.Trim();

            switch (strAcao)
            {
                case "Pendenciar":
                    return TipoAcaoEsteira.Pendenciar;
                case "Reprovar":
                    return TipoAcaoEsteira.Reprovar;
                case "Liberar":
                    return TipoAcaoEsteira.Liberar;
                case "NaoLiberar":
                    return TipoAcaoEsteira.NaoLiberar;
                default:
                    throw new ArgumentException("Ação da Esteira inválida: '" + strAcao + "'!");
            }
        }

        /// <summary>
        /// Código gravado em ChaveExterna para a ação da esteira (inverso do método acima).
        /// </summary>
        public static string ConverterTipoAcaoEsteira(TipoAcaoEsteira pAcao)
        {
            switch (pAcao)
            {
                case TipoAcaoEsteira.Pendenciar:
                    return "Pendenciar";
                case TipoAcaoEsteira.Reprovar:
                    return "Reprovar";
                case TipoAcaoEsteira.Liberar:
                    return "Liberar";
                case TipoAcaoEsteira.NaoLiberar:
                    return "NaoLiberar";
                default:
                    throw new ArgumentException("Ação da Esteira inválida: " + (int)pAcao + "!");
            }
        }

        #endregion
    }
}
