using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Empregadores (convênios) do cartão.
    /// </summary>
    public class BoEmpregador
    {
        #region Metodos

        /// <summary>Empregador pelo código (tipo de dia de vencimento, dia de corte, carência).</summary>
        public Empregador ConsultarEmpregador(int pCodigoEmpregador)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        #endregion
    }
}
