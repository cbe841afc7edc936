/*
 * Sends an approve, pend or reject decision on a proposal to one of two esteira web services, one
 * reached by EsteiraEmprestimo and one by EsteiraCartao. Each static method creates a new service
 * proxy pointed at the given URL and translates the caller's action enum into the service's own
 * enum. It then sends user, password, proposal number and note, and turns a response whose
 * StatusProcessamento.Status is false into an Exception carrying the service's MensagemErro.
 */
using System;
using TELVOVIO.BPOConsig.DML;

using ServicoEsteiraEmprestimo = TELVOVIO.BPOServ.WsEsteiraEmprestimo;
using ServicoEsteiraCartao = TELVOVIO.BPOServ.WsEsteiraCartao;

namespace TELVOVIO.BPOServ
{
    public class EsteiraEmprestimo
    {
        public static void AcionarEsteiraEmprestimo(string _UrlWS, string pUsuario, string pSenha, Int32 pNumeroProposta, string pObservacao, TiposConsig.TipoAcaoEsteira pTipoAcaoEsteira)
        {
            ServicoEsteiraEmprestimo.WsEsteira WebService = new ServicoEsteiraEmprestimo.WsEsteira();
            WebService.Url = _UrlWS;
            // Aprovar is the fallback, so any action other than Pendenciar or Reprovar is sent as
            // an approval, not only Aprovar itself.
            ServicoEsteiraEmprestimo.TipoAcaoEsteira _tipoAcao = ServicoEsteiraEmprestimo.TipoAcaoEsteira.Aprovar;
            if (pTipoAcaoEsteira == TiposConsig.TipoAcaoEsteira.Pendenciar)
            {
                _tipoAcao = ServicoEsteiraEmprestimo.TipoAcaoEsteira.Pendenciar;
            }
            else if (pTipoAcaoEsteira == TiposConsig.TipoAcaoEsteira.Reprovar)
            {
                _tipoAcao = ServicoEsteiraEmprestimo.TipoAcaoEsteira.Reprovar;
            }

            ServicoEsteiraEmprestimo.ResponseEsteira _response = WebService.AcionarEsteira(pUsuario, pSenha, pNumeroProposta, pObservacao, _tipoAcao);
            // A false status is the only failure checked here; on success nothing is returned to
            // the caller.
            if (!_response.StatusProcessamento.Status)
            {
                throw new Exception("Erro na Esteira: " + _response.StatusProcessamento.MensagemErro);
            }
        }
    }
    public class EsteiraCartao
    {
        public static void AcionarEsteiraCartao(string _UrlWS, string pUsuario, string pSenha, Int32 pNumeroProposta, string pObservacao, TELVOVIO.BPOCartao.DML.TiposCartao.TipoAcaoEsteira pTipoAcaoEsteira, 
                                                Boolean pAprovacaoEsteiraFalso)
        {
            ServicoEsteiraCartao.WsEsteira WebService = new ServicoEsteiraCartao.WsEsteira();
            WebService.Url = _UrlWS;
            // As in the loan path, any action other than Pendenciar or Reprovar is sent as
            // Aprovar.
            ServicoEsteiraCartao.TipoAcaoEsteira _tipoAcao = ServicoEsteiraCartao.TipoAcaoEsteira.Aprovar;
            if (pTipoAcaoEsteira == TELVOVIO.BPOCartao.DML.TiposCartao.TipoAcaoEsteira.Pendenciar)
            {
                _tipoAcao = ServicoEsteiraCartao.TipoAcaoEsteira.Pendenciar;
            }
            else if (pTipoAcaoEsteira == TELVOVIO.BPOCartao.DML.TiposCartao.TipoAcaoEsteira.Reprovar)
            {
                _tipoAcao = ServicoEsteiraCartao.TipoAcaoEsteira.Reprovar;
            }

            // The flag picks the service operation: false calls AcionarEsteira and true calls
            // AcionarEsteiraFalso with the same arguments, and both branches apply the same status
            // check.
            if (!pAprovacaoEsteiraFalso)
            {
                ServicoEsteiraCartao.ResponseEsteira _response = WebService.AcionarEsteira(pUsuario, pSenha, pNumeroProposta, pObservacao, _tipoAcao);
                if (!_response.StatusProcessamento.Status)
                {
                    throw new Exception("Erro na Esteira: " + _response.StatusProcessamento.MensagemErro);
                }
            }
            else
            {
                ServicoEsteiraCartao.ResponseEsteira _response = WebService.AcionarEsteiraFalso(pUsuario, pSenha, pNumeroProposta, pObservacao, _tipoAcao);
                if (!_response.StatusProcessamento.Status)
                {
                    throw new Exception("Erro na Esteira: " + _response.StatusProcessamento.MensagemErro);
                }
            }
            
            
        }
    }


}
