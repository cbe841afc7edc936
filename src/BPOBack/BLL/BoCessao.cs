/*
 * Reads one receivables assignment from CESSAO and stores the date of the last liquidation sent in
 * the back office parameter row.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Cessões de recebíveis.
    /// </summary>
    public class BoCessao
    {
        #region Metodos

        /// <summary>
        /// Cessão pelo código.
        /// </summary>
        public Cessao ConsultarCessao(string pCodigoCessao)
        {
            DataSet dsCessao = AcessoDados.ConsultarDataSet(
                "SELECT CSCODFIDC, CSSISEXT, CSTPCESS FROM CESSAO WHERE CSNRCESS = @p0", pCodigoCessao);
            // An unknown assignment code raises an exception instead of returning null.
            if (dsCessao.Tables[0].Rows.Count == 0)
            {
                throw new Exception("Cessão " + pCodigoCessao + " não cadastrada!");
            }

            DataRow drCessao = dsCessao.Tables[0].Rows[0];
            Cessao objCessao = new Cessao();
            objCessao.CodigoFIDC = Convert.ToInt32(drCessao["CSCODFIDC"]);
            // External system and assignment type are stored as integers and cast to their enums
            // without checking that the value is defined.
            objCessao.SistemaExternoCessao = (TiposBack.TipoSistemaExternoCessao)Convert.ToInt32(drCessao["CSSISEXT"]);
            objCessao.TipoDeCessao = (TiposBack.TipoCessao)Convert.ToInt32(drCessao["CSTPCESS"]);
            return objCessao;
        }

        /// <summary>
        /// Guarda a data da última liquidação enviada.
        /// </summary>
        public void AtualizarDataUltimaLiquidacao(DateTime pData)
        {
            // The date lives in the single parameter row with PMID 1; if that row is missing,
            // nothing is updated.
            AcessoDados.ExecutarComando("UPDATE PARAMETRO_BACKOFFICE SET PMDTULTLIQCESS = @p0 WHERE PMID = 1", pData);
        }

        #endregion
    }
}
