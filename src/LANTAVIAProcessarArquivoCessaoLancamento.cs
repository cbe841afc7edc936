using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// formato (ChaveExterna2 = código da cessão)
    ///     Nro Contrato
    ///     Parcela
    ///     Valor cedido
    /// </summary>
    class LANTAVIAProcessarArquivoCessaoLancamento : ArquivosProcessamento
    {
        /// <summary>
        /// Lança as parcelas do arquivo na cessão, datadas do dia do processamento, como um novo
        /// borderô, e agenda a geração do arquivo da cessão.
        /// </summary>
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            string strCodigoCessao = pChaveExterna2;
            DateTime dtProcessamento = DateTime.Now.Date;
            CessaoParcelas objParcelas = LerParcelas(pArquivo, strCodigoCessao);
            foreach (CessaoParcela objParcela in objParcelas)
            {
                objParcela.DataCessao = dtProcessamento;
            }

            new BoCessaoOperacao().LancarCessao(pArquivo.IdArquivo, strCodigoCessao, objParcelas);

            new BoServicos().IncluirServico(TiposBack.TipoServico.GerarArqCessao, 0, DateTime.Now, strCodigoCessao, string.Empty, string.Empty, string.Empty, pCodigoBackOffice, pArquivo.UsuarioCaptura);
        }

        /// <summary>
        /// Linhas "contrato;parcela;valor cedido" do arquivo; uma linha sem 3 colunas fica
        /// Inconsistente e reprova o arquivo.
        /// </summary>
        public static CessaoParcelas LerParcelas(Arquivo pArquivo, string pCodigoCessao)
        {
            BoArquivos boArquivo = new BoArquivos();
            CessaoParcelas objParcelas = new CessaoParcelas();

            foreach (LinhaArquivo objLinha in boArquivo.ConsultarDetalheArquivo(pArquivo.IdArquivo))
            {
                string[] colunas = objLinha.Conteudo.Split(';');
                if (colunas.Length != 3)
                {
                    boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objLinha.NrLinha, TiposBack.StatusProcessamento.Inconsistente, "Layout inválido! A linha deve conter 3 colunas!");
                    throw new Exception("Arquivo inválido! O layout do arquivo deve conter 3 colunas!");
                }

                objParcelas.Add(new CessaoParcela
                {
                    NumeroLinha = objLinha.NrLinha,
                    NumeroCessao = pCodigoCessao,
                    NumeroContrato = colunas[0],
                    NumeroParcela = Convert.ToInt32(colunas[1]),
                    ValorCedido = Converter.StringToDouble(colunas[2])
                });
            }

            if (objParcelas.Count == 0)
            {
                throw new Exception("Não há parcelas no arquivo para processamento!");
            }
            return objParcelas;
        }
    }
}
