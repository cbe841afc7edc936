using System;

namespace TELVOVIO.BPOCmss.BLL
{
    /// <summary>
    /// Fechamento das comissões das promotoras.
    /// </summary>
    public class BoCalculoComissao
    {
        #region Metodos

        /// <summary>
        /// Baixa, na data do movimento, as comissões em aberto da promotora geradas até a data limite.
        /// </summary>
        public void BaixarComissoesPMT(int pCodigoPromotora, DateTime pDataLimite, DateTime pDataMovimento)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        /// <summary>
        /// Estorna, na data do movimento, as comissões da promotora até a data limite cuja operação
        /// foi cancelada.
        /// </summary>
        public void EstornarComissoes(int pCodigoPromotora, DateTime pDataLimite, DateTime pDataMovimento)
        {
            throw new NotImplementedException("Auxílio Brasil authorization check (KardBank), Não Perturbe extraction, commission closing");
        }

        #endregion
    }
}
