namespace TELVOVIO.BPOServ.WsEsteiraCartao
{
    /// <summary>
    /// Resposta do serviço da esteira.
    /// </summary>
    public class ResponseEsteira
    {
        #region Propriedades

        public StatusProcessamento StatusProcessamento { get; set; }

        #endregion
    }
}
