/*
 * Carries one queued processing service: its id, proposal number, up to four external keys, back
 * office code and login.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Serviço da fila de processamento.
    /// </summary>
    public class Servico
    {
        #region Propriedades

        public int IDServico { get; set; }
        public int NumeroProposta { get; set; }
        public string ChaveExterna { get; set; }
        public string ChaveExterna2 { get; set; }
        public string ChaveExterna3 { get; set; }
        public string ChaveExterna4 { get; set; }
        /// <summary>
        /// TiposBack.ConverterTipoOperacaoBackOffice accepts only 1 or 2 here and throws on any
        /// other value.
        /// </summary>
        public int CodigoBackOffice { get; set; }
        public string LoginUsuario { get; set; }

        #endregion
    }
}
