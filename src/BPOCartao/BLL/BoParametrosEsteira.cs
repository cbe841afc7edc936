using System;
using System.Data;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Esteira de propostas do cartão.
    /// </summary>
    public class BoParametrosEsteira
    {
        #region Metodos

        /// <summary>Propostas paradas na esteira, com a ação pendente e o usuário da esteira (colunas PRNRPROP, AEACAO, AEUSUEST).</summary>
        public DataSet ConsultarPropostasParadasEsteiras()
        {
            return AcessoDados.ConsultarDataSet(TELVOVIO.BPOConsig.BLL.BoParametrosEsteira.SqlPropostasParadas, 2, DateTime.Now);
        }

        #endregion
    }
}
