// STAND-IN for the KardBank API (Auxílio Brasil authorization query), not the real server: see Program.cs.
// GET /kardbank/auxiliobrasil/autorizacao/{idExterno} with HTTP Basic credentials (--KardBank:Usuario,
// --KardBank:Senha) answers {"Retorno": {"Liberado", "ErroDescricao"}} from the authorizations it was
// started with: the file --KardBank:Autorizacoes, one "idExterno;status;texto do erro" a line. An id it
// does not know gets "Retorno": null and a Mensagem saying so; wrong credentials get 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class KardBankStub
    {
        private static readonly JsonSerializerOptions _json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Mapear(WebApplication app)
        {
            string strUsuario = app.Configuration["KardBank:Usuario"] ?? string.Empty;
            string strSenha = app.Configuration["KardBank:Senha"] ?? string.Empty;
            Dictionary<string, string[]> dicAutorizacoes = LerAutorizacoes(app.Configuration["KardBank:Autorizacoes"]);

            app.MapGet("/kardbank/auxiliobrasil/autorizacao/{idExterno}", (string idExterno, HttpRequest request) =>
            {
                if (!CredenciaisValidas(request.Headers.Authorization.ToString(), strUsuario, strSenha))
                {
                    return Results.Json(new { Mensagem = "Usuário ou senha inválidos." }, _json, statusCode: StatusCodes.Status401Unauthorized);
                }

                string[] vAutorizacao;
                if (!dicAutorizacoes.TryGetValue(idExterno, out vAutorizacao))
                {
                    return Results.Json(new { Retorno = (object)null, Mensagem = "Autorização não encontrada para o id externo " + idExterno + "." }, _json);
                }

                return Results.Json(new { Retorno = new { Liberado = vAutorizacao[0], ErroDescricao = vAutorizacao[1] } }, _json);
            });
        }

        private static bool CredenciaisValidas(string pAutorizacao, string pUsuario, string pSenha)
        {
            if (!pAutorizacao.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                string strCredenciais = Encoding.UTF8.GetString(Convert.FromBase64String(pAutorizacao.Substring(6).Trim()));
                return strCredenciais == pUsuario + ":" + pSenha;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>id externo → (status, texto do erro), do arquivo "id;status;erro" (sem arquivo: nenhuma).</summary>
        private static Dictionary<string, string[]> LerAutorizacoes(string pArquivo)
        {
            Dictionary<string, string[]> dicAutorizacoes = new Dictionary<string, string[]>();
            if (string.IsNullOrWhiteSpace(pArquivo))
            {
                return dicAutorizacoes;
            }

            foreach (string strLinha in File.ReadAllLines(pArquivo))
            {
                if (string.IsNullOrWhiteSpace(strLinha))
                {
                    continue;
                }

                string[] vCampos = strLinha.Split(';', 3);
                dicAutorizacoes[vCampos[0].Trim()] = new[] { vCampos.Length > 1 ? vCampos[1].Trim() : string.Empty, vCampos.Length > 2 ? vCampos[2].Trim() : string.Empty };
            }
            return dicAutorizacoes;
        }
    }
}
