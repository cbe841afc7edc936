namespace TELVOVIO.BPOConsig.DML
{
    /// <summary>
    /// Resposta da KardBank à consulta de autorização do Auxílio Brasil.
    /// </summary>
    public class KardBankResponseConsultaAutorizacaoAuxilioBrasil
    {
        #region Propriedades

        public KardBankRetornoConsultaAutorizacaoAuxilioBrasil Retorno { get; set; }

        #endregion
    }
}
