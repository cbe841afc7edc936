/*
 * Reads bank names and CNPJs from the BANCO table, either the whole list or one bank by code.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Bancos cadastrados.
    /// </summary>
    public class BoBanco
    {
        #region Metodos

        /// <summary>
        /// Todos os bancos cadastrados, em ordem de código.
        /// </summary>
        public Bancos ObterListaBancos()
        {
            // Sorted by BCCODBANCO, but the code itself isn't loaded into Banco; only name and
            // CNPJ are.
            DataSet dsBancos = AcessoDados.ConsultarDataSet("SELECT BCNOMEBANCO, BCCNPJ FROM BANCO ORDER BY BCCODBANCO");

            Bancos objBancos = new Bancos();
            foreach (DataRow drBanco in dsBancos.Tables[0].Rows)
            {
                Banco objBanco = new Banco();
                objBanco.NomeBanco = Convert.ToString(drBanco["BCNOMEBANCO"]);
                objBanco.CNPJ = Convert.ToString(drBanco["BCCNPJ"]);
                objBancos.Add(objBanco);
            }
            return objBancos;
        }

        /// <summary>
        /// Banco pelo código.
        /// </summary>
        public Banco ConsultarBanco(int pCodigoBanco)
        {
            DataSet dsBanco = AcessoDados.ConsultarDataSet(
                "SELECT BCNOMEBANCO, BCCNPJ FROM BANCO WHERE BCCODBANCO = @p0", pCodigoBanco);
            // An unknown code raises an exception rather than returning null, while the list
            // method simply returns an empty list when there are no banks.
            if (dsBanco.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Banco " + pCodigoBanco + " não cadastrado!");
            }

            // Only the first row is used; name and CNPJ go through Convert.ToString, which yields
            // an empty string for a database null.
            Banco objBanco = new Banco();
            objBanco.NomeBanco = Convert.ToString(dsBanco.Tables[0].Rows[0]["BCNOMEBANCO"]);
            objBanco.CNPJ = Convert.ToString(dsBanco.Tables[0].Rows[0]["BCCNPJ"]);
            return objBanco;
        }

        #endregion
    }
}
