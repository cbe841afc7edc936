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
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
