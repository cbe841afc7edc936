namespace TELVOVIO.BPOCartao.DML
{
    /// <summary>
    /// Dados do header de arquivo do CNAB Santander.
    /// </summary>
    public class ParametrosCNABSantanderHeader
    {
        #region Propriedades

        public string CodigoConvenioBanco { get; set; }
        public string AgenciaMantenedoraDaConta { get; set; }
        public string NumeroContaCorrente { get; set; }
        public string DigitoContaCorrente { get; set; }

        #endregion
    }
}
