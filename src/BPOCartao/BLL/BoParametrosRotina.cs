/*
 * Reads and writes the named parameters of one routine in PARAMETRO_ROTINA, always filtered by
 * back-office code 2, so rows of other back offices are neither read nor changed. Reading turns
 * each row into a name/content pair in name order; writing upserts a single pair.
 */
using System;
using System.Data;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Parâmetros das rotinas do cartão (PARAMETRO_ROTINA com RTCODBKO 2).
    /// </summary>
    public class BoParametrosRotina
    {
        #region Variaveis Privadas

        /// <summary>
        /// Both statements pass this code; the same table holds the loan back office's routines
        /// under code 1.
        /// </summary>
        private const int CodigoBackOffice = 2;

        #endregion

        #region Metodos

        /// <summary>Parâmetros (nome e conteúdo) da rotina.</summary>
        public ParametrosRotina ConsultarParametrosRotina(string pRotina)
        {
            DataSet dsParametros = AcessoDados.ConsultarDataSet(
                "SELECT RTNOMEPARAM, RTCONTEUDO FROM PARAMETRO_ROTINA WHERE RTCODBKO = @p0 AND RTROTINA = @p1 ORDER BY RTNOMEPARAM",
                CodigoBackOffice, pRotina);

            ParametrosRotina objParametros = new ParametrosRotina();
            foreach (DataRow drParametro in dsParametros.Tables[0].Rows)
            {
                ParametroRotina objParametro = new ParametroRotina();
                objParametro.NomeParametro = Convert.ToString(drParametro["RTNOMEPARAM"]);
                // A database NULL becomes a null Conteudo, not an empty string, so an unset value
                // can be told from a blank one.
                objParametro.Conteudo = drParametro["RTCONTEUDO"] == DBNull.Value ? null : Convert.ToString(drParametro["RTCONTEUDO"]);
                objParametros.Add(objParametro);
            }
            return objParametros;
        }

        /// <summary>Grava o conteúdo de um parâmetro da rotina (inclui o parâmetro quando não existe).</summary>
        public void AtualizarParametroRotina(string pRotina, string pNomeParametro, string pConteudo)
        {
            // ON CONFLICT needs a unique key on these three columns: an existing parameter gets
            // only its content replaced, and a new one is inserted.
            AcessoDados.ExecutarComando(
                "INSERT INTO PARAMETRO_ROTINA (RTCODBKO, RTROTINA, RTNOMEPARAM, RTCONTEUDO) VALUES (@p0, @p1, @p2, @p3) " +
                "ON CONFLICT (RTCODBKO, RTROTINA, RTNOMEPARAM) DO UPDATE SET RTCONTEUDO = excluded.RTCONTEUDO",
                CodigoBackOffice, pRotina, pNomeParametro, pConteudo);
        }

        #endregion
    }
}
