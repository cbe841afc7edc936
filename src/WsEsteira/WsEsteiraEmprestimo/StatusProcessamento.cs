namespace TELVOVIO.BPOServ.WsEsteiraEmprestimo
{
    /// <summary>
    /// Resultado do processamento de uma ação na esteira.
    /// </summary>
    public class StatusProcessamento
    {
        #region Propriedades

        public bool Status { get; set; }

        public string MensagemErro { get; set; }

        #endregion
    }
}
