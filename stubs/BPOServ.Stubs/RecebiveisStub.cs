// STAND-IN for the VortX and MCC receivables APIs that CessaoRemessa and CessaoLiquidacao call: not the
// real platforms. Each platform is a path prefix with its handshake token, given at start:
//   --Recebiveis:vortx=<token> --Recebiveis:mcc=<token>
// so PARAMETRO_BACKOFFICE.PMURLVORTX = http://127.0.0.1:<port>/vortx and PMURLMCC = .../mcc.
// POST /<platform>/vxrecebiveis/integration/send-large-file (arquivo = Base64 of a zip holding the XML)
// and .../send-file (arquivo = Base64 of the XML), JSON body { handshake, tipo, arquivo, hash }:
// checks the token, decodes arquivo, checks hash (SHA-256 hex of the decoded bytes), counts the
// <Titulo> elements of the XML and answers { id_unico, mensagem }; on failure { message } with the reason.
// Each platform numbers the files it receives (id_unico VORTX-000001, MCC-000001...).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class RecebiveisStub
    {
        public static void Mapear(WebApplication app)
        {
            Dictionary<string, int> dicRecebidos = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            app.MapPost("/{plataforma}/vxrecebiveis/integration/{metodo}", async (HttpContext ctx, string plataforma, string metodo) =>
            {
                string strToken = app.Configuration["Recebiveis:" + plataforma];
                if (strToken == null || (metodo != "send-file" && metodo != "send-large-file"))
                {
                    return Results.NotFound();
                }

                JsonElement objCorpo;
                try
                {
                    objCorpo = (await JsonDocument.ParseAsync(ctx.Request.Body)).RootElement;
                }
                catch (JsonException)
                {
                    return Erro(400, "Corpo JSON inválido");
                }

                if (Texto(objCorpo, "handshake") != strToken)
                {
                    return Erro(401, "Handshake inválido");
                }

                byte[] vBytes;
                try
                {
                    vBytes = Convert.FromBase64String(Texto(objCorpo, "arquivo") ?? string.Empty);
                }
                catch (FormatException)
                {
                    return Erro(400, "Arquivo não está em Base64");
                }
                if (vBytes.Length == 0)
                {
                    return Erro(400, "Arquivo vazio");
                }

                if (!string.Equals(Convert.ToHexString(SHA256.HashData(vBytes)), Texto(objCorpo, "hash"), StringComparison.OrdinalIgnoreCase))
                {
                    return Erro(400, "Hash não confere com o arquivo");
                }

                XDocument objXml;
                try
                {
                    objXml = metodo == "send-large-file" ? LerZip(vBytes) : XDocument.Load(new MemoryStream(vBytes));
                }
                catch (Exception ex) when (ex is InvalidDataException || ex is System.Xml.XmlException)
                {
                    return Erro(400, "Arquivo ilegível: " + ex.Message);
                }

                int intTitulos = objXml.Descendants("Titulo").Count();
                string strIdUnico;
                lock (dicRecebidos)
                {
                    int intRecebidos;
                    dicRecebidos.TryGetValue(plataforma, out intRecebidos);
                    dicRecebidos[plataforma] = intRecebidos + 1;
                    strIdUnico = plataforma.ToUpperInvariant() + "-" + (intRecebidos + 1).ToString("D6");
                }
                return Results.Json(new { id_unico = strIdUnico, mensagem = "Arquivo recebido com " + intTitulos + " título(s)" });
            });
        }

        /// <summary>XML da entrada .xml do zip.</summary>
        private static XDocument LerZip(byte[] pBytes)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(pBytes), ZipArchiveMode.Read))
            {
                ZipArchiveEntry objEntrada = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
                if (objEntrada == null)
                {
                    throw new InvalidDataException("o zip não contém um XML");
                }
                using (Stream stXml = objEntrada.Open())
                {
                    return XDocument.Load(stXml);
                }
            }
        }

        private static string Texto(JsonElement pCorpo, string pCampo)
        {
            JsonElement objValor;
            return pCorpo.ValueKind == JsonValueKind.Object && pCorpo.TryGetProperty(pCampo, out objValor) && objValor.ValueKind == JsonValueKind.String ? objValor.GetString() : null;
        }

        private static IResult Erro(int pStatus, string pMensagem)
        {
            return Results.Json(new { message = pMensagem }, statusCode: pStatus);
        }
    }
}
