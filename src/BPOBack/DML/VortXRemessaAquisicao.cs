namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Corpo JSON do envio de um arquivo à API VortX.
    /// </summary>
    public class VortXRemessaAquisicao
    {
        #region Propriedades

        public string handshake { get; set; }
        public string tipo { get; set; }
        public string arquivo { get; set; }
        public string hash { get; set; }

        #endregion
    }
}
