/*
 * Wraps one SQLite connection per instance: the constructor opens it and, the first time a given
 * connection string is seen in the process, runs Dados/schema.sql on it. Commands built by
 * CriarComando bind arguments by position and join the instance's transaction while one is open.
 * Confirmar commits that transaction, and Dispose rolls back any unconfirmed one before closing
 * the connection. The static shortcuts each open, use and dispose a fresh instance, so they never
 * join another instance's transaction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace TELVOVIO.Dados
{
    /// <summary>
    /// Único ponto de acesso ao banco SQLite (connection string "BPO"). Os valores vão sempre como
    /// parâmetros @p0, @p1... na ordem em que são passados. O schema.sql é aplicado na primeira
    /// abertura de cada banco.
    /// </summary>
    public class AcessoDados : IDisposable
    {
        #region Variaveis

        /// <summary>
        /// Connection strings whose schema has already run, shared by every instance and keyed by
        /// the exact string text; the lock lets concurrent constructors run the script only once.
        /// </summary>
        private static readonly HashSet<string> _bancosPreparados = new HashSet<string>();
        private SqliteConnection _conexao;
        private SqliteTransaction _transacao;

        #endregion

        #region Construtor

        public AcessoDados()
        {
            string strConexao = ConfigurationManager.ConnectionStrings["BPO"].ConnectionString;
            _conexao = new SqliteConnection(strConexao);
            _conexao.Open();

            lock (_bancosPreparados)
            {
                // The string is added only after the script succeeds, so if schema.sql fails the
                // next constructor runs it again.
                if (!_bancosPreparados.Contains(strConexao))
                {
                    // Read from the application base directory, so the file must sit under Dados
                    // next to the binaries.
                    string strSchema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dados", "schema.sql"));
                    using (SqliteCommand cmd = new SqliteCommand(strSchema, _conexao))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    _bancosPreparados.Add(strConexao);
                }
            }
        }

        #endregion

        #region Transacao

        public void IniciarTransacao()
        {
            // Later commands on this instance pick up _transacao in CriarComando; commands from
            // other instances do not.
            _transacao = _conexao.BeginTransaction();
        }

        public void Confirmar()
        {
            _transacao.Commit();
            // Clearing the field keeps Dispose from rolling back a committed transaction.
            _transacao = null;
        }

        #endregion

        #region Comandos

        /// <summary>Executa a consulta e devolve o resultado em Tables[0].</summary>
        public DataSet Consultar(string pSql, params object[] pParametros)
        {
            DataSet dsRetorno = new DataSet();
            DataTable dtRetorno = new DataTable();

            using (SqliteCommand cmd = CriarComando(pSql, pParametros))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Columns are typed object, so each cell keeps the provider's own value type,
                    // for example long for SQLite integers.
                    dtRetorno.Columns.Add(reader.GetName(i), typeof(object));
                }

                while (reader.Read())
                {
                    object[] vValores = new object[reader.FieldCount];
                    reader.GetValues(vValores);
                    dtRetorno.Rows.Add(vValores);
                }
            }

            // A query with no rows still returns Tables[0] with its columns.
            dsRetorno.Tables.Add(dtRetorno);
            return dsRetorno;
        }

        /// <summary>Primeira coluna da primeira linha, ou null.</summary>
        public object Escalar(string pSql, params object[] pParametros)
        {
            using (SqliteCommand cmd = CriarComando(pSql, pParametros))
            {
                object objValor = cmd.ExecuteScalar();
                // No row and a NULL value both come back as null.
                return objValor == DBNull.Value ? null : objValor;
            }
        }

        /// <summary>Executa o comando e devolve o número de linhas afetadas.</summary>
        public int Executar(string pSql, params object[] pParametros)
        {
            using (SqliteCommand cmd = CriarComando(pSql, pParametros))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private SqliteCommand CriarComando(string pSql, object[] pParametros)
        {
            SqliteCommand cmd = new SqliteCommand(pSql, _conexao, _transacao);
            for (int i = 0; i < pParametros.Length; i++)
            {
                // Each argument becomes @p0, @p1… by position, and null becomes DBNull. For
                // example, Executar("UPDATE t SET a = @p0 WHERE id = @p1", 5, 7) binds 5 to @p0
                // and 7 to @p1.
                cmd.Parameters.AddWithValue("@p" + i, pParametros[i] ?? DBNull.Value);
            }
            return cmd;
        }

        #endregion

        #region Atalhos

        /// <summary>
        /// Opens, runs and disposes its own connection; with no transaction, SQLite commits the
        /// statement on its own.
        /// </summary>
        public static DataSet ConsultarDataSet(string pSql, params object[] pParametros)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                return objDados.Consultar(pSql, pParametros);
            }
        }

        public static object ConsultarEscalar(string pSql, params object[] pParametros)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                return objDados.Escalar(pSql, pParametros);
            }
        }

        public static int ExecutarComando(string pSql, params object[] pParametros)
        {
            using (AcessoDados objDados = new AcessoDados())
            {
                return objDados.Executar(pSql, pParametros);
            }
        }

        #endregion

        public void Dispose()
        {
            if (_transacao != null)
            {
                // Reached when Confirmar was not called, for example after an exception between
                // IniciarTransacao and Confirmar, so the uncommitted work is discarded.
                _transacao.Rollback();
            }
            _conexao.Dispose();
        }
    }
}
