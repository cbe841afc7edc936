using System;
using System.Data;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Esteira de propostas do back office de empréstimo.
    /// </summary>
    public class BoParametrosEsteira
    {
        #region Metodos

        /// <summary>
        /// Propostas paradas na esteira, com a ação pendente e o usuário da esteira
        /// (colunas PRNRPROP, AEACAO, AEUSUEST).
        /// </summary>
        public DataSet ConsultarPropostasParadasEsteiras()
        {
            return AcessoDados.ConsultarDataSet(SqlPropostasParadas, 1, DateTime.Now);
        }

        /// <summary>
        /// Propostas do back office @p0 na atividade há mais de AEMINPARADA minutos (até o instante
        /// @p1), numa atividade que tem ação automática.
        /// </summary>
        internal const string SqlPropostasParadas =
            "SELECT PR.PRNRPROP, AE.AEACAO, AE.AEUSUEST FROM PROPOSTA PR " +
            "INNER JOIN ATIVIDADE_ESTEIRA AE ON AE.AECODBKO = PR.PRCODBKO AND AE.AECODATIV = PR.PRCODATIV " +
            "WHERE PR.PRCODBKO = @p0 AND AE.AEACAO <> '' AND AE.AEMINPARADA > 0 " +
            "AND PR.PRDTATIV <= datetime(@p1, '-' || AE.AEMINPARADA || ' minutes') " +
            "ORDER BY PR.PRNRPROP";

        #endregion
    }
}
