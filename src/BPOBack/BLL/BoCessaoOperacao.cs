using System;
using System.Collections.Generic;
using System.Data;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parcelas cedidas e recompradas de cada cessão.
    /// </summary>
    public class BoCessaoOperacao
    {
        #region Metodos

        /// <summary>
        /// Parcelas cedidas da cessão ainda não recompradas (colunas OPNROPER, CPNRPARC, CPVLRCED).
        /// </summary>
        public DataSet ConsultarParcelasCedidas(string pCodigoCessao, List<int> pBorderos, int pCodigoConvenio, DateTime pDataBase)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        /// <summary>
        /// Marca as parcelas como recompradas na data.
        /// </summary>
        public void LancarRecompra(int pIdArquivo, string pCodigoCessao, DateTime pDataRecompra, CessaoParcelas pParcelas)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        /// <summary>
        /// Parcelas em aberto ainda não cedidas que podem entrar na cessão (colunas OPNROPER, PANRPARC, VALOR_CESSAO).
        /// </summary>
        public DataSet ConsultarOperacoesLancamentoCessao(string pCodigoCessao, DateTime pDataProcessamento, List<int> pEmpregadores, List<int> pConvenios, DateTime pDataLancamento)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        /// <summary>
        /// Lança as parcelas na cessão.
        /// </summary>
        public void LancarCessao(int pIdArquivo, string pCodigoCessao, CessaoParcelas pParcelas)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        /// <summary>
        /// Parcelas cedidas de uma operação na cessão.
        /// </summary>
        public CessaoParcelas ConsultarCessaoParcelas(string pNumeroCessao, string pNumeroOperacao, int pSequencia)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
