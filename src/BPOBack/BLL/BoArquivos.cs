/*
 * Keeps the life cycle of an imported file in the ARQUIVO and ARQUIVO_LINHA tables. A file is
 * registered as Pendente and its captured lines are stored one by one as Pendente.
 * IniciarProcessamento and FinalizarProcessamento stamp the file's start, end and status, and
 * FinalizarProcessamentoLinha records the outcome of each line by file id and line number.
 * ConsultarDetalheArquivo hands the lines back in line order for processing.
 */
using System;
using System.Data;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOBack.BLL
{
    /// <summary>
    /// Arquivos registrados (tabela ARQUIVO), suas linhas capturadas (ARQUIVO_LINHA) e o status
    /// de processamento de cada um.
    /// </summary>
    public class BoArquivos
    {
        #region Arquivo

        /// <summary>Registra um arquivo e devolve o seu id.</summary>
        public int IncluirArquivo(TiposBack.TipoArquivo pTipoArquivo, string pNomeArquivo, int pNumeroProposta, string pLoginUsuario, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, string pMensagem)
        {
            // RETURNING gives the generated IDARQUIVO as the scalar result; the file starts as
            // Pendente with the current time as its inclusion date.
            object objId = AcessoDados.ConsultarEscalar(
                "INSERT INTO ARQUIVO (TPARQUIVO, NMARQUIVO, NRPROP, USUARIOCAPTURA, CHAVEEXTERNA, CHAVEEXTERNA2, CHAVEEXTERNA3, CHAVEEXTERNA4, DTINCLUSAO, STATUS, MENSAGEM) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING IDARQUIVO",
                (int)pTipoArquivo, pNomeArquivo, pNumeroProposta, pLoginUsuario, pChaveExterna, pChaveExterna2, pChaveExterna3, pChaveExterna4,
                DateTime.Now, (int)TiposBack.StatusProcessamento.Pendente, pMensagem);
            return Convert.ToInt32(objId);
        }

        /// <summary>Arquivo pelo id; null quando não existe.</summary>
        public Arquivo ConsultarArquivo(int pIdArquivo)
        {
            // Only id, type, name and capturing user are read; the other Arquivo properties keep
            // their defaults.
            DataSet dsArquivo = AcessoDados.ConsultarDataSet(
                "SELECT IDARQUIVO, TPARQUIVO, NMARQUIVO, USUARIOCAPTURA FROM ARQUIVO WHERE IDARQUIVO = @p0", pIdArquivo);

            // A missing id gives null rather than an exception, so callers must check.
            if (dsArquivo.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            DataRow drArquivo = dsArquivo.Tables[0].Rows[0];
            Arquivo objArquivo = new Arquivo();
            objArquivo.IdArquivo = Convert.ToInt32(drArquivo["IDARQUIVO"]);
            objArquivo.TipoArquivo = (TiposBack.TipoArquivo)Convert.ToInt32(drArquivo["TPARQUIVO"]);
            objArquivo.NomeArquivo = Convert.ToString(drArquivo["NMARQUIVO"]);
            objArquivo.UsuarioCaptura = Convert.ToString(drArquivo["USUARIOCAPTURA"]);
            return objArquivo;
        }

        public void IniciarProcessamento(int pIdArquivo, string pMensagem)
        {
            // Setting Processando also clears DTFIM, so a file processed again doesn't keep the
            // end time of the previous run while it is running.
            AcessoDados.ExecutarComando("UPDATE ARQUIVO SET STATUS = @p0, MENSAGEM = @p1, DTINICIO = @p2, DTFIM = NULL WHERE IDARQUIVO = @p3",
                (int)TiposBack.StatusProcessamento.Processando, pMensagem, DateTime.Now, pIdArquivo);
        }

        public void FinalizarProcessamento(int pIdArquivo, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            // Stamps the end time alongside the final status and message; DTINICIO is left as set
            // at the start.
            AcessoDados.ExecutarComando("UPDATE ARQUIVO SET STATUS = @p0, MENSAGEM = @p1, DTFIM = @p2 WHERE IDARQUIVO = @p3",
                (int)pStatus, pMensagem, DateTime.Now, pIdArquivo);
        }

        #endregion

        #region Linhas

        public void IncluirLinhaArquivo(int pIdArquivo, int pNrLinha, string pConteudo)
        {
            // Each line starts as Pendente and keeps its position in NRLINHA, the key later used
            // to finish it.
            AcessoDados.ExecutarComando("INSERT INTO ARQUIVO_LINHA (IDARQUIVO, NRLINHA, CONTEUDO, STATUS) VALUES (@p0, @p1, @p2, @p3)",
                pIdArquivo, pNrLinha, pConteudo, (int)TiposBack.StatusProcessamento.Pendente);
        }

        /// <summary>Linhas capturadas do arquivo, em ordem de número.</summary>
        public LinhasArquivo ConsultarDetalheArquivo(int pIdArquivo)
        {
            // Ordered by NRLINHA so the lines come back in file order; an unknown id yields an
            // empty collection.
            DataSet dsLinhas = AcessoDados.ConsultarDataSet(
                "SELECT NRLINHA, CONTEUDO FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 ORDER BY NRLINHA", pIdArquivo);

            LinhasArquivo objLinhas = new LinhasArquivo();
            foreach (DataRow drLinha in dsLinhas.Tables[0].Rows)
            {
                LinhaArquivo objLinha = new LinhaArquivo();
                objLinha.NrLinha = Convert.ToInt32(drLinha["NRLINHA"]);
                objLinha.Conteudo = Convert.ToString(drLinha["CONTEUDO"]);
                objLinhas.Add(objLinha);
            }
            return objLinhas;
        }

        public void FinalizarProcessamentoLinha(int pIdArquivo, int pNrLinha, TiposBack.StatusProcessamento pStatus, string pMensagem)
        {
            // There is no check on affected rows: an unknown file and line pair updates nothing
            // and raises no error.
            AcessoDados.ExecutarComando("UPDATE ARQUIVO_LINHA SET STATUS = @p0, MENSAGEM = @p1 WHERE IDARQUIVO = @p2 AND NRLINHA = @p3",
                (int)pStatus, pMensagem, pIdArquivo, pNrLinha);
        }

        #endregion
    }
}
