/*
 * Looks up a card employer by code and maps its due-day type, cut-off day and grace band into an
 * Empregador.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.Util;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Empregadores (convênios) do cartão.
    /// </summary>
    public class BoEmpregador
    {
        #region Metodos

        /// <summary>Empregador pelo código (tipo de dia de vencimento, dia de corte, carência).</summary>
        public Empregador ConsultarEmpregador(int pCodigoEmpregador)
        {
            DataTable dtEmpregador = AcessoDados.ConsultarDataSet(
                "SELECT EMTPDIAVCTO, EMDIACORTE, EMFXCAREN FROM EMPREGADOR WHERE EMCODEMP = @p0", pCodigoEmpregador).Tables[0];
            if (dtEmpregador.Rows.Count == 0)
            {
                // No row gives null, not an empty Empregador, so callers must check.
                return null;
            }

            Empregador objEmpregador = new Empregador();
            // Only the first row is read, and Convert.ToString turns a null EMTPDIAVCTO into an
            // empty string.
            objEmpregador.TipoDiaVencimento = Convert.ToString(dtEmpregador.Rows[0]["EMTPDIAVCTO"]);
            // The two integer columns go through Converter.NullToInt32Zero instead of
            // Convert.ToInt32.
            objEmpregador.DiaCorte = Converter.NullToInt32Zero(dtEmpregador.Rows[0]["EMDIACORTE"]);
            objEmpregador.FaixaDeCarencia = Converter.NullToInt32Zero(dtEmpregador.Rows[0]["EMFXCAREN"]);
            return objEmpregador;
        }

        #endregion
    }
}
