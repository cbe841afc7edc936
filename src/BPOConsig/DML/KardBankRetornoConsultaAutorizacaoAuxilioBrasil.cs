namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Situação da autorização do Auxílio Brasil devolvida pela KardBank.
    /// </summary>
    public class KardBankRetornoConsultaAutorizacaoAuxilioBrasil
    {
        #region Propriedades

        public string Liberado { get; set; }
        public string ErroDescricao { get; set; }

        #endregion
    }
}
