/*
 * Builds a SOAP 1.1 envelope for one pipeline operation, posts it synchronously through a shared
 * HttpClient and reads back the Status and MensagemErro of StatusProcessamento. HTTP errors other
 * than 500, SOAP faults and answers without StatusProcessamento all become exceptions. Both
 * WsEsteira clients, loan and card, go through Chamar.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Chamada SOAP 1.1 dos serviços web da esteira (empréstimo e cartão têm o mesmo contrato).
    /// </summary>
    internal static class SoapEsteira
    {
        #region Variaveis Privadas

        internal static readonly XNamespace NsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>
        /// Qualifies the body, request fields and response elements, and also forms the SOAPAction
        /// header, so it must match the service's namespace.
        /// </summary>
        internal static readonly XNamespace NsEsteira = "urn:bposerv:wsesteira";

        /// <summary>
        /// One client instance is shared by every call.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        #endregion

        #region Metodos

        /// <summary>
        /// Chama a operação no endereço e devolve o Status do StatusProcessamento da resposta, com a
        /// MensagemErro em pMensagemErro. Falha SOAP ou HTTP vira exceção.
        /// </summary>
        internal static bool Chamar(string pUrl, string pOperacao, string pUsuario, string pSenha, int pNumeroProposta, string pObservacao, string pTipoAcao, out string pMensagemErro)
        {
            // The body element is named after pOperacao; null texts become empty elements and
            // tipoAcao carries the enum name, e.g. "Aprovar".
            XDocument docEnvio = new XDocument(
                new XElement(NsSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", NsSoap.NamespaceName),
                    new XElement(NsSoap + "Body",
                        new XElement(NsEsteira + pOperacao,
                            new XElement(NsEsteira + "usuario", pUsuario ?? string.Empty),
                            new XElement(NsEsteira + "senha", pSenha ?? string.Empty),
                            new XElement(NsEsteira + "numeroProposta", pNumeroProposta),
                            new XElement(NsEsteira + "observacao", pObservacao ?? string.Empty),
                            new XElement(NsEsteira + "tipoAcao", pTipoAcao)))));

            using (HttpRequestMessage objRequisicao = new HttpRequestMessage(HttpMethod.Post, pUrl))
            {
                objRequisicao.Content = new StringContent(docEnvio.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml");
                // For "AcionarEsteira" the header is the quoted text
                // "urn:bposerv:wsesteira/AcionarEsteira".
                objRequisicao.Headers.Add("SOAPAction", "\"" + NsEsteira.NamespaceName + "/" + pOperacao + "\"");

                using (HttpResponseMessage objResposta = _httpClient.Send(objRequisicao))
                {
                    // HTTP 500 passes because SOAP 1.1 sends faults with that status; the fault is
                    // found and raised below, while e.g. a 404 throws here.
                    if (!objResposta.IsSuccessStatusCode && objResposta.StatusCode != HttpStatusCode.InternalServerError)
                    {
                        throw new Exception(string.Format("Esteira respondeu HTTP {0} em {1}", (int)objResposta.StatusCode, pUrl));
                    }

                    string strResposta;
                    using (StreamReader objLeitor = new StreamReader(objResposta.Content.ReadAsStream()))
                    {
                        strResposta = objLeitor.ReadToEnd();
                    }
                    XDocument docResposta = XDocument.Parse(strResposta);

                    // faultstring is read without a namespace, as fault children are unqualified.
                    XElement xFalha = docResposta.Descendants(NsSoap + "Fault").FirstOrDefault();
                    if (xFalha != null)
                    {
                        throw new Exception("Falha SOAP da Esteira: " + (string)xFalha.Element("faultstring"));
                    }

                    XElement xStatus = docResposta.Descendants(NsEsteira + "StatusProcessamento").FirstOrDefault();
                    if (xStatus == null)
                    {
                        throw new Exception("Resposta da Esteira sem StatusProcessamento!");
                    }

                    // An absent MensagemErro gives null, while the bool cast throws if Status is
                    // missing.
                    pMensagemErro = (string)xStatus.Element(NsEsteira + "MensagemErro");
                    return (bool)xStatus.Element(NsEsteira + "Status");
                }
            }
        }

        #endregion
    }
}
