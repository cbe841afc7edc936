/*
 * Looks up a manager by code and returns it with only its promoter's code filled in. A missing
 * row, or a manager whose promoter is NULL, raises an exception, so a returned manager always
 * carries a promoter code.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Gerentes.
    /// </summary>
    public class BoGerente
    {
        #region Metodos

        /// <summary>Gerente pelo código, com a sua promotora.</summary>
        public Gerente ConsultarGerente_Codigo(int pCodigo)
        {
            DataTable dtGerente = AcessoDados.ConsultarDataSet("SELECT GRCODPROMOT FROM GERENTE WHERE GRCODGER = @p0 AND GRCODPROMOT IS NOT NULL", pCodigo).Tables[0];
            if (dtGerente.Rows.Count == 0)
            {
                throw new Exception(string.Format("Gerente {0} não cadastrado ou sem promotora!", pCodigo));
            }
            // The promoter gets only its code; its matrix stays null until BoPromotora is asked
            // for it.
            return new Gerente { Codigo = pCodigo, PromotoraGerente = new Promotora { Codigo = Convert.ToInt32(dtGerente.Rows[0]["GRCODPROMOT"]) } };
        }

        #endregion
    }
}
