/*
 * Looks up a store by code and returns it with only its operator's code filled in. A missing
 * store, or one with a NULL operator, raises an exception instead of returning null.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Lojas.
    /// </summary>
    public class BoLoja
    {
        #region Metodos

        /// <summary>Loja pelo código, com o seu operador.</summary>
        public Loja ConsultarLoja_Codigo(int pCodigo)
        {
            DataTable dtLoja = AcessoDados.ConsultarDataSet("SELECT LJCODOPER FROM LOJA WHERE LJCODLOJA = @p0 AND LJCODOPER IS NOT NULL", pCodigo).Tables[0];
            if (dtLoja.Rows.Count == 0)
            {
                throw new Exception(string.Format("Loja {0} não cadastrada ou sem operador!", pCodigo));
            }
            // The returned code can be passed to BoOperador.ConsultarOperador_Codigo to reach the
            // next level.
            return new Loja { Codigo = pCodigo, OperadorLoja = new Operador { Codigo = Convert.ToInt32(dtLoja.Rows[0]["LJCODOPER"]) } };
        }

        #endregion
    }
}
