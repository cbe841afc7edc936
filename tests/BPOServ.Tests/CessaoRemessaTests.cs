/*
 * Tests assignment submission and liquidation reporting to two receivables platforms, served by a
 * local HTTP server from ServidorStubs that accepts one token per platform. PrepararAsync starts
 * that server and writes its URLs and the tokens under test into the back-office parameters. It
 * also seeds a fund, two cessions (CV1 with operations V1 and V2, CM1 with M1 and M2), one client,
 * two installments per operation, and a document for proposal 100. Each test queues services, runs
 * one scheduler pass, and checks the platform tables, the request log and the XML logs. The
 * constructor points the current directory at the environment folder so those logs can be found,
 * and Dispose restores it and stops the server.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOServ.Stubs;
using Xunit;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>
    /// Remessa (CessaoRemessa) e liquidação (CessaoLiquidacao) das cessões à VortX e à MCC, contra o stand-in.
    /// </summary>
    public class CessaoRemessaTests : IDisposable
    {
        private readonly AmbienteTeste _ambiente = new AmbienteTeste();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory
        /// before the constructor changes it.
        /// </summary>
        private readonly string _diretorioOriginal = Directory.GetCurrentDirectory();
        private WebApplication _stub;

        public CessaoRemessaTests()
        {
            // Os logs C:\BPO\LOG\... das classes vão para a pasta corrente.
            Directory.SetCurrentDirectory(_ambiente.Diretorio);
        }

        public void Dispose()
        {
            // The directory is restored first, so the process no longer points into the
            // environment folder when that folder is disposed.
            Directory.SetCurrentDirectory(_diretorioOriginal);
            // _stub stays null if PrepararAsync never ran.
            if (_stub != null)
            {
                _stub.StopAsync().Wait();
                ((IDisposable)_stub).Dispose();
            }
            _ambiente.Dispose();
        }

        /// <summary>Stand-in (tokens tokV / tokM) e dados de referência com os tokens informados.</summary>
        private async Task PrepararAsync(string pTokenVortX, string pTokenMCC)
        {
            // These are the tokens the server accepts. The tokens passed to PrepararAsync can
            // differ, which is how the refusal test gets rejected calls.
            _stub = ServidorStubs.Criar(new[] { "--urls", "http://127.0.0.1:0", "--Recebiveis:vortx=tokV", "--Recebiveis:mcc=tokM" });
            await _stub.StartAsync();
            string strUrl = _stub.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

            // The two platform URLs differ only by path. A token that does not match the server's
            // makes that platform's calls fail with a handshake message.
            _ambiente.Executar("INSERT INTO PARAMETRO_BACKOFFICE (PMID, PMTOKENVORTX, PMURLVORTX, PMTOKENMCC, PMURLMCC) VALUES (1, @p0, @p1, @p2, @p3)",
                pTokenVortX, strUrl + "/vortx", pTokenMCC, strUrl + "/mcc");
            _ambiente.Executar("INSERT INTO BANCO VALUES (341, 'Banco Cedente', '11.111.111/0001-11')");
            _ambiente.Executar("INSERT INTO FIDC VALUES (7, 'Fundo Sete', '22.222.222/0001-22', '001', '1234', '12345-6')");
            _ambiente.Executar("INSERT INTO CESSAO VALUES ('CV1', 7, 1, 1, 2.0), ('CM1', 7, 2, 2, 2.0)");
            _ambiente.Executar("INSERT INTO CLIENTE (CLCODCLI, CLNOMECLI, CLTPFJ, CLCPF) VALUES (1, 'José da Silva', 'F', '123.456.789-09')");
            _ambiente.Executar("INSERT INTO CLIENTE_ENDERECO VALUES (1, 1, '1310100', 'Rua São João', '12', 'ap. 3', 'Centro', 'São Paulo', 'SP')");
            int intProposta = 100;
            // Operations starting with V go to CV1 and the rest to CM1, with proposals 100 to 103
            // in that order. Each operation gets two 150.00 installments due in consecutive months
            // with 140.00 ceded each, so every cession carries four titles.
            foreach (string strOper in new[] { "V1", "V2", "M1", "M2" })
            {
                string strCessao = strOper.StartsWith("V") ? "CV1" : "CM1";
                _ambiente.Executar("INSERT INTO OPERACAO (OPNROPER, OPNRPROP, OPCODCLI, OPCODBANCO, OPOPERCONS) VALUES (@p0, @p1, 1, 341, @p2)", strOper, intProposta++, "C" + strOper);
                _ambiente.Executar("INSERT INTO CESSAO_OPERACAO VALUES (@p0, @p1, 1, @p2, 0)", strCessao, strOper, new DateTime(2026, 6, 1));
                for (int intParcela = 1; intParcela <= 2; intParcela++)
                {
                    _ambiente.Executar("INSERT INTO PARCELA (OPNROPER, PANRPARC, PADTVCTO, PAVLRPARC, PASLDREM) VALUES (@p0, @p1, @p2, 150.0, 150.0)",
                        strOper, intParcela, new DateTime(2026, 6 + intParcela, 10));
                    _ambiente.Executar("INSERT INTO CESSAO_PARCELA (CONRCESS, CONROPER, CONRSEQ, CPNRPARC, CPVLRCED, CPDTCESS) VALUES (@p0, @p1, 1, @p2, 140.0, @p3)",
                        strCessao, strOper, intParcela, new DateTime(2026, 6, 1));
                }
            }
            // Lastro da operação V1 (proposta 100) no GED.
            Directory.CreateDirectory(Path.Combine(_ambiente.Diretorio, "ged", "100"));
            // Only proposal 100 (operation V1) has a document, so the CV1 submission holds exactly
            // one ZipLastros block.
            File.WriteAllText(Path.Combine(_ambiente.Diretorio, "ged", "100", "ccb_negociavel_100.pdf"), "ccb");
            _ambiente.Executar("INSERT INTO PROPOSTA_DOCUMENTO VALUES (100, 1, 'ccb_negociavel_100.pdf')");
        }

        private void IncluirMovimento(string pOperacao, int pParcela, DateTime pData, double pValor, bool pLiquida)
        {
            // Records a payment and lowers the installment balance by its value. The settlement
            // date is set only when pLiquida is true, so a partial payment leaves the installment
            // open with the remainder as its balance.
            _ambiente.Executar("INSERT INTO PARCELA_MOVIMENTO (OPNROPER, PANRPARC, PACNTRL, PADTMOV, PAVLRMOV) VALUES (@p0, @p1, 2, @p2, @p3)", pOperacao, pParcela, pData, pValor);
            _ambiente.Executar("UPDATE PARCELA SET PACNTRL = 2, PASLDREM = PASLDREM - @p2, PADTLIQ = CASE WHEN @p3 THEN @p4 ELSE PADTLIQ END WHERE OPNROPER = @p0 AND PANRPARC = @p1",
                pOperacao, pParcela, pValor, pLiquida, pData);
        }

        private string LogXml(string pPasta)
        {
            // Single throws unless exactly one matching XML log exists. That holds because each
            // test writes into its own environment folder as the current directory.
            return File.ReadAllText(Directory.GetFiles(_ambiente.Diretorio, "*" + pPasta + "*.xml").Single());
        }

        [Fact]
        public async Task CessaoRemessaEnviaCessoesVortXeMCCEGravaIdDaPlataforma()
        {
            await PrepararAsync("tokV", "tokM");
            // CV1 is queued as CessaoRemessa and CM1 as GerarArqCessao, and both service types end
            // in success here.
            int intVortX = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoRemessa, "CV1");
            int intMCC = _ambiente.IncluirServico(TiposBack.TipoServico.GerarArqCessao, "CM1");

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intVortX));
            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intMCC));
            // All CV1 titles share one returned id, and the message counts the four titles of the
            // cession.
            foreach (DataRow dr in _ambiente.Consultar("SELECT CVSTATUS, CVIDUNICO, CVMSG FROM CESSAO_VORTX WHERE CVIDSERV = @p0", intVortX).Rows)
            {
                Assert.Equal((long)TiposBack.StatusProcessamento.Retorno, dr["CVSTATUS"]);
                Assert.Equal("VORTX-000001", dr["CVIDUNICO"]);
                Assert.Contains("4 título", (string)dr["CVMSG"]);
            }
            DataTable dtMCC = _ambiente.Consultar("SELECT CONROPER, CMSTATUS, CMIDUNICO FROM CESSAO_MCC WHERE CMIDSERV = @p0 ORDER BY CONROPER", intMCC);
            Assert.Equal(new[] { "M1", "M2" }, dtMCC.Rows.Cast<DataRow>().Select(dr => (string)dr["CONROPER"]));
            Assert.All(dtMCC.Rows.Cast<DataRow>(), dr => Assert.Equal("MCC-000001", dr["CMIDUNICO"]));
            Assert.Equal((long)TiposBack.StatusProcessamento.BPOCessaoPersistePendencia, dtMCC.Rows[0]["CMSTATUS"]);
            // Exactly two logged responses carry id_unico, one per platform.
            Assert.Equal(2, _ambiente.Consultar("SELECT 1 FROM REQUISICAO_API WHERE RQRETORNO LIKE '%id_unico%'").Rows.Count);

            string strXml = LogXml("RemessaVortx");
            Assert.Single(strXml.Split("<ZipLastros>").Skip(1));
            // The client name is sent without its accent.
            Assert.Contains("<Nome>Jose da Silva</Nome>", strXml);
            Assert.Contains("<NumeroControleParticipante>CV1-002</NumeroControleParticipante>", strXml);
        }

        [Fact]
        public async Task CessaoLiquidacaoEnviaMovimentosDoPeriodoDosDoisSistemas()
        {
            await PrepararAsync("tokV", "tokM");
            // V1 and V2 are already registered on the first platform under title id VX-1, which
            // the liquidation XML must reference.
            _ambiente.Executar("INSERT INTO CESSAO_VORTX (CVIDSERV, CONRCESS, CONROPER, CONRSEQ, CVSTATUS, CVIDUNICO) VALUES (1, 'CV1', 'V1', 1, 8, 'VX-1'), (1, 'CV1', 'V2', 1, 8, 'VX-1')");
            IncluirMovimento("V1", 1, new DateTime(2026, 7, 10), 150.0, true);
            // V2 pays 50.00 of 150.00, so the liquidation reports a residual of 100.
            IncluirMovimento("V2", 1, new DateTime(2026, 7, 12), 50.0, false);
            IncluirMovimento("M1", 1, new DateTime(2026, 7, 31), 150.0, true);
            // M2's payment falls the day after the period ends and is left out, which leaves M1 as
            // the only second-platform liquidation.
            IncluirMovimento("M2", 2, new DateTime(2026, 8, 1), 150.0, true);
            // The period goes in the service's two keys as day/month/year text.
            int intServico = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoLiquidacao, "01/07/2026", "31/07/2026");

            _ambiente.ExecutarAgendador();

            Assert.Equal(TiposBack.StatusProcessamento.Sucesso, _ambiente.StatusServico(intServico));
            DataTable dtVortX = _ambiente.Consultar("SELECT CONROPER, VLSTATUS, VLIDUNICO, VLMSG FROM CESSAO_VORTX_LIQUIDACAO ORDER BY CONROPER");
            Assert.Equal(new[] { "V1", "V2" }, dtVortX.Rows.Cast<DataRow>().Select(dr => (string)dr["CONROPER"]));
            Assert.Equal((long)TiposBack.StatusProcessamento.AguardandoRetorno, dtVortX.Rows[0]["VLSTATUS"]);
            Assert.Equal("VORTX-000001", dtVortX.Rows[1]["VLIDUNICO"]);
            Assert.Contains("2 título", (string)dtVortX.Rows[1]["VLMSG"]);
            DataTable dtMCC = _ambiente.Consultar("SELECT CONROPER, PANRPARC, MLIDUNICO FROM CESSAO_MCC_LIQUIDACAO");
            Assert.Single(dtMCC.Rows);
            Assert.Equal("M1", dtMCC.Rows[0]["CONROPER"]);
            Assert.Equal("MCC-000001", dtMCC.Rows[0]["MLIDUNICO"]);
            // The last-liquidation date moves to the period end after this successful run.
            Assert.Equal("2026-07-31 00:00:00", _ambiente.Consultar("SELECT PMDTULTLIQCESS FROM PARAMETRO_BACKOFFICE").Rows[0][0]);

            string strXml = LogXml("RemessaVortx");
            Assert.Contains("<NumeroTitulo>VX-1</NumeroTitulo>", strXml);
            Assert.Contains("<FormaLiquidacao>03</FormaLiquidacao>", strXml);
            Assert.Contains("<ValorResidual>100</ValorResidual>", strXml);
        }

        [Fact]
        public async Task TokenRecusadoGravaErroDaPlataformaEmCadaOperacaoEFalhaALiquidacao()
        {
            // Both tokens are wrong, so every platform call is refused.
            await PrepararAsync("errado", "errado");
            IncluirMovimento("V1", 1, new DateTime(2026, 7, 10), 150.0, true);
            int intVortX = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoRemessa, "CV1");
            // CM1 is queued as CessaoRemessa here, and the service records results in the second
            // platform's table just as GerarArqCessao did.
            int intMCC = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoRemessa, "CM1");
            int intLiquidacao = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoLiquidacao, "01/07/2026", "31/07/2026");

            _ambiente.ExecutarAgendador();

            DataTable dtVortX = _ambiente.Consultar("SELECT CVSTATUS, CVIDUNICO, CVMSG FROM CESSAO_VORTX WHERE CVIDSERV = @p0", intVortX);
            DataTable dtMCC = _ambiente.Consultar("SELECT CMSTATUS, CMIDUNICO, CMMSG FROM CESSAO_MCC WHERE CMIDSERV = @p0", intMCC);
            Assert.Equal(2, dtVortX.Rows.Count);
            Assert.Equal(2, dtMCC.Rows.Count);
            // Each operation row records the refusal on its own, with an error status, the
            // platform's message and an empty id.
            Assert.All(dtVortX.Rows.Cast<DataRow>(), dr => Assert.Equal((long)TiposBack.StatusProcessamento.ERRO, dr["CVSTATUS"]));
            Assert.All(dtMCC.Rows.Cast<DataRow>(), dr => Assert.Equal((long)TiposBack.StatusProcessamento.BPOCessaoRejeitado, dr["CMSTATUS"]));
            Assert.All(dtVortX.Rows.Cast<DataRow>().Concat(dtMCC.Rows.Cast<DataRow>()), dr =>
            {
                Assert.Equal("Handshake inválido", dr[2]);
                Assert.Equal(string.Empty, dr[1]);
            });

            DataRow drLiquidacao = _ambiente.Servico(intLiquidacao);
            Assert.Equal((long)TiposBack.StatusProcessamento.Erro, drLiquidacao["STATUS"]);
            Assert.Contains("Liquidação Vortx", (string)drLiquidacao["MENSAGEM"]);
            Assert.Contains("Handshake inválido", (string)drLiquidacao["MENSAGEM"]);
            Assert.Equal((long)TiposBack.StatusProcessamento.RegistroComErro, _ambiente.Consultar("SELECT VLSTATUS FROM CESSAO_VORTX_LIQUIDACAO").Rows[0][0]);
            // The liquidation failed, so the last-liquidation date stays null.
            Assert.Equal(DBNull.Value, _ambiente.Consultar("SELECT PMDTULTLIQCESS FROM PARAMETRO_BACKOFFICE").Rows[0][0]);
        }

        [Fact]
        public async Task LiquidacaoComRespostaEmBrancoGravaErroNasParcelas()
        {
            await PrepararAsync("tokV", "tokM");
            // Plataforma que o stand-in não conhece: 404 sem corpo.
            _ambiente.Executar("UPDATE PARAMETRO_BACKOFFICE SET PMURLMCC = PMURLMCC || 'x'");
            IncluirMovimento("M1", 1, new DateTime(2026, 7, 31), 150.0, true);
            int intServico = _ambiente.IncluirServico(TiposBack.TipoServico.CessaoLiquidacao, "01/07/2026", "31/07/2026");

            _ambiente.ExecutarAgendador();

            // A 404 with an empty body is reported as a blank response with the timeout hint, and
            // the liquidation row is marked as a record in error.
            Assert.Equal("Erro na Liquidação MeuCashCard: Erro no Processamento da Liquidação: Resposta em branco. Este erro pode ocorrer por timeout na requisição!", _ambiente.Servico(intServico)["MENSAGEM"]);
            Assert.Equal((long)TiposBack.StatusProcessamento.RegistroComErro, _ambiente.Consultar("SELECT MLSTATUS FROM CESSAO_MCC_LIQUIDACAO").Rows[0][0]);
        }
    }
}
