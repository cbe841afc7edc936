/*
 * Reads one routine's named parameters from PARAMETRO_ROTINA for back-office code 1, turning each
 * row into a name/content pair in name order; a routine with no rows gives an empty list.
 */
using System;
using System.Data;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Parâmetros das rotinas do back office de empréstimo (PARAMETRO_ROTINA com RTCODBKO 1).
    /// </summary>
    public class BoParametrosRotina
    {
        #region Metodos

        /// <summary>Parâmetros (nome e conteúdo) da rotina.</summary>
        public ParametrosRotina ConsultarParametrosRotina(string pRotina)
        {
            // The back-office code is written into the SQL text here, while the card back office
            // passes its code 2 as a parameter.
            DataSet dsParametros = AcessoDados.ConsultarDataSet(
                "SELECT RTNOMEPARAM, RTCONTEUDO FROM PARAMETRO_ROTINA WHERE RTCODBKO = 1 AND RTROTINA = @p0 ORDER BY RTNOMEPARAM",
                pRotina);

            ParametrosRotina objParametros = new ParametrosRotina();
            foreach (DataRow drParametro in dsParametros.Tables[0].Rows)
            {
                ParametroRotina objParametro = new ParametroRotina();
                objParametro.NomeParametro = Convert.ToString(drParametro["RTNOMEPARAM"]);
                // NULL content becomes null, while a NULL name would become an empty string
                // through Convert.ToString.
                objParametro.Conteudo = drParametro["RTCONTEUDO"] == DBNull.Value ? null : Convert.ToString(drParametro["RTCONTEUDO"]);
                objParametros.Add(objParametro);
            }
            return objParametros;
        }

        #endregion
    }
}
