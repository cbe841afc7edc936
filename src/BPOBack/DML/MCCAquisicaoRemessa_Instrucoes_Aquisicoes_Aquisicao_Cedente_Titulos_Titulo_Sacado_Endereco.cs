/*
 * Debtor address inside an assigned title. The city field is named Municipio here, while
 * AquisicaoEndereco names it Cidade, so copying between them needs an explicit mapping.
 */
namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Endereço do sacado.
    /// </summary>
    public class MCCAquisicaoRemessa_Instrucoes_Aquisicoes_Aquisicao_Cedente_Titulos_Titulo_Sacado_Endereco
    {
        #region Propriedades

        public string CEP { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Municipio { get; set; }
        public string UF { get; set; }

        #endregion
    }
}
