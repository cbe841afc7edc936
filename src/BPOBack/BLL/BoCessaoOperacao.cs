using System;
using System.Collections.Generic;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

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
            DataSet dsParcelas = AcessoDados.ConsultarDataSet(
                "SELECT O.OPOPERCONS, CP.CONROPER, CP.CPNRPARC, CP.CPDTCESS, P.PADTVCTO, CP.CPVLRCED, P.PAVLRPARC " +
                "FROM CESSAO_PARCELA CP " +
                "INNER JOIN PARCELA P ON P.OPNROPER = CP.CONROPER AND P.PANRPARC = CP.CPNRPARC " +
                "INNER JOIN OPERACAO O ON O.OPNROPER = CP.CONROPER " +
                "WHERE CP.CONRCESS = @p0 AND CP.CONROPER = @p1 AND CP.CONRSEQ = @p2 ORDER BY CP.CPNRPARC",
                pNumeroCessao, pNumeroOperacao, pSequencia);

            CessaoParcelas objParcelas = new CessaoParcelas();
            foreach (DataRow drParcela in dsParcelas.Tables[0].Rows)
            {
                CessaoParcela objParcela = new CessaoParcela();
                objParcela.NumeroCessao = pNumeroCessao;
                objParcela.NumeroOperacaoConsignada = Convert.ToString(drParcela["OPOPERCONS"]);
                objParcela.NumeroContrato = Convert.ToString(drParcela["CONROPER"]);
                objParcela.NumeroParcela = Convert.ToInt32(drParcela["CPNRPARC"]);
                objParcela.DataCessao = Convert.ToDateTime(drParcela["CPDTCESS"]);
                objParcela.DataVencimentoParcela = Convert.ToDateTime(drParcela["PADTVCTO"]);
                objParcela.ValorCedido = Convert.ToDouble(drParcela["CPVLRCED"]);
                objParcela.ValorParcela = Convert.ToDouble(drParcela["PAVLRPARC"]);
                objParcelas.Add(objParcela);
            }
            return objParcelas;
        }

        #endregion
    }
}
