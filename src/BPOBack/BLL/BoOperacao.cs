using System;
using TELVOVIO.BPOBack.DML;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Operações do back office.
    /// </summary>
    public class BoOperacao
    {
        #region Metodos

        /// <summary>
        /// Dados básicos da operação pelo número.
        /// </summary>
        public Operacao ConsultarOperacaoDadosBasicos(string pNumeroOperacao)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        /// <summary>
        /// Grava os novos vencimentos e saldos das parcelas e as novas taxas e datas da operação.
        /// </summary>
        public void AlterarVencimentoOperacao(string pNumeroOperacao, Parcelas pParcelas, double pTxJurosAP, double pTxJurosNominal, double pTxJurosCET, DateTime pDt1Vcto, DateTime pDtUVcto, DateTime pDataMovimento, int pCodigoUsuario)
        {
            throw new NotImplementedException("Due-date change files (AlteracaoVencimento) and the TELVOVIO.Calc library");
        }

        /// <summary>
        /// Grava a operação, seus beneficiários e suas parcelas.
        /// </summary>
        public void GerarOperacaoBackOffice(Operacao pOperacao, Parcelas pParcelas)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
