using System;
using System.Data;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Empregadores (convênios) do back office de empréstimo.
    /// </summary>
    public class BoEmpregador
    {
        #region Metodos

        /// <summary>Empregador pelo código (dia de corte, carência, dia de vencimento); null quando não existe.</summary>
        public Empregador ConsultarEmpregador(int pCodigoEmpregador)
        {
            DataSet dsEmpregador = AcessoDados.ConsultarDataSet(
                "SELECT EMDIACORTE, EMFXCAREN, EMDIAVCTO FROM EMPREGADOR WHERE EMCODEMP = @p0", pCodigoEmpregador);

            if (dsEmpregador.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            DataRow drEmpregador = dsEmpregador.Tables[0].Rows[0];
            Empregador objEmpregador = new Empregador();
            objEmpregador.DiaCorte = Convert.ToInt32(drEmpregador["EMDIACORTE"]);
            objEmpregador.FaixaDeCarencia = Convert.ToInt32(drEmpregador["EMFXCAREN"]);
            objEmpregador.DiaVencimento = Convert.ToInt32(drEmpregador["EMDIAVCTO"]);
            return objEmpregador;
        }

        #endregion
    }
}
