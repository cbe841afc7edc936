using System;

namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Tipos do back office de empréstimo e as conversões entre códigos gravados e enums.
    /// </summary>
    public static class TiposConsig
    {
        #region Enums

        /// <summary>Ações da esteira de propostas de empréstimo.</summary>
        public enum TipoAcaoEsteira
        {
            Pendenciar = 1,
            Reprovar = 2,
            AcaoAutomatica = 3
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Ação da esteira pelo código gravado em ChaveExterna (o nome da ação).
        /// </summary>
        public static TipoAcaoEsteira ConverterTipoAcaoEsteira(string pAcao)
        {
            string strAcao = pAcao == null ? string.Empty : pAcao.Trim();

            switch (strAcao)
            {
                case "Pendenciar":
                    return TipoAcaoEsteira.Pendenciar;
                case "Reprovar":
                    return TipoAcaoEsteira.Reprovar;
                case "AcaoAutomatica":
                    return TipoAcaoEsteira.AcaoAutomatica;
                default:
                    throw new ArgumentException("Ação da Esteira inválida: '" + strAcao + "'!");
            }
        }

        /// <summary>
        /// Código gravado em ChaveExterna para a ação da esteira (inverso do método acima).
        /// </summary>
        public static string ConverterTipoAcaoEsteira(TipoAcaoEsteira pAcao)
        {
            switch (pAcao)
            {
                case TipoAcaoEsteira.Pendenciar:
                    return "Pendenciar";
                case TipoAcaoEsteira.Reprovar:
                    return "Reprovar";
                case TipoAcaoEsteira.AcaoAutomatica:
                    return "AcaoAutomatica";
                default:
                    throw new ArgumentException("Ação da Esteira inválida: " + (int)pAcao + "!");
            }
        }

        #endregion
    }
}
