using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Clientes do cartão.
    /// </summary>
    public class BoCliente
    {
        #region Metodos

        /// <summary>Clientes com o CPF (um por matrícula/benefício).</summary>
        public Clientes ConsultarCliente_CPF(string pCPF)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        /// <summary>
        /// Grava o cliente com os seus endereços e telefones e devolve o código novo. Os parâmetros
        /// numerados são posições que a aquisição passa vazias, zeradas ou fixas.
        /// </summary>
        public int IncluirCliente(bool pIndicador01, string pNome, string pNome2, TiposCartao.TipoPessoa pTipoPessoa, string pCPF,
            DateTime pDataNascimento, string pRG, DateTime pDataEmissao, string pOrgaoEmissor, string pUFRG,
            string pNaturalidade, string pNaturalidadeUF, TiposCartao.Sexo pSexo, TiposCartao.EstadoCivil pEstadoCivil,
            TiposCartao.TipoResidencia pTipoResidencia, string pTexto16, bool pIndicador17, string pTexto18, string pNomeMae,
            TiposCartao.NaturezaOcupacao pNaturezaOcupacao, string pTexto21, DateTime pData22, double pValor23,
            string pTexto24, string pTexto25, string pTexto26, double pRenda, double pValor28, string pMatricula,
            string pTexto30, string pTexto31, string pTexto32, string pTexto33, string pTexto34, string pTexto35,
            string pTexto36, string pTexto37, TiposCartao.TipoConta pTipoConta, string pBanco, string pAgencia,
            string pConta, string pDVConta, string pTexto43, string pTexto44, string pTexto45, DateTime pData46,
            double pValor47, string pEmail, string pTexto49, TiposCartao.TipoInstalacao pTipoInstalacao,
            Enderecos pEnderecos, Telefones pTelefones, string pLoginUsuario)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
