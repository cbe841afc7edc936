using System;
using TELVOVIO.CalcOper.DML;

namespace TELVOVIO.CalcOper.BLL
{
    /// <summary>
    /// Cálculo (precificação) de propostas de empréstimo.
    /// </summary>
    public class BoCalcPropEmpr
    {
        #region Metodos

        /// <summary>
        /// Precifica a operação pela tabela Price e devolve a simulação com parcelas e taxas.
        /// </summary>
        public Simulacao Calcular(ValorMeta pValorMeta, Produto pProduto, Regra pTabela, Cliente pCliente, CondicoesFinanciamento pFinanciamento, PoliticaDespesa pPoliticaDespesa, OrigensAuxiliares pOrigensAuxiliares, Liberacoes pLiberacoes, TiposCalculoTxCetAm pTipoCalculoCet)
        {
            throw new NotImplementedException("Acquisition booking (AquisicaoEfetivarLancamentos) and the CalcOper pricing");
        }

        #endregion
    }
}
