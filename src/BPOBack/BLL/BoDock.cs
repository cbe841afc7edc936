/*
 * Stores one parsed line from each of a fund's two JSON files, one file of monetary contracts and
 * one of cardholders, in staging tables. Each call writes a single row tagged with the file id,
 * line number and an import date chosen by the caller, so all lines of one import can share the
 * same timestamp. Apart from those three values, every field is received as text and inserted
 * exactly as given. No parsing, conversion or validation happens here, so amounts, rates and dates
 * keep whatever format the file used. Nothing is read back, and no call depends on another.
 */
using System;
using TELVOVIO.Dados;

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
            // Twenty-six values map by position to placeholders @p0 to @p25, in the same order as
            // the column list. Adding or moving a field means changing the column list, the
            // placeholders and the argument list together. A mismatch shifts values into the wrong
            // columns without any error, because every column is text. Any uniqueness of
            // numero_controle depends on the table definition, since this method does not check
            // for an existing row before inserting.
            AcessoDados.ExecutarComando(
                "INSERT INTO DOCK_FIDC_MONETARIO (id_arquivo, nr_linha, data_importacao, cpf, tipo_documento, numero_controle, valor, valor_futuro, valor_cessao, " +
                "data_originacao, data_primeiraparcela, data_ultimaparcela, numero_parcelas, valor_parcelas, data_emissao, vencimento, valor_iof, " +
                "taxajuros_remuneratorios, taxajuros_mora, multa, taxajuros_mensal, taxajuros_anual, cet_mensal, cet_anual, carencia_dias, nome_estabelecimento) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25)",
                pIdArquivo, pNrLinha, pDataImportacao, pCpf, pTipoDocumento, pNumeroControle, pValor, pValorFuturo, pValorCessao,
                pDataOriginacao, pDataPrimeiraParcela, pDataUltimaParcela, pNumeroParcelas, pValorParcelas, pDataEmissao, pVencimento, pValorIOF,
                pTaxaJurosRemuneratorios, pTaxaJurosMora, pMulta, pTaxaJurosMensal, pTaxaJurosAnual, pCETMensal, pCETAnual, pCarenciaDias, pNomeEstabelecimento);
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
            // Thirty-five values map by position to @p0 to @p34, so the column list, the
            // placeholders and the argument list must stay aligned. The row holds personal and
            // card data exactly as received, including documents, phones, email, address, card
            // number and limit, with no masking or formatting applied here.
            AcessoDados.ExecutarComando(
                "INSERT INTO DOCK_FIDC_PORTADOR (id_arquivo, nr_linha, data_importacao, cpf, uf, nome, estado_civil, sexo, nacionalidade, nome_mae, nome_pai, " +
                "data_nascimento, naturalidade, uf_naturalidade, profissao, renda, nome_empresa, ddd_residencial, telefone_residencial, ddd_celular, " +
                "telefone_celular, email, tipo_documento, numero_documento, orgao_emissor, data_emissao, uf_emissao, logradouro, numero, complemento, " +
                "bairro, cidade, data_vencimento_cartao, numero_cartao, limite_global) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, " +
                "@p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34)",
                pIdArquivo, pNrLinha, pDataImportacao, pCpf, pUF, pNome, pEstadoCivil, pSexo, pNacionalidade, pNomeMae, pNomePai,
                pDataNascimento, pNaturalidade, pUFNaturalidade, pProfissao, pRenda, pNomeEmpresa, pDDDResidencial, pTelefoneResidencial, pDDDCelular,
                pTelefoneCelular, pEmail, pTipoDocumento, pNumeroDocumento, pOrgaoEmissor, pDataEmissao, pUFEmissao, pLogradouro, pNumero, pComplemento,
                pBairro, pCidade, pDataVencimentoCartao, pNumeroCartao, pLimiteGlobal);
        }

        #endregion
    }
}
