/*
 * Runs the daily accounting cycle over CONTABIL_DATA. A date is opened, then pre-closed, which
 * rebuilds its CONTABIL_LANCAMENTO entries from the day's operations, parcel movements, cessions
 * and repurchases, then closed, each step checking the state letter left by the one before. The
 * three export files can only be built for a closed date; each export reads through its own
 * AcessoDados, builds text or XML in memory and writes it with GravarArquivo. States are stored as
 * the letters of StatusDataContabil.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using TELVOVIO.BPOContabil.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOContabil.BLL
{
    /// <summary>
    /// Movimento contábil diário: abertura, pré-fechamento, fechamento e remessas.
    /// </summary>
    public class BoContabil
    {
        #region Datas

        /// <summary>Abre a data; só uma data não fechada por vez, e posterior à última fechada.</summary>
        public void AbrirData(DateTime pDataContabil)
        {
            // The time of day is dropped, so a call at any hour targets the same CONTABIL_DATA
            // row; every public method starts this way.
            DateTime dtData = pDataContabil.Date;
            using (AcessoDados objDados = new AcessoDados())
            {
                // Both checks and the insert share this transaction, and Confirmar is reached only
                // when both checks pass.
                objDados.IniciarTransacao();

                // Any row not in state F blocks opening, whether open or pre-closed; LIMIT 1
                // suffices because only its existence and date are needed.
                object objNaoFechada = objDados.Escalar("SELECT CDDATA FROM CONTABIL_DATA WHERE CDSITUACAO <> @p0 LIMIT 1", Situacao(StatusDataContabil.Fechada));
                if (objNaoFechada != null)
                {
                    throw new Exception("A data contábil " + Convert.ToDateTime(objNaoFechada).ToString("dd/MM/yyyy") + " ainda não foi fechada.");
                }

                object objUltimaFechada = objDados.Escalar("SELECT MAX(CDDATA) FROM CONTABIL_DATA WHERE CDSITUACAO = @p0", Situacao(StatusDataContabil.Fechada));
                // The new date must be strictly later than the latest closed one: with the 10th
                // closed, opening the 9th or 10th fails and the 11th succeeds.
                if (objUltimaFechada != null && dtData <= Convert.ToDateTime(objUltimaFechada))
                {
                    throw new Exception("A data contábil " + dtData.ToString("dd/MM/yyyy") + " não é posterior à última data fechada (" + Convert.ToDateTime(objUltimaFechada).ToString("dd/MM/yyyy") + ").");
                }

                // The row starts in state A; PreFecharData and FecharData later update this same
                // row by CDDATA.
                objDados.Executar("INSERT INTO CONTABIL_DATA (CDDATA, CDSITUACAO, CDDTABERT) VALUES (@p0, @p1, @p2)",
                    dtData, Situacao(StatusDataContabil.Aberta), DateTime.Now);
                objDados.Confirmar();
            }
        }

        /// <summary>
        /// Gera (ou gera de novo) os lançamentos da data aberta a partir do que foi gravado no dia e a pré-fecha.
        /// </summary>
        public void PreFecharData(DateTime pDataContabil)
        {
            DateTime dtData = pDataContabil.Date;
            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();

                StatusDataContabil? vSituacao = ConsultarSituacao(objDados, dtData);
                // A missing row gives null and fails like any state other than A or P; accepting P
                // lets a pre-closed date be rebuilt before closing.
                if (vSituacao != StatusDataContabil.Aberta && vSituacao != StatusDataContabil.PreFechada)
                {
                    throw ErroSituacao(dtData, "aberta");
                }

                // One row per source record in the half-open day range: included operations
                // (financed value, null parcel), parcel movements, cessions and repurchases, each
                // tagged with its TipoEventoContabil code. The LEFT JOIN keeps events without
                // CONTABIL_EVENTO setup so the account check below catches them; VALOR > 0 drops
                // zero, negative and null amounts.
                DataSet dsEventos = objDados.Consultar(
                    "SELECT M.EVT, M.NROPER, M.NRPARC, M.VALOR, E.EVDESCR, E.EVCTADEB, E.EVCTACRED FROM (" +
                    "SELECT @p2 AS EVT, OPNROPER AS NROPER, NULL AS NRPARC, OPVLRFIN AS VALOR FROM OPERACAO WHERE OPDTINC >= @p0 AND OPDTINC < @p1 " +
                    "UNION ALL SELECT @p3, OPNROPER, PANRPARC, PAVLRMOV FROM PARCELA_MOVIMENTO WHERE PADTMOV >= @p0 AND PADTMOV < @p1 " +
                    "UNION ALL SELECT @p4, CONROPER, CPNRPARC, CPVLRCED FROM CESSAO_PARCELA WHERE CPDTCESS >= @p0 AND CPDTCESS < @p1 " +
                    "UNION ALL SELECT @p5, CONROPER, CPNRPARC, CPVLRCED FROM CESSAO_PARCELA WHERE CPDTRECOMP >= @p0 AND CPDTRECOMP < @p1) M " +
                    "LEFT JOIN CONTABIL_EVENTO E ON E.EVCODEVT = M.EVT WHERE M.VALOR > 0 ORDER BY M.EVT, M.NROPER, M.NRPARC",
                    dtData, dtData.AddDays(1), (int)TipoEventoContabil.OperacaoIncluida, (int)TipoEventoContabil.MovimentoParcela,
                    (int)TipoEventoContabil.ParcelaCedida, (int)TipoEventoContabil.ParcelaRecomprada);

                // Clearing the date's earlier entries makes a rerun replace rather than duplicate
                // them; the delete stays unconfirmed if a later step throws.
                objDados.Executar("DELETE FROM CONTABIL_LANCAMENTO WHERE LCDATA = @p0", dtData);

                foreach (DataRow drEvento in dsEventos.Tables[0].Rows)
                {
                    string strHistorico = Convert.ToString(drEvento["EVDESCR"]);
                    // Convert.ToString turns a DBNull description into an empty string, so an
                    // event without setup is described by its code, such as "Evento 3".
                    if (string.IsNullOrWhiteSpace(strHistorico))
                    {
                        strHistorico = "Evento " + drEvento["EVT"];
                    }

                    string strDebito = Convert.ToString(drEvento["EVCTADEB"]);
                    string strCredito = Convert.ToString(drEvento["EVCTACRED"]);
                    // A missing account stops the whole pre-close before Confirmar, leaving the
                    // delete and inserts unconfirmed and the state unchanged.
                    if (string.IsNullOrWhiteSpace(strDebito) || string.IsNullOrWhiteSpace(strCredito))
                    {
                        throw new Exception("O tipo de evento contábil " + drEvento["EVT"] + " (" + strHistorico + ") não tem contas de débito e crédito.");
                    }

                    objDados.Executar(
                        "INSERT INTO CONTABIL_LANCAMENTO (LCDATA, LCCODEVT, LCCTADEB, LCCTACRED, LCVALOR, LCHIST, LCNROPER, LCNRPARC) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        dtData, drEvento["EVT"], strDebito, strCredito, drEvento["VALOR"], strHistorico, drEvento["NROPER"], drEvento["NRPARC"]);
                }

                // This runs even when the day had no events, so a quiet day is still pre-closed
                // with no entries.
                objDados.Executar("UPDATE CONTABIL_DATA SET CDSITUACAO = @p0, CDDTPREFECH = @p1 WHERE CDDATA = @p2",
                    Situacao(StatusDataContabil.PreFechada), DateTime.Now, dtData);
                objDados.Confirmar();
            }
        }

        /// <summary>Fecha a data pré-fechada; seus lançamentos não mudam mais.</summary>
        public void FecharData(DateTime pDataContabil)
        {
            DateTime dtData = pDataContabil.Date;
            // Check and change are one statement: only a row in state P matches, so zero affected
            // rows means the date is missing or in state A or F.
            int intLinhas = AcessoDados.ExecutarComando(
                "UPDATE CONTABIL_DATA SET CDSITUACAO = @p0, CDDTFECH = @p1 WHERE CDDATA = @p2 AND CDSITUACAO = @p3",
                Situacao(StatusDataContabil.Fechada), DateTime.Now, dtData, Situacao(StatusDataContabil.PreFechada));

            if (intLinhas == 0)
            {
                throw ErroSituacao(dtData, "pré-fechada");
            }
        }

        #endregion

        #region Remessas

        /// <summary>
        /// Lançamentos da data fechada para o Autbank, uma linha por lançamento:
        /// data;débito;crédito;valor;histórico;operação. Devolve o nome do arquivo.
        /// </summary>
        public string GerarRemessaAutbank(string pDiretorio, DateTime pDataContabil)
        {
            DateTime dtData = pDataContabil.Date;
            DataSet dsLancamentos;
            using (AcessoDados objDados = new AcessoDados())
            {
                // Only the given date must be closed; the connection is released before the file
                // is built.
                VerificarFechada(objDados, dtData);
                dsLancamentos = objDados.Consultar(
                    "SELECT LCCTADEB, LCCTACRED, LCVALOR, LCHIST, LCNROPER FROM CONTABIL_LANCAMENTO WHERE LCDATA = @p0 ORDER BY LCIDLANC", dtData);
            }

            StringBuilder sbArquivo = new StringBuilder();
            foreach (DataRow drLanc in dsLancamentos.Tables[0].Rows)
            {
                // The value uses the current culture's decimal separator, unlike the XML exports
                // that go through Valor; a date without entries still yields an empty file.
                sbArquivo.AppendLine(string.Join(";", dtData.ToString("dd/MM/yyyy"), drLanc["LCCTADEB"], drLanc["LCCTACRED"],
                    Convert.ToDouble(drLanc["LCVALOR"]).ToString("0.00"), drLanc["LCHIST"], drLanc["LCNROPER"]));
            }

            // Rerunning the same date overwrites the earlier file of that name.
            return GravarArquivo(pDiretorio, "CONTABIL_AUTBANK_" + dtData.ToString("yyyyMMdd") + ".txt", sbArquivo.ToString());
        }

        /// <summary>
        /// Documento 3040 (XML) do mês da data: por CPF, as operações com saldo em aberto no fim do mês.
        /// </summary>
        public string GerarRemessa3040(string pDiretorio, DateTime pDataContabil)
        {
            DateTime dtData = pDataContabil.Date;
            // First day of the next month; any day of a month gives the same bound, so the whole
            // month is covered whichever day was passed.
            DateTime dtProximoMes = new DateTime(dtData.Year, dtData.Month, 1).AddMonths(1);
            DataSet dsOperacoes;
            using (AcessoDados objDados = new AcessoDados())
            {
                // Only this one date has to be closed. The query keeps operations included before
                // the bound with a parcel settled on or after it; a parcel with 100 still open and
                // 40 paid after the month gives 140, and PROXVCTO is the earliest such due date
                // from the bound on.
                VerificarFechada(objDados, dtData);
                // Saldo no fim do mês: saldo das parcelas ainda não liquidadas mais o que foi pago delas depois.
                dsOperacoes = objDados.Consultar(
                    "SELECT C.CLCPF, O.OPNROPER, O.OPCODPROD, IFNULL(O.OPVLRFIN, 0) AS OPVLRFIN, " +
                    "SUM(IFNULL(P.PASLDREM, 0) + IFNULL((SELECT SUM(M.PAVLRMOV) FROM PARCELA_MOVIMENTO M " +
                    "WHERE M.OPNROPER = P.OPNROPER AND M.PANRPARC = P.PANRPARC AND M.PADTMOV >= @p0), 0)) AS SALDO, " +
                    "MIN(CASE WHEN P.PADTVCTO >= @p0 THEN P.PADTVCTO END) AS PROXVCTO " +
                    "FROM OPERACAO O JOIN CLIENTE C ON C.CLCODCLI = O.OPCODCLI JOIN PARCELA P ON P.OPNROPER = O.OPNROPER " +
                    "WHERE O.OPDTINC < @p0 AND P.PADTLIQ >= @p0 " +
                    "GROUP BY C.CLCPF, O.OPNROPER, O.OPCODPROD, O.OPVLRFIN HAVING SALDO > 0 ORDER BY C.CLCPF, O.OPNROPER",
                    dtProximoMes);
            }

            XElement xmlDoc = new XElement("Doc3040", new XAttribute("DtBase", dtData.ToString("yyyy-MM")));
            // Current Cli element; rows are sorted by CLCPF, so a change of CPF starts a new
            // client and each CPF gets one element.
            XElement xmlCliente = null;
            foreach (DataRow drOper in dsOperacoes.Tables[0].Rows)
            {
                string strCpf = Convert.ToString(drOper["CLCPF"]);
                if (xmlCliente == null || xmlCliente.Attribute("Cd").Value != strCpf)
                {
                    xmlCliente = new XElement("Cli", new XAttribute("Cd", strCpf));
                    xmlDoc.Add(xmlCliente);
                }

                // DtVencProx is left out when PROXVCTO is null, because XElement skips null
                // content.
                xmlCliente.Add(new XElement("Op",
                    new XAttribute("Contrt", drOper["OPNROPER"]),
                    new XAttribute("Prod", drOper["OPCODPROD"]),
                    new XAttribute("Vlr", Valor(drOper["OPVLRFIN"])),
                    new XAttribute("Saldo", Valor(drOper["SALDO"])),
                    drOper["PROXVCTO"] == DBNull.Value ? null : new XAttribute("DtVencProx", Convert.ToDateTime(drOper["PROXVCTO"]).ToString("yyyy-MM-dd"))));
            }

            return GravarArquivo(pDiretorio, "CONTABIL_3040_" + dtData.ToString("yyyyMM") + ".xml", Xml(xmlDoc));
        }

        /// <summary>
        /// Documento 3050 (XML) do mês da data: por conta, saldo anterior, débitos, créditos e saldo final
        /// dos lançamentos das datas fechadas.
        /// </summary>
        public string GerarRemessa3050(string pDiretorio, DateTime pDataContabil)
        {
            DateTime dtData = pDataContabil.Date;
            // Entries before this day form the opening balance; entries from it up to next month's
            // start form the month's debits and credits.
            DateTime dtInicioMes = new DateTime(dtData.Year, dtData.Month, 1);
            DataSet dsContas;
            using (AcessoDados objDados = new AcessoDados())
            {
                VerificarFechada(objDados, dtData);
                // Each entry is unfolded into a debit row and a credit row for its two accounts.
                // Only dates in state F count, so open or pre-closed days are left out of every
                // total; accounts idle this month still appear with their opening balance.
                dsContas = objDados.Consultar(
                    "SELECT L.CONTA, SUM(CASE WHEN L.LCDATA < @p0 THEN L.DEB - L.CRED ELSE 0 END) AS SALDOANT, " +
                    "SUM(CASE WHEN L.LCDATA >= @p0 THEN L.DEB ELSE 0 END) AS DEBITOS, " +
                    "SUM(CASE WHEN L.LCDATA >= @p0 THEN L.CRED ELSE 0 END) AS CREDITOS FROM (" +
                    "SELECT LCCTADEB AS CONTA, LCDATA, LCVALOR AS DEB, 0.0 AS CRED FROM CONTABIL_LANCAMENTO " +
                    "UNION ALL SELECT LCCTACRED, LCDATA, 0.0, LCVALOR FROM CONTABIL_LANCAMENTO) L " +
                    "JOIN CONTABIL_DATA D ON D.CDDATA = L.LCDATA WHERE D.CDSITUACAO = @p2 AND L.LCDATA < @p1 " +
                    "GROUP BY L.CONTA ORDER BY L.CONTA",
                    dtInicioMes, dtInicioMes.AddMonths(1), Situacao(StatusDataContabil.Fechada));
            }

            XElement xmlDoc = new XElement("Doc3050", new XAttribute("DtBase", dtData.ToString("yyyy-MM")));
            foreach (DataRow drConta in dsContas.Tables[0].Rows)
            {
                double dblSaldoAnterior = Convert.ToDouble(drConta["SALDOANT"]);
                double dblDebitos = Convert.ToDouble(drConta["DEBITOS"]);
                double dblCreditos = Convert.ToDouble(drConta["CREDITOS"]);
                // SaldoFinal is opening plus debits minus credits: 500, 200 and 50 give 650.00.
                xmlDoc.Add(new XElement("Conta",
                    new XAttribute("Cd", drConta["CONTA"]),
                    new XAttribute("SaldoInicial", Valor(dblSaldoAnterior)),
                    new XAttribute("Debitos", Valor(dblDebitos)),
                    new XAttribute("Creditos", Valor(dblCreditos)),
                    new XAttribute("SaldoFinal", Valor(dblSaldoAnterior + dblDebitos - dblCreditos))));
            }

            return GravarArquivo(pDiretorio, "CONTABIL_3050_" + dtData.ToString("yyyyMM") + ".xml", Xml(xmlDoc));
        }

        #endregion

        #region Auxiliares

        private static string Situacao(StatusDataContabil pSituacao)
        {
            // The enum values are the letters' char codes, so the cast back to char yields the
            // stored letter, "F" for Fechada.
            return ((char)pSituacao).ToString();
        }

        private static StatusDataContabil? ConsultarSituacao(AcessoDados pDados, DateTime pData)
        {
            object objSituacao = pDados.Escalar("SELECT CDSITUACAO FROM CONTABIL_DATA WHERE CDDATA = @p0", pData);
            // Null when the date has no row; an unknown stored letter becomes a value equal to no
            // named state and so fails every state test.
            return objSituacao == null ? (StatusDataContabil?)null : (StatusDataContabil)Convert.ToChar(objSituacao);
        }

        private static Exception ErroSituacao(DateTime pData, string pSituacao)
        {
            // Returned rather than thrown, so callers write throw ErroSituacao(...) with the
            // expected state word.
            return new Exception("A data contábil " + pData.ToString("dd/MM/yyyy") + " não está " + pSituacao + ".");
        }

        private static void VerificarFechada(AcessoDados pDados, DateTime pData)
        {
            if (ConsultarSituacao(pDados, pData) != StatusDataContabil.Fechada)
            {
                throw ErroSituacao(pData, "fechada");
            }
        }

        private static string Valor(object pValor)
        {
            // Invariant culture keeps a dot separator: 1234.5 becomes "1234.50".
            return Convert.ToDouble(pValor).ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string Xml(XElement pDocumento)
        {
            // XElement.ToString omits the declaration, so it is prepended; utf-8 matches
            // File.WriteAllText's default encoding.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine + pDocumento.ToString() + Environment.NewLine;
        }

        private static string GravarArquivo(string pDiretorio, string pNomeArquivo, string pConteudo)
        {
            Directory.CreateDirectory(pDiretorio);
            File.WriteAllText(Path.Combine(pDiretorio, pNomeArquivo), pConteudo);
            // Only the bare file name goes back, not the combined path.
            return pNomeArquivo;
        }

        #endregion
    }
}
