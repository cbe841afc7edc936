namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Regras de vencimento da tabela.
    /// </summary>
    public class RegraVencimento
    {
        #region Propriedades

        public TiposPeriodicidadeVencimento PeriodicidadeVencimento { get; set; }

        /// <summary>Casas decimais do fator e das parcelas.</summary>
        public int NumeroDecimais { get; set; }

        public TiposCalculoParaVencimento CalculoParaVencimento { get; set; }

        public byte DiaDebito { get; set; }

        public ParametroFechamentoFolha FechamentoFolha { get; set; }

        /// <summary>Dias úteis (DU) ou corridos (DC) no fechamento.</summary>
        public string DuDcFechamento { get; set; }

        public FaixasCarencia FaixaCarenciaFolhaPagamento { get; set; }

        /// <summary>Dias úteis (DU) ou corridos (DC) no fechamento da folha.</summary>
        public string DuDcFechamentoFolha { get; set; }

        #endregion
    }
}
