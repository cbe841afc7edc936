/*
 * Exercises the CNAB 240 payment remittance and return flow, and the proposal workflow service,
 * through scheduler passes over AmbienteTeste against a local HTTP server built by ServidorStubs.
 * The constructor starts that server and records its address. Parametros writes the address and
 * credentials into the routine parameters so the services can reach it. Remittance tests seed
 * proposals, run the remittance service and read back the generated file. Return tests build
 * 240-character records with Linha and its Header, Lote, SegA and Trailer helpers, register them
 * and run capture. Liberacao, LinhaArquivo and UltimaAcao then read the database and the actions
 * the server recorded.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using TELVOVIO.BPOServ.Stubs;
using Xunit;
using static TELVOVIO.BPOBack.DML.TiposBack;

namespace TELVOVIO.BPOServ.Tests
{
    /// <summary>Remessa e retorno CNAB Santander e a esteira, pelo agendador, com o stand-in numa porta livre.</summary>
    public class CNABEsteiraTests : IDisposable
    {
        /// <summary>
        /// Statuses come back from queries as long, so the two enum values are kept as long
        /// constants and compared with cells directly.
        /// </summary>
        private const long Sucesso = (long)StatusProcessamento.Sucesso, Erro = (long)StatusProcessamento.Erro;
        private readonly AmbienteTeste _amb = new AmbienteTeste();
        private readonly WebApplication _esteira;
        private readonly string _url;

        public CNABEsteiraTests()
        {
            // Port zero lets the operating system choose a free port. The user and password
            // configured here are the ones Parametros writes by default; the workflow test
            // overrides the password to provoke a login refusal.
            _esteira = ServidorStubs.Criar(new[] { "--urls", "http://127.0.0.1:0", "--Esteira:Usuario=bpo", "--Esteira:Senha=segredo", "--Logging:LogLevel:Default=Warning" });
            _esteira.StartAsync().GetAwaiter().GetResult();
            // The bound address is known only after StartAsync, so it is read from
            // IServerAddressesFeature.
            _url = _esteira.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        public void Dispose()
        {
            _esteira.DisposeAsync().AsTask().GetAwaiter().GetResult();
            _amb.Dispose();
        }

        #region Auxiliares

        private void Parametros(int pBko, string pRotina, string pSenha = "segredo", string pOutros = "")
        {
            // Back office 1 is sent to the loan path and any other value to the card path. These
            // path names are what UltimaAcao is later asked about.
            string strUrl = _url + "/esteira/" + (pBko == 1 ? "emprestimo" : "cartao");
            // pOutros is prepended as-is, so a non-empty value must end with '|'. Each pair keeps
            // only the text between its first and second '=', so a value cannot itself contain
            // '='.
            foreach (string strPar in (pOutros + "URL_WSESTEIRA=" + strUrl + "|USER_WSESTEIRA=bpo|PASS_WSESTEIRA=" + pSenha).Split('|'))
            {
                // A later call for the same back office and routine supersedes the earlier values.
                // The wrong-password step of the workflow test depends on this.
                _amb.Executar("INSERT OR REPLACE INTO PARAMETRO_ROTINA VALUES (@p0, @p1, @p2, @p3)", pBko, pRotina, strPar.Split('=')[0], strPar.Split('=')[1]);
            }
        }

        /// <summary>
        /// A stored sequence of 41 makes the remittance number 42. The name pattern expands to PAG,
        /// today's day and month, and the six-digit sequence, giving the PAGddMM000042.REM name
        /// asserted below.
        /// </summary>
        private void ParametrosCNAB() => Parametros(2, "RMCNAB_SANTANDER", pOutros: "NRSEQ=41|DIRREM=" + _amb.Diretorio +
            "|NMARQ=PAG[DD][MM][SEQ].REM|HEADER_CMP1=CONV123|HEADERLT_CMP1=20|");

        private void Proposta(int pNr, string pSituacao, double pValor = 100, int pTipoConta = 1)
        {
            // The client code equals the proposal number, and the operation number is CT plus it,
            // which is the contract text SegA writes. The product value and the beneficiary
            // account type are the only parameters that change the payment.
            _amb.Executar("INSERT INTO PROPOSTA (PRNRPROP, PRCODBKO, PRNROPER, PRCODCLI, PRSITUACAO) VALUES (@p0, 2, @p1, @p0, @p2); " +
                "INSERT INTO PROPOSTA_PRODUTO VALUES (@p0, @p3); INSERT INTO PROPOSTA_BENEFICIARIO VALUES (@p0, 'FULANO', '123.456.789-09', '1', '1234', '56789', '0', @p4); " +
                "INSERT INTO CLIENTE_ENDERECO VALUES (@p0, 1, '01310-100', 'AV X', '1', '', 'CENTRO', 'SP', 'SP')", pNr, "CT" + pNr, pSituacao, pValor, pTipoConta);
        }

        /// <summary>Remessa NRSEQ 42 já enviada, com as propostas em processamento.</summary>
        private void RemessaEnviada(params int[] pPropostas)
        {
            // A return file is matched to its remittance through this service's NRSEQ row, so a
            // return carrying any other sequence finds no remittance.
            int intId = _amb.IncluirServico(TipoServico.CNABSantanderRemessa, pBackOffice: 2);
            _amb.Executar("UPDATE SERVICO SET STATUS = 3 WHERE IDSERVICO = @p0; INSERT INTO SERVICO_RETORNO VALUES (@p0, 'NRSEQ', '42')", intId);
            foreach (int intNr in pPropostas)
            {
                Proposta(intNr, "E");
                // Each proposal gets a liberation row under this service, and that row is the one
                // a matching return updates.
                _amb.Executar("INSERT INTO PROPOSTA_LIBERACAO (PLIDSERV, PRNRPROP, PLSTATUS) VALUES (@p0, @p1, 1)", intId, intNr);
            }
        }

        private int[] ProcessarRetornos(params string[][] pArquivos)
        {
            // Records are joined with newlines plus a trailing one. The index only serves to make
            // the file names unique.
            int[] vIds = pArquivos.Select((vLinhas, i) => _amb.RegistrarArquivo(TipoArquivo.CNABSantander, "r" + i + ".ret", string.Join("\n", vLinhas) + "\n")).ToArray();
            foreach (int intId in vIds)
            {
                _amb.IncluirServico(TipoServico.CapturarArquivos, intId.ToString(), pBackOffice: 2);
            }
            // Two passes let anything queued during the first pass also run before the assertions.
            _amb.ExecutarAgendador();
            _amb.ExecutarAgendador();
            return vIds;
        }

        private static string Linha(string pInicio, params (int Pos, string Valor)[] pCampos)
        {
            // Each record is padded to 240 characters, then fields overwrite it at zero-based
            // positions; a field running past position 239 makes CopyTo throw. For example,
            // Header("2", 42) puts '2' at index 142 and "000042" at 157 to 162.
            char[] vLinha = pInicio.PadRight(240).ToCharArray();
            foreach (var vCampo in pCampos)
            {
                vCampo.Valor.CopyTo(0, vLinha, vCampo.Pos, vCampo.Valor.Length);
            }
            return new string(vLinha);
        }

        /// <summary>
        /// Position 142 is the file type, and '1' is rejected as not a return. Position 157 holds
        /// the sequence matched against the remittance, and position 230 is where header, lot and
        /// detail return codes go.
        /// </summary>
        private static string Header(string pTipo, int pSeq, string pCod = "") => Linha("03300000", (142, pTipo), (157, pSeq.ToString("D6")), (230, pCod));
        private static string Lote(string pCod = "") => Linha("03300011", (230, pCod));
        /// <summary>
        /// The amount 000000000012345 is read back as 123.45. The contract text at 177 names the
        /// proposal, so CT999 matches none.
        /// </summary>
        private static string SegA(int pNr, string pCod) => Linha("03300013     A", (93, "15032025"), (119, "000000000012345"), (177, "Pagamento do Contrato: CT" + pNr), (230, pCod));
        private static readonly string Trailer = Linha("03399999");

        private object Campo(string pSql, params object[] pPar) => _amb.Consultar(pSql, pPar).Rows[0][0];
        /// <summary>
        /// Columns in order are status, return code, proposal situation, paid amount, payment date
        /// and message; the tests pick them by index.
        /// </summary>
        private object[] Liberacao(int pNr) => _amb.Consultar("SELECT PLSTATUS, PLCODRET, PRSITUACAO, PLVLRPAGO, PLDTPAGTO, PLMSG FROM PROPOSTA_LIBERACAO JOIN PROPOSTA USING (PRNRPROP) WHERE PRNRPROP = @p0", pNr).Rows[0].ItemArray;
        /// <summary>
        /// pCol is concatenated into the SQL, so callers pass only fixed column names.
        /// </summary>
        private object LinhaArquivo(int pId, int pNr, string pCol = "STATUS") => Campo("SELECT " + pCol + " FROM ARQUIVO_LINHA WHERE IDARQUIVO = @p0 AND NRLINHA = @p1", pId, pNr);
        private string UltimaAcao(string pServico, int pNr) => EsteiraStub.UltimaAcao(_esteira, pServico, pNr);

        private int Esteira(int pBko, int pNr, string pAcao, string pChave2 = null)
        {
            int intId = _amb.IncluirServico(TipoServico.Esteira, pAcao, pChave2, pBackOffice: pBko);
            // NRPROP is written onto the service row after creation; it is the proposal the server
            // records the action under.
            _amb.Executar("UPDATE SERVICO SET NRPROP = @p0 WHERE IDSERVICO = @p1", pNr, intId);
            return intId;
        }

        #endregion

        [Fact]
        public void RemessaGeraArquivoLiberaPropostasEORetornoDelaPassa()
        {
            ParametrosCNAB();
            _amb.Executar("INSERT INTO BANCO VALUES (33, 'BANCO SANTANDER', '90.400.888/0001-42'); INSERT INTO USUARIO VALUES (7, 'teste', 'Teste')");
            Proposta(101, "P", 1234.5);
            Proposta(102, "P", 10.25, 2);
            // Only 101 and 102 go into the file: 103 has another situation, and 104 already has a
            // liberation under service 99.
            Proposta(103, "A");
            Proposta(104, "P");
            _amb.Executar("INSERT INTO PROPOSTA_LIBERACAO (PLIDSERV, PRNRPROP, PLSTATUS) VALUES (99, 104, 1)");
            int intId = _amb.IncluirServico(TipoServico.CNABSantanderRemessa, pBackOffice: 2);

            _amb.ExecutarAgendador();

            Assert.Equal("Processado com sucesso!", _amb.Servico(intId)["MENSAGEM"]);
            string strNome = "PAG" + DateTime.Now.ToString("ddMM") + "000042.REM";
            Assert.Equal(new object[] { "42", strNome }, _amb.Consultar("SELECT VALOR FROM SERVICO_RETORNO WHERE IDSERVICO = @p0 ORDER BY CHAVE DESC", intId).AsEnumerable().Select(r => r[0]));
            Assert.Equal("42", Campo("SELECT RTCONTEUDO FROM PARAMETRO_ROTINA WHERE RTNOMEPARAM = 'NRSEQ'"));
            string[] vLinhas = File.ReadAllLines(Path.Combine(_amb.Diretorio, strNome));
            // The file has eight records: the file header, the lot header, a segment pair for each
            // of the two proposals, the lot trailer and the file trailer.
            Assert.Equal(Enumerable.Repeat(240, 8), vLinhas.Select(l => l.Length));
            // The lot trailer gives the record count 000006 (lot header, four segments and lot
            // trailer), then the total 1234.50 + 10.25 = 1244.75 in cents, 124475.
            Assert.Equal("000006000000000000124475", vLinhas[6].Substring(17, 24));
            Assert.Equal("FULANO".PadRight(30), vLinhas[2].Substring(43, 30));
            // Sending moves 101 to situation E with no return code yet, while 103 and 104 keep A
            // and P.
            Assert.Equal(new object[] { 1L, DBNull.Value, "E" }, Liberacao(101).Take(3));
            Assert.Equal("AP", Campo("SELECT group_concat(PRSITUACAO, '') FROM PROPOSTA WHERE PRNRPROP > 102"));

            // The sent remittance is reused as a return: the header type at 142 becomes '2', 101's
            // segment A gets code 00, and 102's gets BD.
            vLinhas[0] = vLinhas[0].Remove(142, 1).Insert(142, "2");
            vLinhas[2] = vLinhas[2].Remove(230, 2).Insert(230, "00");
            vLinhas[4] = vLinhas[4].Remove(230, 2).Insert(230, "BD");
            ProcessarRetornos(vLinhas);

            // Code 00 liberates 101 with its full value and a payment date on the next business
            // day. BD refuses 102 and sets situation N. Both proposals send an approve action to
            // the card workflow, and the action text begins with the code.
            Assert.Equal(new object[] { 2L, "00", "L", 1234.5 }, Liberacao(101).Take(4));
            Assert.Equal(BPOBack.DML.DiaUtil.ProximoDiaUtil(DateTime.Today), Convert.ToDateTime(Liberacao(101)[4]));
            Assert.Equal(new object[] { 3L, "BD", "N" }, Liberacao(102).Take(3));
            Assert.Equal("Aprovar: 00-Crédito ou Débito Efetivado", UltimaAcao("cartao", 101));
            Assert.StartsWith("Aprovar: BD-", UltimaAcao("cartao", 102));
        }

        [Fact]
        public void RetornoForaDoLayoutQueNaoERetornoOuSemRemessaTerminaEmErro()
        {
            ParametrosCNAB();
            RemessaEnviada();

            // File 1's second record has only seven characters, file 2 has type '1', and file 3
            // carries sequence 7, which no remittance has.
            int[] vIds = ProcessarRetornos(new[] { Header("2", 42), "0330001" }, new[] { Header("1", 42), Trailer }, new[] { Header("2", 7), Trailer });

            string[] vEsperadas = { "Layout inválido! A linha deve conter 240 caracteres!", "Arquivo não é do tipo Retorno!", "Não foi encontrado o serviço de Remessa para o Arquivo Sequencial 7" };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(new object[] { Erro, "ERRO: " + vEsperadas[i] }, _amb.Consultar("SELECT STATUS, MENSAGEM FROM ARQUIVO WHERE IDARQUIVO = @p0", vIds[i]).Rows[0].ItemArray);
            }
            // The short record itself is also stored as an error line.
            Assert.Equal(Erro, LinhaArquivo(vIds[0], 2));
        }

        [Fact]
        public void RetornoAplicaOsCodigosDeErroDoHeaderDoLoteEDoDetalhe()
        {
            ParametrosCNAB();
            RemessaEnviada(301, 302, 303, 304);

            // A header code (HI) or lot code (HF) is applied to the detail of that file and marks
            // the header or lot line itself as an error. BDZ7 carries two two-character codes, 304
            // is liberated with 00, and CT999 matches nothing.
            int[] vIds = ProcessarRetornos(new[] { Header("2", 42, "HI"), Lote(), SegA(301, "00"), Trailer }, new[] { Header("2", 42), Lote("HF"), SegA(302, "00"), Trailer },
                new[] { Header("2", 42), Lote(), SegA(303, "BDZ7"), SegA(304, "00"), SegA(999, "00"), Trailer });

            Assert.Equal(new object[] { Erro, Erro }, new[] { LinhaArquivo(vIds[0], 1), LinhaArquivo(vIds[1], 2) });
            Assert.Equal(new object[] { "HI", "HF", "BDZ7", "00" }, new[] { 301, 302, 303, 304 }.Select(p => Liberacao(p)[1]));
            Assert.Equal(new object[] { "N", "N", "N", "L" }, new[] { 301, 302, 303, 304 }.Select(p => Liberacao(p)[2]));
            // The paid value and date come from the segment's amount and date fields, not from the
            // proposal's value of 100.
            Assert.Equal(new object[] { 123.45, "2025-03-15 00:00:00" }, Liberacao(304).Skip(3).Take(2));
            // Both codes of BDZ7 are described in the message, the second one after "; ".
            Assert.Contains("; Z7-", (string)Liberacao(303)[5]);
            Assert.Equal("Aprovar: HI-Arquivo não aceito", UltimaAcao("cartao", 301));
            Assert.Equal("Contrato CT999 não localizado na Esteira!", LinhaArquivo(vIds[2], 5, "MENSAGEM"));
            // Line-level errors do not fail a file: all three files end in success.
            Assert.All(vIds, id => Assert.Equal(Sucesso, Campo("SELECT STATUS FROM ARQUIVO WHERE IDARQUIVO = @p0", id)));
        }

        [Fact]
        public void EsteiraPropostaAcionaAEsteiraDoBackOfficeOuTerminaEmErro()
        {
            Parametros(1, "ESTEIRA_PROPOSTA");
            Parametros(2, "ESTEIRA_PROPOSTA");
            // Liberar with second key F succeeds without any action reaching the server. Liberar
            // without that key is rejected as an invalid action.
            int[] vOk = { Esteira(1, 10, "Reprovar"), Esteira(2, 20, "Pendenciar"), Esteira(2, 30, "Liberar", "F") };
            int intAcaoInvalida = Esteira(1, 11, "Liberar");
            _amb.ExecutarAgendador();
            // The wrong password is written only after the first pass, so the earlier services are
            // unaffected. Proposal 21 is then refused by the server's login check.
            Parametros(2, "ESTEIRA_PROPOSTA", "errada");
            int intRecusado = Esteira(2, 21, "Reprovar");
            _amb.ExecutarAgendador();

            Assert.All(vOk, id => Assert.Equal(StatusProcessamento.Sucesso, _amb.StatusServico(id)));
            Assert.Equal(new[] { "Reprovar: ", "Pendenciar: ", null, null }, new[] { UltimaAcao("emprestimo", 10), UltimaAcao("cartao", 20), UltimaAcao("cartao", 30), UltimaAcao("cartao", 21) });
            Assert.Equal("Ação da Esteira inválida: 'Liberar'!", _amb.Servico(intAcaoInvalida)["MENSAGEM"]);
            Assert.Equal("Erro na Esteira: Usuário ou senha inválidos!", _amb.Servico(intRecusado)["MENSAGEM"]);
        }

        [Fact]
        public void EsteiraAutomaticaEnfileiraPropostasParadasEAgendaAsSeteDeAmanha()
        {
            _amb.Configurar("Produto", "2");
            Parametros(2, "ESTEIRA_PROPOSTA");
            // Both activities belong to back office 2. Proposal 401 has been in activity 5 for two
            // hours and 402 for only ten minutes, while 403's activity 6 has an empty action; only
            // 401 gets queued.
            _amb.Executar("INSERT INTO ATIVIDADE_ESTEIRA VALUES (2, 5, 'Analise', 'Pendenciar', 'robo', 60), (2, 6, 'Cadastro', '', 'robo', 60); " +
                "INSERT INTO PROPOSTA (PRNRPROP, PRCODBKO, PRCODATIV, PRDTATIV) VALUES (401, 2, 5, @p0), (402, 2, 5, @p1), (403, 2, 6, @p0)",
                DateTime.Now.AddHours(-2), DateTime.Now.AddMinutes(-10));
            int intId = _amb.IncluirServico(TipoServico.EsteiraAutomatica, pBackOffice: 2);

            _amb.ExecutarAgendador();

            Assert.Equal(StatusProcessamento.Sucesso, _amb.StatusServico(intId));
            // Single confirms that exactly one workflow service was queued.
            DataRow drEsteira = _amb.Consultar("SELECT * FROM SERVICO WHERE TPSERVICO = @p0", (int)TipoServico.Esteira).AsEnumerable().Single();
            Assert.Equal(new object[] { 401L, "Pendenciar", "robo", 2L }, new[] { drEsteira["NRPROP"], drEsteira["CHAVEEXTERNA"], drEsteira["LOGINUSUARIO"], drEsteira["CDBACKOFFICE"] });
            DataRow drProxima = _amb.Consultar("SELECT * FROM SERVICO WHERE TPSERVICO = @p0 AND STATUS = 1", (int)TipoServico.EsteiraAutomatica).Rows[0];
            // The automation reschedules itself for seven o'clock tomorrow, keeping back office 2.
            Assert.Equal(new object[] { DateTime.Today.AddDays(1).AddHours(7), 2L }, new[] { Convert.ToDateTime(drProxima["DTAGENDAMENTO"]), drProxima["CDBACKOFFICE"] });

            // The queued workflow service runs only on this second pass.
            _amb.ExecutarAgendador();

            Assert.Equal("Pendenciar: ", UltimaAcao("cartao", 401));
        }
    }
}
