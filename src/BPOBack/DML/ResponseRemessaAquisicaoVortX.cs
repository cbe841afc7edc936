namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Resposta JSON da API VortX ao envio da remessa de aquisição.
    /// </summary>
    public class ResponseRemessaAquisicaoVortX
    {
        #region Propriedades

        public string message { get; set; }
        public string mensagem { get; set; }
        public string id_unico { get; set; }

        #endregion
    }
}
