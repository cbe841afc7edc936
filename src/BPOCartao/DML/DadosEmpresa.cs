namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Dados do cliente na empresa (empregador).
    /// </summary>
    public class DadosEmpresa
    {
        #region Propriedades

        public string NumeroBeneficio { get; set; }

        #endregion
    }
}
