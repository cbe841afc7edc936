/*
 * Reconciles a payment file line by line against the installment values stored in PARCELA. The
 * service's ChaveExterna gives the file id. Each line is split on semicolons, looked up,
 * classified, inserted into EMPREGADOR_CONCILIACAO, and then closed in the file with the same
 * status and message. Every line gets a reconciliation row, including malformed ones.
 */
using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;
using TELVOVIO.Util;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Conciliação dos pagamentos informados pelos empregadores.
    /// </summary>
    public class BoConciliacao
    {
        #region Metodos

        /// <summary>
        /// Lê o arquivo de pagamentos do serviço (ChaveExterna = id do arquivo; linhas
        /// contrato;parcela;valor pago) e grava cada pagamento com o valor da parcela: Sucesso quando
        /// os dois conferem, Inconsistente quando diferem, Erro quando a parcela não existe ou a linha
        /// não tem 3 colunas.
        /// </summary>
        public void CapturarArquivoPagamento(int pIdServico)
        {
            BoArquivos boArquivos = new BoArquivos();
            // ChaveExterna must hold a numeric file id, or Convert.ToInt32 throws before any line
            // is read.
            int intIdArquivo = Convert.ToInt32(new BoServicos().ConsultarServico(pIdServico).ChaveExterna);

            foreach (LinhaArquivo objLinha in boArquivos.ConsultarDetalheArquivo(intIdArquivo))
            {
                string[] colunas = objLinha.Conteudo.Split(';');
                string strNumeroOperacao = null;
                object objNumeroParcela = null;
                object objValorPago = null;
                object objValorParcela = null;
                TiposBack.StatusProcessamento vStatus;
                string strMensagem;

                // Lines with the wrong column count are still inserted below, with null operation,
                // installment and values.
                if (colunas.Length != 3)
                {
                    vStatus = TiposBack.StatusProcessamento.Erro;
                    strMensagem = "Layout inválido! A linha deve conter 3 colunas!";
                }
                else
                {
                    strNumeroOperacao = colunas[0];
                    objNumeroParcela = Convert.ToInt32(colunas[1]);
                    double vValorPago = Converter.StringToDouble(colunas[2]);
                    objValorPago = vValorPago;
                    // A null result means no installment row matched, which is handled as
                    // "installment not found".
                    objValorParcela = AcessoDados.ConsultarEscalar("SELECT PAVLRPARC FROM PARCELA WHERE OPNROPER = @p0 AND PANRPARC = @p1",
                        strNumeroOperacao, objNumeroParcela);

                    if (objValorParcela == null)
                    {
                        vStatus = TiposBack.StatusProcessamento.Erro;
                        strMensagem = "Parcela não encontrada!";
                    }
                    else if (Math.Round(vValorPago - Convert.ToDouble(objValorParcela), 2) == 0)
                    {
                        vStatus = TiposBack.StatusProcessamento.Sucesso;
                        strMensagem = "Pagamento conciliado com sucesso!";
                    }
                    else
                    {
                        vStatus = TiposBack.StatusProcessamento.Inconsistente;
                        strMensagem = string.Format("Valor pago {0:N2} diferente do valor da parcela {1:N2}!", vValorPago, Convert.ToDouble(objValorParcela));
                    }
                }

                AcessoDados.ExecutarComando("INSERT INTO EMPREGADOR_CONCILIACAO (ECIDARQ, ECNRLINHA, ECNROPER, ECNRPARC, ECVLRPAGO, ECVLRPARC, ECSTATUS, ECMSG) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    intIdArquivo, objLinha.NrLinha, strNumeroOperacao, objNumeroParcela, objValorPago, objValorParcela, (int)vStatus, strMensagem);
                // Runs after the insert, so a line is closed only once its reconciliation row
                // exists.
                boArquivos.FinalizarProcessamentoLinha(intIdArquivo, objLinha.NrLinha, vStatus, strMensagem);
            }
        }

        #endregion
    }
}
