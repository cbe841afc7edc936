namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Fechamento da folha de pagamento do empregador.
    /// </summary>
    public class ParametroFechamentoFolha
    {
        #region Propriedades

        public TiposFechamentoFolha FechamentoFolha { get; set; }

        public byte DiaFechamentoFixoFolha { get; set; }

        #endregion
    }
}
