// STAND-IN for the loan and card pipeline web services (WsEsteira of the loan and card front
// ends), not the real ones. Both are served with the same SOAP 1.1 contract that the BPOServ
// clients (src/WsEsteira) send: POST /esteira/emprestimo and POST /esteira/cartao, operations
// AcionarEsteira and AcionarEsteiraFalso (a test call that changes nothing). Each call checks the
// user and password the stand-in was started with (--Esteira:Usuario=u --Esteira:Senha=s) and the
// action (Aprovar, Pendenciar, Reprovar); AcionarEsteira keeps it as the proposal's last action.
// The answer is StatusProcessamento: Status true, or false with MensagemErro.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class EsteiraStub
    {
        private static readonly XNamespace NsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace NsEsteira = "urn:bposerv:wsesteira";
        private static readonly string[] Acoes = { "Aprovar", "Pendenciar", "Reprovar" };
        private const string ChaveEstado = "EsteiraStub.UltimasAcoes";

        public static void Mapear(WebApplication app)
        {
            // Última ação por "servico:proposta" (ação e observação).
            ConcurrentDictionary<string, string> dicUltimasAcoes = new ConcurrentDictionary<string, string>();
            ((IApplicationBuilder)app).Properties[ChaveEstado] = dicUltimasAcoes;

            foreach (string strServico in new[] { "emprestimo", "cartao" })
            {
                app.MapPost("/esteira/" + strServico, (HttpContext pContexto) => Atender(app, strServico, dicUltimasAcoes, pContexto));
            }
        }

        /// <summary>Última ação aceita para a proposta no serviço ("Aprovar: observação"), ou null.</summary>
        public static string UltimaAcao(WebApplication app, string pServico, int pNumeroProposta)
        {
            ConcurrentDictionary<string, string> dicUltimasAcoes = (ConcurrentDictionary<string, string>)((IApplicationBuilder)app).Properties[ChaveEstado];
            string strAcao;
            return dicUltimasAcoes.TryGetValue(pServico + ":" + pNumeroProposta, out strAcao) ? strAcao : null;
        }

        private static async Task Atender(WebApplication app, string pServico, ConcurrentDictionary<string, string> pUltimasAcoes, HttpContext pContexto)
        {
            XElement xOperacao;
            try
            {
                string strCorpo = await new StreamReader(pContexto.Request.Body).ReadToEndAsync();
                xOperacao = XDocument.Parse(strCorpo).Root.Element(NsSoap + "Body").Elements().First();
            }
            catch (Exception ex) when (ex is XmlException || ex is NullReferenceException || ex is InvalidOperationException)
            {
                await Responder(pContexto, Falha("Envelope SOAP inválido."));
                return;
            }

            string strOperacao = xOperacao.Name.LocalName;
            if (xOperacao.Name.Namespace != NsEsteira || (strOperacao != "AcionarEsteira" && strOperacao != "AcionarEsteiraFalso"))
            {
                await Responder(pContexto, Falha("Operação desconhecida: " + xOperacao.Name));
                return;
            }

            string strUsuario = (string)xOperacao.Element(NsEsteira + "usuario");
            string strSenha = (string)xOperacao.Element(NsEsteira + "senha");
            string strProposta = (string)xOperacao.Element(NsEsteira + "numeroProposta");
            string strObservacao = (string)xOperacao.Element(NsEsteira + "observacao");
            string strAcao = (string)xOperacao.Element(NsEsteira + "tipoAcao");

            string strErro = string.Empty;
            if (strUsuario != app.Configuration["Esteira:Usuario"] || strSenha != app.Configuration["Esteira:Senha"])
            {
                strErro = "Usuário ou senha inválidos!";
            }
            else if (!Acoes.Contains(strAcao))
            {
                strErro = "Ação desconhecida: " + strAcao;
            }
            else if (strOperacao == "AcionarEsteira")
            {
                pUltimasAcoes[pServico + ":" + strProposta] = strAcao + ": " + strObservacao;
            }

            app.Logger.LogInformation("Esteira {0} {1}: proposta {2}, ação {3} -> {4}", pServico, strOperacao, strProposta, strAcao,
                strErro == string.Empty ? "ok" : strErro);

            XElement xResultado = new XElement(NsEsteira + (strOperacao + "Response"),
                new XElement(NsEsteira + (strOperacao + "Result"),
                    new XElement(NsEsteira + "StatusProcessamento",
                        new XElement(NsEsteira + "Status", strErro == string.Empty),
                        new XElement(NsEsteira + "MensagemErro", strErro))));
            await Responder(pContexto, xResultado);
        }

        private static XElement Falha(string pMensagem)
        {
            return new XElement(NsSoap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", pMensagem));
        }

        private static Task Responder(HttpContext pContexto, XElement pConteudo)
        {
            pContexto.Response.StatusCode = pConteudo.Name == NsSoap + "Fault" ? 500 : 200;
            pContexto.Response.ContentType = "text/xml; charset=utf-8";
            XDocument docResposta = new XDocument(new XElement(NsSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", NsSoap.NamespaceName),
                new XElement(NsSoap + "Body", pConteudo)));
            return pContexto.Response.WriteAsync(docResposta.ToString(SaveOptions.DisableFormatting));
        }
    }
}
