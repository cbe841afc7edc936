namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Resposta JSON da API MCC ao envio da remessa de aquisição.
    /// </summary>
    public class ResponseRemessaAquisicaoMCC
    {
        #region Propriedades

        public string message { get; set; }
        public string mensagem { get; set; }
        public string id_unico { get; set; }

        #endregion
    }
}
