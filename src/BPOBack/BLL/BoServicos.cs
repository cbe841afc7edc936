/*
 * Drives a queue of services kept in the SERVICO table. A row is inserted as Pendente and listed
 * by ConsultarServicosPendentes once its DTAGENDAMENTO has passed. IniciarServico marks it
 * Processando, and FinalizarServico writes the final status, end time and message. While a service
 * runs it can record key/value pairs in SERVICO_RETORNO, which ConsultarRetornoServico searches to
 * find the newest service of a type that stored a given value. The class keeps no fields; all
 * shared state lives in these two tables.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Fila de serviços (tabela SERVICO) e os retornos que cada serviço grava (SERVICO_RETORNO).
    /// </summary>
    public class BoServicos
    {
        #region Consultas

        /// <summary>Serviço pelo id; null quando não existe.</summary>
        public Servico ConsultarServico(int pIdServico)
        {
            DataSet dsServico = AcessoDados.ConsultarDataSet(
                "SELECT IDSERVICO, NRPROP, CHAVEEXTERNA, CHAVEEXTERNA2, CHAVEEXTERNA3, CHAVEEXTERNA4, CDBACKOFFICE, LOGINUSUARIO " +
                "FROM SERVICO WHERE IDSERVICO = @p0", pIdServico);

            // An unknown id returns null instead of throwing, so callers must test the result
            // before using it.
            if (dsServico.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            DataRow drServico = dsServico.Tables[0].Rows[0];
            Servico objServico = new Servico();
            objServico.IDServico = Convert.ToInt32(drServico["IDSERVICO"]);
            // NRPROP and CDBACKOFFICE use Convert.ToInt32, which throws on a NULL column, while
            // the external keys and login use Convert.ToString and become empty strings instead.
            objServico.NumeroProposta = Convert.ToInt32(drServico["NRPROP"]);
            objServico.ChaveExterna = Convert.ToString(drServico["CHAVEEXTERNA"]);
            objServico.ChaveExterna2 = Convert.ToString(drServico["CHAVEEXTERNA2"]);
            objServico.ChaveExterna3 = Convert.ToString(drServico["CHAVEEXTERNA3"]);
            objServico.ChaveExterna4 = Convert.ToString(drServico["CHAVEEXTERNA4"]);
            objServico.CodigoBackOffice = Convert.ToInt32(drServico["CDBACKOFFICE"]);
            objServico.LoginUsuario = Convert.ToString(drServico["LOGINUSUARIO"]);
            return objServico;
        }

        /// <summary>
        /// Serviços pendentes com data de agendamento até pData, em ordem de id
        /// (IDSERVICO, TPSERVICO, DTINICIO).
        /// </summary>
        public DataSet ConsultarServicosPendentes(DateTime pData)
        {
            // Returns the raw DataSet in ascending id order. A row scheduled after pData stays out
            // until a later call passes a date at or beyond its DTAGENDAMENTO.
            return AcessoDados.ConsultarDataSet(
                "SELECT IDSERVICO, TPSERVICO, DTINICIO FROM SERVICO WHERE STATUS = @p0 AND DTAGENDAMENTO <= @p1 ORDER BY IDSERVICO",
                (int)TiposBack.StatusProcessamento.Pendente, pData);
        }

        /// <summary>
        /// Serviço de um tipo com o retorno (nome, valor) informado; null quando não há.
        /// </summary>
        public ServicoRetorno ConsultarRetornoServico(TiposBack.TipoServico pTipoServico, string pChave, string pValor)
        {
            // When several services of this type stored the same key and value, ORDER BY IDSERVICO
            // DESC with LIMIT 1 returns only the highest id.
            object objIdServico = AcessoDados.ConsultarEscalar(
                "SELECT S.IDSERVICO FROM SERVICO S INNER JOIN SERVICO_RETORNO R ON R.IDSERVICO = S.IDSERVICO " +
                "WHERE S.TPSERVICO = @p0 AND R.CHAVE = @p1 AND R.VALOR = @p2 ORDER BY S.IDSERVICO DESC LIMIT 1",
                (int)pTipoServico, pChave, pValor);

            // A null scalar means no match. On a match, only IDServico is set on the result; the
            // key and value are not copied back.
            if (objIdServico == null)
            {
                return null;
            }

            ServicoRetorno objRetorno = new ServicoRetorno();
            objRetorno.IDServico = Convert.ToInt32(objIdServico);
            return objRetorno;
        }

        #endregion

        #region Inclusao

        /// <summary>
        /// Inserts the row directly as Pendente with no duplicate check. DTINICIO, DTFIM and
        /// MENSAGEM are left to the table until IniciarServico and FinalizarServico fill them.
        /// </summary>
        public void IncluirServico(TiposBack.TipoServico pTipoServico, int pNumeroProposta, DateTime pDataAgendamento, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, string pLoginUsuario)
        {
            AcessoDados.ExecutarComando(
                "INSERT INTO SERVICO (TPSERVICO, NRPROP, DTAGENDAMENTO, CHAVEEXTERNA, CHAVEEXTERNA2, CHAVEEXTERNA3, CHAVEEXTERNA4, CDBACKOFFICE, LOGINUSUARIO, STATUS) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                (int)pTipoServico, pNumeroProposta, pDataAgendamento, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4,
                pCodigoBackOffice, pLoginUsuario, (int)TiposBack.StatusProcessamento.Pendente);
        }

        /// <summary>
        /// Agenda a próxima execução de um serviço recorrente, só quando ainda não há um serviço
        /// pendente do mesmo tipo.
        /// </summary>
        public void AgendarServico(TiposBack.TipoServico pTipoServico, int pNumeroProposta, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, DateTime pDataAgendamento, string pLoginUsuario)
        {
            // The count looks only at type and Pendente status, not at proposal or keys. A pending
            // row of the same type for another proposal therefore blocks the insert, while a
            // Processando row does not.
            object objPendente = AcessoDados.ConsultarEscalar(
                "SELECT COUNT(*) FROM SERVICO WHERE TPSERVICO = @p0 AND STATUS = @p1",
                (int)pTipoServico, (int)TiposBack.StatusProcessamento.Pendente);

            if (Convert.ToInt32(objPendente) == 0)
            {
                IncluirServico(pTipoServico, pNumeroProposta, pDataAgendamento, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4, pCodigoBackOffice, pLoginUsuario);
            }
        }

        public void IncluirServicoRetorno(int pIdServico, string pChave, string pValor)
        {
            // Nothing checks that the service exists or that the key is new, so repeated calls add
            // repeated pairs.
            AcessoDados.ExecutarComando("INSERT INTO SERVICO_RETORNO (IDSERVICO, CHAVE, VALOR) VALUES (@p0, @p1, @p2)", pIdServico, pChave, pValor);
        }

        #endregion

        #region Execucao

        /// <summary>Marca o serviço em processamento.</summary>
        public void IniciarServico(int pIdServico)
        {
            // Clearing DTFIM and MENSAGEM lets a service that is started again avoid showing the
            // end time and message of an earlier run. DTINICIO takes the local clock.
            AcessoDados.ExecutarComando("UPDATE SERVICO SET STATUS = @p0, DTINICIO = @p1, DTFIM = NULL, MENSAGEM = NULL WHERE IDSERVICO = @p2",
                (int)TiposBack.StatusProcessamento.Processando, DateTime.Now, pIdServico);
        }

        /// <summary>Grava o resultado final do serviço.</summary>
        public void FinalizarServico(int pIdServico, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            // The status written is whatever the caller passes; the row is not required to be
            // Processando first.
            AcessoDados.ExecutarComando("UPDATE SERVICO SET STATUS = @p0, DTFIM = @p1, MENSAGEM = @p2 WHERE IDSERVICO = @p3",
                (int)pStatus, DateTime.Now, pMensagem, pIdServico);
        }

        #endregion
    }
}
