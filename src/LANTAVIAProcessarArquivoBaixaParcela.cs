/*
 * Turns the lines of an uploaded file into installment write-offs (baixas) of parcels. Each line
 * must split on ';' into exactly 4 fields: contract, installment number, history code and amount.
 * Parsing stops at the first line with the wrong column count; that line is marked Inconsistente
 * and the method throws. Otherwise every parsed Parcela goes to BoBaixa.BaixarParcelas in one
 * batch, with the movement date from pChaveExterna2 and an integer from pChaveExterna3.
 */
using System;
using TELVOVIO.BPOBack.DML;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOServ;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarArquivoBaixaParcela : ArquivosProcessamento
    {
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo) 
        {
            BoArquivos bo = new BoArquivos();
            LinhasArquivo linhas = bo.ConsultarDetalheArquivo(pArquivo.IdArquivo);
            Parcelas parcelas = new Parcelas();
            bool quebrou = false;
            foreach (LinhaArquivo linha in linhas)
            {
                String[] colunas = linha.Conteudo.Split(';');
                // The count must be exact, so a trailing separator fails: "123;1;5;10,50;" splits
                // into 5 columns.
                if (colunas.Length != 4)
                {
                    bo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, linha.NrLinha, StatusProcessamento.Inconsistente, "Layout inválido! A linha deve conter 4 colunas!");
                    quebrou = true;
                    // Later lines are never checked, and the parcels built so far are dropped when
                    // the throw below runs.
                    break;
                }

                string numContrato = colunas[0];
                // A non-numeric field throws from the conversion here, before any line is marked.
                int numParcela = Convert.ToInt32(colunas[1]);
                int codHistorico = Convert.ToInt32(colunas[2]);
                double valParcela = Converter.StringToDouble(colunas[3]);
                // pChaveExterna2 gives the same movement date to every parcel and is parsed with
                // the current culture.
                DateTime dataMov = Convert.ToDateTime(pChaveExterna2);
                Parcela parcela = new Parcela
                {
                    NumeroLinha = linha.NrLinha,
                    NumeroOperacao = numContrato,
                    NumeroParcela = numParcela,
                    HistoricoFinanceiroBaixa = new HistoricoFinanceiro { Codigo = codHistorico },
                    ValorMovimento = valParcela,
                    DataDeMovimento = dataMov,
                    TipoBaixa = TipoMovimentoBaixa.NORMAL
                };

                parcelas.Add(parcela);
            }

            // An empty file reaches the second check because the loop never runs.
            if (quebrou)
            {
                throw new Exception("Arquivo inválido! O layout do arquivo deve conter 4 colunas!");
            }
            else if (parcelas.Count == 0)
            {
                throw new Exception("Não há parcelas no arquivo para processamento!");
            }

            BoBaixa boBaixa = new BoBaixa();
            boBaixa.BaixarParcelas(pArquivo.IdArquivo, Convert.ToDateTime(pChaveExterna2), Convert.ToInt32(pChaveExterna3), parcelas);
        }

    }
}
