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
        /// Todos os bancos cadastrados.
        /// </summary>
        public Bancos ObterListaBancos()
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>
        /// Banco pelo código.
        /// </summary>
        public Banco ConsultarBanco(int pCodigoBanco)
        {
            DataSet dsBanco = AcessoDados.ConsultarDataSet(
                "SELECT BCNOMEBANCO, BCCNPJ FROM BANCO WHERE BCCODBANCO = @p0", pCodigoBanco);
            if (dsBanco.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Banco " + pCodigoBanco + " não cadastrado!");
            }

            Banco objBanco = new Banco();
            objBanco.NomeBanco = Convert.ToString(dsBanco.Tables[0].Rows[0]["BCNOMEBANCO"]);
            objBanco.CNPJ = Convert.ToString(dsBanco.Tables[0].Rows[0]["BCCNPJ"]);
            return objBanco;
        }

        #endregion
    }
}
