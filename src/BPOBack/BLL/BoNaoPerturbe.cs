using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Extração da base de Não Perturbe: as linhas dos arquivos NaoPerturbe capturados.
    /// </summary>
    public class BoNaoPerturbe
    {
        #region Metodos

        /// <summary>
        /// Grava a base de Não Perturbe num arquivo da pasta de extração e devolve o nome do arquivo.
        /// pChaveExterna e pChaveExterna2 limitam a data de captura dos arquivos (vazias: sem limite);
        /// pChaveExterna3, quando informada, é o nome do arquivo. Base vazia: nenhum arquivo, nome vazio.
        /// O arquivo é gravado aqui mesmo, sem ferramenta de cópia em massa (pDiretorioBCP não é usado).
        /// </summary>
        public string ExtrairArquivoNaoPerturbe(string pDiretorioBCP, string pDiretorioExtracao, string pChaveExterna, string pChaveExterna2, string pChaveExterna3)
        {
            object objDataInicio = null;
            object objDataFim = null;

            if (!string.IsNullOrWhiteSpace(pChaveExterna))
                objDataInicio = Convert.ToDateTime(pChaveExterna).Date;

            if (!string.IsNullOrWhiteSpace(pChaveExterna2))
                objDataFim = Convert.ToDateTime(pChaveExterna2).Date.AddDays(1);

            DataSet dsBase = AcessoDados.ConsultarDataSet(
                "SELECT L.CONTEUDO FROM ARQUIVO_LINHA L INNER JOIN ARQUIVO A ON A.IDARQUIVO = L.IDARQUIVO " +
                "WHERE A.TPARQUIVO = @p0 AND A.STATUS = @p1 AND (@p2 IS NULL OR A.DTFIM >= @p2) AND (@p3 IS NULL OR A.DTFIM < @p3) " +
                "ORDER BY L.IDARQUIVO, L.NRLINHA",
                (int)TiposBack.TipoArquivo.NaoPerturbe, (int)TiposBack.StatusProcessamento.Sucesso, objDataInicio, objDataFim);

            if (dsBase.Tables[0].Rows.Count == 0)
            {
                return string.Empty;
            }

            string strNomeArquivo = string.IsNullOrWhiteSpace(pChaveExterna3)
                ? "NaoPerturbe_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt"
                : pChaveExterna3.Trim();

            List<string> lstLinhas = new List<string>();
            foreach (DataRow drLinha in dsBase.Tables[0].Rows)
            {
                lstLinhas.Add(Convert.ToString(drLinha["CONTEUDO"]));
            }

            Directory.CreateDirectory(pDiretorioExtracao);
            File.WriteAllLines(Path.Combine(pDiretorioExtracao, strNomeArquivo), lstLinhas);

            return strNomeArquivo;
        }

        #endregion
    }
}
