namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Parâmetro de uma rotina (nome e conteúdo).
    /// </summary>
    public class ParametroRotina
    {
        #region Propriedades

        public string NomeParametro { get; set; }
        public string Conteudo { get; set; }

        #endregion
    }
}
