using System;
using System.Data;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Remessa de pagamentos CNAB Santander.
    /// </summary>
    public class BoCNABSantander
    {
        #region Metodos

        /// <summary>
        /// Propostas de cartão aprovadas aguardando pagamento (situação 'P') que não estão numa
        /// remessa em processamento ou já paga, com os dados bancários do beneficiário e o endereço
        /// residencial do cliente.
        /// </summary>
        public DataSet ConsultarPropostasRemessaCNAB()
        {
            return AcessoDados.ConsultarDataSet(
                "SELECT PP.PPVLRLIQ, PR.PRNROPER, PB.PBNRBCO, PB.PBNRAGE, PB.PBNRCC, PB.PBDVCC, PB.PBNOMEBNF, PB.PBCGC, PR.PRNRPROP, PB.PBTPCONTA, " +
                "E.CEEND AS CLIENTE_LOGRADOURO, E.CENREND AS CLIENTE_NUMERO, E.CECMPLTO AS CLIENTE_CMPLTO, E.CEBAIRRO AS CLIENTE_BAIRRO, " +
                "E.CECIDADE AS CLIENTE_CIDADE, E.CECEP AS CLIENTE_CEP, E.CEUF AS CLIENTE_UF " +
                "FROM PROPOSTA PR " +
                "INNER JOIN PROPOSTA_PRODUTO PP ON PP.PRNRPROP = PR.PRNRPROP " +
                "INNER JOIN PROPOSTA_BENEFICIARIO PB ON PB.PRNRPROP = PR.PRNRPROP " +
                "LEFT JOIN CLIENTE_ENDERECO E ON E.CLCODCLI = PR.PRCODCLI AND E.CETPEND = @p0 " +
                "WHERE PR.PRCODBKO = 2 AND PR.PRSITUACAO = 'P' " +
                "AND NOT EXISTS (SELECT 1 FROM PROPOSTA_LIBERACAO PL WHERE PL.PRNRPROP = PR.PRNRPROP AND PL.PLSTATUS IN (@p1, @p2)) " +
                "ORDER BY PR.PRNRPROP",
                (int)TiposCartao.TipoEndereco.Residencial, (int)TiposCartao.StatusProcessamento.Processando, (int)TiposCartao.StatusProcessamento.Valido);
        }

        #endregion
    }
}
