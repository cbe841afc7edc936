using System;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Linhas importadas dos arquivos JSON do FIDC Dock.
    /// </summary>
    public class BoDock
    {
        #region Metodos

        /// <summary>
        /// Grava uma linha do arquivo monetário (numero_controle único).
        /// </summary>
        public void IncluirLinhaDockMonetario(
            int pIdArquivo,
            int pNrLinha,
            DateTime pDataImportacao,
            string pCpf,
            string pTipoDocumento,
            string pNumeroControle,
            string pValor,
            string pValorFuturo,
            string pValorCessao,
            string pDataOriginacao,
            string pDataPrimeiraParcela,
            string pDataUltimaParcela,
            string pNumeroParcelas,
            string pValorParcelas,
            string pDataEmissao,
            string pVencimento,
            string pValorIOF,
            string pTaxaJurosRemuneratorios,
            string pTaxaJurosMora,
            string pMulta,
            string pTaxaJurosMensal,
            string pTaxaJurosAnual,
            string pCETMensal,
            string pCETAnual,
            string pCarenciaDias,
            string pNomeEstabelecimento)
        {
            throw new NotImplementedException("Dock FIDC files: folder monitor and JSON import");
        }

        /// <summary>
        /// Grava uma linha do arquivo de portadores.
        /// </summary>
        public void IncluirLinhaDockPortador(
            int pIdArquivo,
            int pNrLinha,
            DateTime pDataImportacao,
            string pCpf,
            string pUF,
            string pNome,
            string pEstadoCivil,
            string pSexo,
            string pNacionalidade,
            string pNomeMae,
            string pNomePai,
            string pDataNascimento,
            string pNaturalidade,
            string pUFNaturalidade,
            string pProfissao,
            string pRenda,
            string pNomeEmpresa,
            string pDDDResidencial,
            string pTelefoneResidencial,
            string pDDDCelular,
            string pTelefoneCelular,
            string pEmail,
            string pTipoDocumento,
            string pNumeroDocumento,
            string pOrgaoEmissor,
            string pDataEmissao,
            string pUFEmissao,
            string pLogradouro,
            string pNumero,
            string pComplemento,
            string pBairro,
            string pCidade,
            string pDataVencimentoCartao,
            string pNumeroCartao,
            string pLimiteGlobal)
        {
            throw new NotImplementedException("Dock FIDC files: folder monitor and JSON import");
        }

        #endregion
    }
}
