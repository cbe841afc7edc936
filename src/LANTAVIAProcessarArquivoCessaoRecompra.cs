using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOBack.BLL;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// formato (ChaveExterna2 = código da cessão)
    ///     Nro Contrato
    ///     Parcela
    ///     Valor cedido
    /// </summary>
    class LANTAVIAProcessarArquivoCessaoRecompra : ArquivosProcessamento
    {
        /// <summary>
        /// Marca as parcelas do arquivo como recompradas da cessão no dia do processamento.
        /// </summary>
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            DateTime dtRecompra = DateTime.Now.Date;
            CessaoParcelas objParcelas = LANTAVIAProcessarArquivoCessaoLancamento.LerParcelas(pArquivo, pChaveExterna2);
            foreach (CessaoParcela objParcela in objParcelas)
            {
                objParcela.DataRecompra = dtRecompra;
            }

            new BoCessaoOperacao().LancarRecompra(pArquivo.IdArquivo, pChaveExterna2, dtRecompra, objParcelas);
        }
    }
}
