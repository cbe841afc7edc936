namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Instruções da remessa de aquisição.
    /// </summary>
    public class VortXAquisicaoRemessa_Instrucoes
    {
        #region Propriedades

        public VortXAquisicaoRemessa_Instrucoes_Aquisicoes Aquisicoes { get; set; }

        #endregion
    }
}
