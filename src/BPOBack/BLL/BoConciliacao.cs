using System;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Conciliação dos pagamentos informados pelos empregadores.
    /// </summary>
    public class BoConciliacao
    {
        #region Metodos

        /// <summary>
        /// Lê o arquivo de pagamentos do serviço e confronta cada pagamento com a parcela.
        /// </summary>
        public void CapturarArquivoPagamento(int pIdServico)
        {
            throw new NotImplementedException("File processing: instalment settlement, employer files, cessão files, acquisition batches; manual cessão services");
        }

        #endregion
    }
}
