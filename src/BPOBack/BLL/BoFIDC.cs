/*
 * Loads a fund's name, CNPJ and bank account by its code into a FIDC object, throwing when no row
 * matches.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Fundos (FIDC) cessionários.
    /// </summary>
    public class BoFIDC
    {
        #region Metodos

        /// <summary>
        /// Fundo pelo código.
        /// </summary>
        public FIDC ConsultarFIDC(int pCodigoFIDC)
        {
            DataSet dsFIDC = AcessoDados.ConsultarDataSet(
                "SELECT FDNOME, FDCNPJ, FDBANCO, FDAGENCIA, FDCONTA FROM FIDC WHERE FDCODFIDC = @p0", pCodigoFIDC);
            // An unknown code throws an exception with the code in its message instead of
            // returning null. Only the first row is read.
            if (dsFIDC.Tables[0].Rows.Count == 0)
            {
                throw new Exception("FIDC " + pCodigoFIDC + " não cadastrado!");
            }

            DataRow drFIDC = dsFIDC.Tables[0].Rows[0];
            FIDC objFIDC = new FIDC();
            // Convert.ToString turns a DBNull column into an empty string, so a null column never
            // yields a null property.
            objFIDC.Nome = Convert.ToString(drFIDC["FDNOME"]);
            objFIDC.CNPJ = Convert.ToString(drFIDC["FDCNPJ"]);
            objFIDC.Banco = Convert.ToString(drFIDC["FDBANCO"]);
            objFIDC.Agencia = Convert.ToString(drFIDC["FDAGENCIA"]);
            objFIDC.Conta = Convert.ToString(drFIDC["FDCONTA"]);
            return objFIDC;
        }

        #endregion
    }
}
