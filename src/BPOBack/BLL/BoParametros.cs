/*
 * Reads the single back-office settings row (PARAMETRO_BACKOFFICE with PMID 1) and copies its two
 * API tokens and two API URLs into a Parametros object. If that row is missing, the caller gets an
 * exception rather than an empty object.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parâmetros do back office.
    /// </summary>
    public class BoParametros
    {
        #region Metodos

        /// <summary>
        /// Parâmetros do back office (PARAMETRO_BACKOFFICE, PMID = 1).
        /// </summary>
        public Parametros ConsultarParametros()
        {
            DataSet dsParametros = AcessoDados.ConsultarDataSet(
                "SELECT PMTOKENVORTX, PMURLVORTX, PMTOKENMCC, PMURLMCC FROM PARAMETRO_BACKOFFICE WHERE PMID = 1");
            // Rows[0] below needs at least one row, so a missing configuration row fails here
            // instead of giving the caller blank tokens and URLs.
            if (dsParametros.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Parâmetros do back office não cadastrados!");
            }

            DataRow drParametros = dsParametros.Tables[0].Rows[0];
            Parametros objParametros = new Parametros();
            // Convert.ToString turns a NULL column (DBNull) into an empty string, so a missing
            // token or URL arrives as "" rather than null.
            objParametros.TokenVortX = Convert.ToString(drParametros["PMTOKENVORTX"]);
            objParametros.URLApiVortX = Convert.ToString(drParametros["PMURLVORTX"]);
            objParametros.TokenCessaoMCC = Convert.ToString(drParametros["PMTOKENMCC"]);
            objParametros.URLApiCessaoMCC = Convert.ToString(drParametros["PMURLMCC"]);
            return objParametros;
        }

        #endregion
    }
}
