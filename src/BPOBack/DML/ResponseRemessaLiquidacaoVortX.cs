namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Resposta JSON da API VortX ao envio da remessa de liquidação.
    /// </summary>
    public class ResponseRemessaLiquidacaoVortX
    {
        #region Propriedades

        public string message { get; set; }
        public string mensagem { get; set; }
        public string id_unico { get; set; }

        #endregion
    }
}
