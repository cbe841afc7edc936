namespace TELVOVIO.BPOAcesso.DML
{
    /// <summary>
    /// Usuário do back office.
    /// </summary>
    public class Usuario
    {
        #region Propriedades

        public int CodigoUsuario { get; set; }

        #endregion
    }
}
