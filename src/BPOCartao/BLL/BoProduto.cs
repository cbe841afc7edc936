/*
 * Returns a product's modality code, raising an exception when the product code does not exist.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Produtos do cartão.
    /// </summary>
    public class BoProduto
    {
        #region Metodos

        /// <summary>Produto pelo código.</summary>
        public Produto ConsultarProduto(int pCodigoProduto)
        {
            DataTable dtProduto = AcessoDados.ConsultarDataSet("SELECT PDCODMODAL FROM PRODUTO WHERE PDCODPROD = @p0", pCodigoProduto).Tables[0];
            if (dtProduto.Rows.Count == 0)
            {
                throw new Exception(string.Format("Produto {0} não cadastrado!", pCodigoProduto));
            }
            // Unlike the other lookups, this query allows a NULL PDCODMODAL and leaves it to the
            // helper; the returned Produto holds only the modality, not the product code.
            return new Produto { CodigoModalidade = Util.Converter.NullToInt32Zero(dtProduto.Rows[0]["PDCODMODAL"]) };
        }

        #endregion
    }
}
