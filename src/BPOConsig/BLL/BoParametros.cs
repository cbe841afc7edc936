/*
 * Loads the loan back office's general settings, the BCP and Não Perturbe directories, from the
 * PARAMETRO_BACKOFFICE row with PMID 1, reading only the first row returned.
 */
using System;
using System.Data;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Parâmetros gerais do back office de empréstimo.
    /// </summary>
    public class BoParametros
    {
        #region Metodos

        /// <summary>Parâmetros gerais (diretórios do Não Perturbe), da linha PMID = 1.</summary>
        public Parametros ConsultarParametros()
        {
            DataSet dsParametros = AcessoDados.ConsultarDataSet("SELECT PMDIRBCP, PMDIRNAOPERT FROM PARAMETRO_BACKOFFICE WHERE PMID = 1");

            // A missing row is an error rather than a null result, so callers always get a filled
            // Parametros.
            if (dsParametros.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Parâmetros do back office (PARAMETRO_BACKOFFICE) não cadastrados.");
            }

            DataRow drParametros = dsParametros.Tables[0].Rows[0];
            Parametros objParametros = new Parametros();
            // Convert.ToString turns a NULL column into an empty string, not null, so a directory
            // left unset arrives as "".
            objParametros.DiretorioBCP = Convert.ToString(drParametros["PMDIRBCP"]);
            objParametros.DiretorioArquivoNaoPerturbeExtracao = Convert.ToString(drParametros["PMDIRNAOPERT"]);
            return objParametros;
        }

        #endregion
    }
}
