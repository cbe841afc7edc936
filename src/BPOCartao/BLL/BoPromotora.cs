/*
 * Looks up a promoter by code and returns it with only its matrix code filled in. A missing
 * promoter, or one with a NULL matrix, raises an exception, ending the store, operator, manager
 * and promoter chain.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Promotoras.
    /// </summary>
    public class BoPromotora
    {
        #region Metodos

        /// <summary>Promotora pelo código, com a sua matriz.</summary>
        public Promotora ConsultarPromotora_Codigo(int pCodigo)
        {
            DataTable dtPromotora = AcessoDados.ConsultarDataSet("SELECT PTCODMATRIZ FROM PROMOTORA WHERE PTCODPROMOT = @p0 AND PTCODMATRIZ IS NOT NULL", pCodigo).Tables[0];
            if (dtPromotora.Rows.Count == 0)
            {
                throw new Exception(string.Format("Promotora {0} não cadastrada ou sem matriz!", pCodigo));
            }
            // The Matriz carries only the code read from PTCODMATRIZ.
            return new Promotora { Codigo = pCodigo, MatrizPromotora = new Matriz { Codigo = Convert.ToInt32(dtPromotora.Rows[0]["PTCODMATRIZ"]) } };
        }

        #endregion
    }
}
