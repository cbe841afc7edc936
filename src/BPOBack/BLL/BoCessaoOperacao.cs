/*
 * Manages which installments belong to which assignment. ConsultarOperacoesLancamentoCessao
 * proposes open installments not yet assigned, with their present value, and LancarCessao writes
 * them as a new numbered borderô. ConsultarParcelasCedidas lists assigned installments still held,
 * and LancarRecompra stamps them as repurchased. Both launch methods first validate every
 * installment and throw on the first refusal before writing anything, marking refused lines of the
 * source file as Erro; after the write they mark all lines Sucesso, and file id 0 means a manual
 * launch with no lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;
using TELVOVIO.Util;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parcelas cedidas e recompradas de cada cessão.
    /// </summary>
    public class BoCessaoOperacao
    {
        #region Metodos

        /// <summary>
        /// Parcelas cedidas da cessão ainda não recompradas (colunas OPNROPER, CPNRPARC, CPVLRCED),
        /// cedidas até a data base; lista de borderôs vazia e convênio 0 = todos.
        /// </summary>
        public DataSet ConsultarParcelasCedidas(string pCodigoCessao, List<int> pBorderos, int pCodigoConvenio, DateTime pDataBase)
        {
            // Fixed parameters come first, in the order of @p0..@p2; the base date plus one day
            // lets the strict less-than include the whole base day. FiltroLista then appends the
            // borderô numbers as @p3 onward.
            List<object> lsParametros = new List<object> { pCodigoCessao, pDataBase.Date.AddDays(1), pCodigoConvenio };
            // The (@p2 <= 0 OR ...) test makes a zero or negative agreement code match every
            // agreement.
            string strSql = "SELECT CP.CONROPER AS OPNROPER, CP.CPNRPARC, CP.CPVLRCED FROM CESSAO_PARCELA CP JOIN OPERACAO O ON O.OPNROPER = CP.CONROPER " +
                "WHERE CP.CONRCESS = @p0 AND CP.CPDTRECOMP IS NULL AND CP.CPDTCESS < @p1 AND (@p2 <= 0 OR O.OPCODORGAO = @p2)" +
                FiltroLista("CP.CONRSEQ", pBorderos, lsParametros);
            return AcessoDados.ConsultarDataSet(strSql + " ORDER BY CP.CONROPER, CP.CPNRPARC", lsParametros.ToArray());
        }

        /// <summary>
        /// Marca as parcelas como recompradas na data (pIdArquivo 0 = manual). Recusa a parcela que não
        /// está cedida na cessão ou já foi recomprada; então nada é gravado.
        /// </summary>
        public void LancarRecompra(int pIdArquivo, string pCodigoCessao, DateTime pDataRecompra, CessaoParcelas pParcelas)
        {
            // Validation runs before the transaction; a refused installment throws here, and the
            // update below never runs.
            ValidarParcelas(pIdArquivo, pParcelas, objParcela =>
            {
                // MIN over the installment's rows in the assignment gives 0 if any is still open,
                // 1 only when all have a repurchase date, and SQL NULL when there are none.
                object objRecomprada = AcessoDados.ConsultarEscalar(
                    "SELECT MIN(CPDTRECOMP IS NOT NULL) FROM CESSAO_PARCELA WHERE CONRCESS = @p0 AND CONROPER = @p1 AND CPNRPARC = @p2",
                    pCodigoCessao, objParcela.NumeroContrato, objParcela.NumeroParcela);
                if (objRecomprada == null)
                    return string.Format("Parcela {0}/{1} não está cedida na cessão {2}!", objParcela.NumeroContrato, objParcela.NumeroParcela, pCodigoCessao);
                if (Convert.ToInt32(objRecomprada) == 1)
                    return string.Format("Parcela {0}/{1} já recomprada!", objParcela.NumeroContrato, objParcela.NumeroParcela);
                return null;
            });

            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                foreach (CessaoParcela objParcela in pParcelas)
                {
                    // The IS NULL guard leaves an existing repurchase date and file untouched.
                    objDados.Executar("UPDATE CESSAO_PARCELA SET CPDTRECOMP = @p0, CPIDARQREC = @p1 WHERE CONRCESS = @p2 AND CONROPER = @p3 AND CPNRPARC = @p4 AND CPDTRECOMP IS NULL",
                        pDataRecompra, pIdArquivo, pCodigoCessao, objParcela.NumeroContrato, objParcela.NumeroParcela);
                }
                objDados.Confirmar();
            }
            // Lines are marked Sucesso only after the commit, and only when a file id was given.
            FinalizarLinhas(pIdArquivo, pParcelas, "Recompra lançada com sucesso!");
        }

        /// <summary>
        /// Parcelas em aberto ainda não cedidas que podem entrar na cessão (colunas OPNROPER, PANRPARC,
        /// VALOR_CESSAO): de operações incluídas até a data de lançamento, dos empregadores e convênios
        /// (lista vazia = todos), vencendo depois do dia do processamento. VALOR_CESSAO é o saldo trazido
        /// a valor presente pela taxa mensal da cessão, do vencimento ao dia do processamento.
        /// </summary>
        public DataSet ConsultarOperacoesLancamentoCessao(string pCodigoCessao, DateTime pDataProcessamento, List<int> pEmpregadores, List<int> pConvenios, DateTime pDataLancamento)
        {
            // A null rate is read as 0, which gives the plain balance; an assignment with no row
            // makes the method throw.
            object objTaxa = AcessoDados.ConsultarEscalar("SELECT COALESCE(CSTXMES, 0) FROM CESSAO WHERE CSNRCESS = @p0", pCodigoCessao);
            if (objTaxa == null)
                throw new Exception(string.Format("Cessão {0} não cadastrada!", pCodigoCessao));

            // The parameter order fixes @p0 as the rate, @p1 as the processing day, @p2 as the
            // open-installment date marker and @p3 as the day after the launch date, so operations
            // included on that day count. The employer and agreement filters then take @p4 onward.
            List<object> lsParametros = new List<object> { Convert.ToDouble(objTaxa), pDataProcessamento.Date, Constantes.DataIndeterminada, pDataLancamento.Date.AddDays(1) };
            // Present value is balance / (1 + rate/100) ^ (days from the processing day to the due
            // date / 30). With balance 1000.00, rate 2 and 60 days, 1000 / 1.02^2 = 961.17.
            string strSql = "SELECT P.OPNROPER, P.PANRPARC, " +
                "ROUND(P.PASLDREM / pow(1 + @p0 / 100.0, (julianday(P.PADTVCTO) - julianday(@p1)) / 30.0), 2) AS VALOR_CESSAO " +
                "FROM PARCELA P JOIN OPERACAO O ON O.OPNROPER = P.OPNROPER " +
                "WHERE P.PADTLIQ = @p2 AND P.PADTVCTO > @p1 AND O.OPDTINC < @p3 " +
                "AND NOT EXISTS (SELECT 1 FROM CESSAO_PARCELA CP WHERE CP.CONROPER = P.OPNROPER AND CP.CPNRPARC = P.PANRPARC AND CP.CPDTRECOMP IS NULL)" +
                FiltroLista("O.OPCODEMP", pEmpregadores, lsParametros) + FiltroLista("O.OPCODORGAO", pConvenios, lsParametros);
            return AcessoDados.ConsultarDataSet(strSql + " ORDER BY P.OPNROPER, P.PANRPARC", lsParametros.ToArray());
        }

        /// <summary>
        /// Lança as parcelas na cessão como um novo borderô (pIdArquivo 0 = manual). Recusa a parcela
        /// que não existe ou já está cedida; então nada é gravado.
        /// </summary>
        public void LancarCessao(int pIdArquivo, string pCodigoCessao, CessaoParcelas pParcelas)
        {
            // Checked before validating installments, so an unknown assignment throws without
            // touching any file line.
            if (AcessoDados.ConsultarEscalar("SELECT 1 FROM CESSAO WHERE CSNRCESS = @p0", pCodigoCessao) == null)
                throw new Exception(string.Format("Cessão {0} não cadastrada!", pCodigoCessao));

            // An installment is refused when it doesn't exist or is still held, not repurchased,
            // by any assignment, including this one.
            ValidarParcelas(pIdArquivo, pParcelas, objParcela =>
            {
                if (AcessoDados.ConsultarEscalar("SELECT 1 FROM PARCELA WHERE OPNROPER = @p0 AND PANRPARC = @p1", objParcela.NumeroContrato, objParcela.NumeroParcela) == null)
                    return string.Format("Parcela {0}/{1} não encontrada!", objParcela.NumeroContrato, objParcela.NumeroParcela);
                object objCessao = AcessoDados.ConsultarEscalar("SELECT CONRCESS FROM CESSAO_PARCELA WHERE CONROPER = @p0 AND CPNRPARC = @p1 AND CPDTRECOMP IS NULL",
                    objParcela.NumeroContrato, objParcela.NumeroParcela);
                if (objCessao != null)
                    return string.Format("Parcela {0}/{1} já cedida na cessão {2}!", objParcela.NumeroContrato, objParcela.NumeroParcela, objCessao);
                return null;
            });

            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                // The borderô number is the assignment's highest CONRSEQ plus one, read inside the
                // transaction: with borderôs 1 to 3 present the new one is 4, and with none it is
                // 1.
                int intBordero = Convert.ToInt32(objDados.Escalar("SELECT COALESCE(MAX(CONRSEQ), 0) + 1 FROM CESSAO_OPERACAO WHERE CONRCESS = @p0", pCodigoCessao));
                foreach (CessaoParcela objParcela in pParcelas)
                {
                    // OR IGNORE lets a row that clashes on the table's key be skipped instead of
                    // failing the batch; each installment still gets its own CESSAO_PARCELA row
                    // below.
                    objDados.Executar("INSERT OR IGNORE INTO CESSAO_OPERACAO (CONRCESS, CONROPER, CONRSEQ, CODTCESS, COIDARQ) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        pCodigoCessao, objParcela.NumeroContrato, intBordero, objParcela.DataCessao, pIdArquivo);
                    objDados.Executar("INSERT INTO CESSAO_PARCELA (CONRCESS, CONROPER, CONRSEQ, CPNRPARC, CPVLRCED, CPDTCESS) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                        pCodigoCessao, objParcela.NumeroContrato, intBordero, objParcela.NumeroParcela, objParcela.ValorCedido, objParcela.DataCessao);
                }
                // Confirmar is reached only if every insert succeeded.
                objDados.Confirmar();
            }
            FinalizarLinhas(pIdArquivo, pParcelas, "Cessão lançada com sucesso!");
        }

        /// <summary>
        /// Parcelas cedidas de uma operação na cessão.
        /// </summary>
        public CessaoParcelas ConsultarCessaoParcelas(string pNumeroCessao, string pNumeroOperacao, int pSequencia)
        {
            // Joins installment and operation to add the due date, installment value and consigned
            // operation number, filtered to one operation in one borderô.
            DataSet dsParcelas = AcessoDados.ConsultarDataSet(
                "SELECT O.OPOPERCONS, CP.CONROPER, CP.CPNRPARC, CP.CPDTCESS, P.PADTVCTO, CP.CPVLRCED, P.PAVLRPARC " +
                "FROM CESSAO_PARCELA CP " +
                "INNER JOIN PARCELA P ON P.OPNROPER = CP.CONROPER AND P.PANRPARC = CP.CPNRPARC " +
                "INNER JOIN OPERACAO O ON O.OPNROPER = CP.CONROPER " +
                "WHERE CP.CONRCESS = @p0 AND CP.CONROPER = @p1 AND CP.CONRSEQ = @p2 ORDER BY CP.CPNRPARC",
                pNumeroCessao, pNumeroOperacao, pSequencia);

            // An operation with no installments in that borderô gives an empty collection.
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

        #region Auxiliares

        /// <summary>" AND coluna IN (@pN, ...)" com os valores da lista como parâmetros; vazio quando a lista é vazia.</summary>
        private static string FiltroLista(string pColuna, List<int> pValores, List<object> pParametros)
        {
            // An empty or null list adds no condition, which means no restriction on that column.
            if (pValores == null || pValores.Count == 0)
                return string.Empty;
            List<string> lsNomes = new List<string>();
            foreach (int intValor in pValores)
            {
                // Placeholders are numbered from the current parameter count, so the fixed
                // parameters must already be in the list: with 4 parameters and values 10 and 20
                // the result is AND col IN (@p4, @p5).
                lsNomes.Add("@p" + pParametros.Count);
                pParametros.Add(intValor);
            }
            return " AND " + pColuna + " IN (" + string.Join(", ", lsNomes) + ")";
        }

        /// <summary>
        /// Confere cada parcela; a recusada marca a sua linha do arquivo com Erro e, havendo alguma, a
        /// primeira recusa sobe como exceção.
        /// </summary>
        private static void ValidarParcelas(int pIdArquivo, CessaoParcelas pParcelas, Func<CessaoParcela, string> pValidar)
        {
            string strPrimeiroErro = null;
            foreach (CessaoParcela objParcela in pParcelas)
            {
                string strErro = pValidar(objParcela);
                if (strErro == null)
                    continue;
                // Only file-based runs have lines to mark; with id 0 a refusal only feeds the
                // exception.
                if (pIdArquivo > 0)
                    new BoArquivos().FinalizarProcessamentoLinha(pIdArquivo, objParcela.NumeroLinha, TiposBack.StatusProcessamento.Erro, strErro);
                // Every installment is still checked, so all refused lines are marked, but only
                // the first message is thrown.
                if (strPrimeiroErro == null)
                    strPrimeiroErro = strErro;
            }
            if (strPrimeiroErro != null)
                throw new Exception(strPrimeiroErro);
        }

        private static void FinalizarLinhas(int pIdArquivo, CessaoParcelas pParcelas, string pMensagem)
        {
            // Manual launches (id 0) have no file lines to finish.
            if (pIdArquivo == 0)
                return;
            BoArquivos boArquivos = new BoArquivos();
            foreach (CessaoParcela objParcela in pParcelas)
                boArquivos.FinalizarProcessamentoLinha(pIdArquivo, objParcela.NumeroLinha, TiposBack.StatusProcessamento.Sucesso, pMensagem);
        }

        #endregion
    }
}
