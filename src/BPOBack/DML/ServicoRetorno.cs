namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Serviço encontrado pelo valor de retorno que gravou.
    /// </summary>
    public class ServicoRetorno
    {
        #region Propriedades

        public int IDServico { get; set; }

        #endregion
    }
}
