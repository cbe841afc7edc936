namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Dados cadastrais do cliente.
    /// </summary>
    public class DadosCliente
    {
        #region Propriedades

        public DadosEmpresa DadosEmpresa { get; set; }

        #endregion
    }
}
