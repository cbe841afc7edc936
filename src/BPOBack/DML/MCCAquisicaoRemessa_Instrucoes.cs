namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Instruções da remessa de aquisição.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes
    {
        #region Propriedades

        public MCCAquisicaoRemessa_Instrucoes_Aquisicoes Aquisicoes { get; set; }

        #endregion
    }
}
