namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Documento digitalizado de uma proposta.
    /// </summary>
    public class PropostaDocumento
    {
        #region Propriedades

        public string NomeArquivo { get; set; }

        #endregion
    }
}
