using System;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Registro das requisições às APIs externas e das suas respostas.
    /// </summary>
    public class BoBancoMaxima
    {
        #region Metodos

        /// <summary>Registra uma requisição e devolve o seu id.</summary>
        public int IncluirRequisicaoBancoMaxima(int pNumeroProposta, string pLoginUsuario, TiposCartao.MetodosAPI pMetodo, string pDescricao)
        {
            return Convert.ToInt32(AcessoDados.ConsultarEscalar(
                "INSERT INTO REQUISICAO_API (RQNRPROP, RQLOGIN, RQMETODO, RQDESCR, RQDTREQ) VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING RQIDMSG",
                pNumeroProposta, pLoginUsuario, (int)pMetodo, pDescricao, DateTime.Now));
        }

        /// <summary>Registra a resposta da requisição pIdMensagem.</summary>
        public void IncluirRetornoBancoMaxima(int pNumeroProposta, int pIdMensagem, string pRetorno)
        {
            AcessoDados.ExecutarComando(
                "UPDATE REQUISICAO_API SET RQRETORNO = @p0, RQDTRET = @p1 WHERE RQIDMSG = @p2 AND RQNRPROP = @p3",
                pRetorno, DateTime.Now, pIdMensagem, pNumeroProposta);
        }

        #endregion
    }
}
