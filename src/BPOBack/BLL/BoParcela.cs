using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Parcelas das operações.
    /// </summary>
    public class BoParcela
    {
        #region Metodos

        /// <summary>
        /// Parcelas da operação, em ordem de número, para a prorrogação de vencimento.
        /// </summary>
        public Parcelas ConsultarParcelasProrrogacaoVcto(string pNumeroOperacao)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        #endregion
    }
}
