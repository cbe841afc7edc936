namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Resposta JSON da API MCC ao envio da remessa de liquidação.
    /// </summary>
    public class ResponseRemessaLiquidacaoMCC
    {
        #region Propriedades

        public string message { get; set; }
        public string mensagem { get; set; }
        public string id_unico { get; set; }

        #endregion
    }
}
