using System;
using TELVOVIO.BPOCartao.DML;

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
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        /// <summary>Registra a resposta da requisição pIdMensagem.</summary>
        public void IncluirRetornoBancoMaxima(int pNumeroProposta, int pIdMensagem, string pRetorno)
        {
            throw new NotImplementedException("Cessão remittance and settlement to VortX and MCC");
        }

        #endregion
    }
}
