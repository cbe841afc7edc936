/*
 * Looks up an operator by code and returns it with only its manager's code filled in. A missing
 * operator, or one whose manager is NULL, raises an exception, so callers need no null check.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Operadores.
    /// </summary>
    public class BoOperador
    {
        #region Metodos

        /// <summary>Operador pelo código, com o seu gerente.</summary>
        public Operador ConsultarOperador_Codigo(int pCodigo)
        {
            DataTable dtOperador = AcessoDados.ConsultarDataSet("SELECT ODCODGER FROM OPERADOR WHERE ODCODOPER = @p0 AND ODCODGER IS NOT NULL", pCodigo).Tables[0];
            if (dtOperador.Rows.Count == 0)
            {
                throw new Exception(string.Format("Operador {0} não cadastrado ou sem gerente!", pCodigo));
            }
            // The manager code can be passed to BoGerente.ConsultarGerente_Codigo to reach its
            // promoter.
            return new Operador { Codigo = pCodigo, GerenteOperador = new Gerente { Codigo = Convert.ToInt32(dtOperador.Rows[0]["ODCODGER"]) } };
        }

        #endregion
    }
}
