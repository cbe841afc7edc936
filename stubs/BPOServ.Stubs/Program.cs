// STAND-IN: not the real outside servers. One small local program (127.0.0.1) that serves, for
// tries and tests, the outside services BPOServ calls and that cannot be had here: the pipeline
// web services of the loan and card front ends (WsEsteira), the VortX / MCC receivables API and
// the KardBank API. Each service does the real work from the request (credentials or token, hash,
// file contents, kept state); what it was started with comes from the command line / appsettings.
using Microsoft.AspNetCore.Builder;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class ServidorStubs
    {
        /// <summary>
        /// Monta o servidor com os argumentos (ex.: --urls http://127.0.0.1:5080 --Esteira:Usuario=u).
        /// </summary>
        public static WebApplication Criar(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            WebApplication app = builder.Build();

            EsteiraStub.Mapear(app);
            RecebiveisStub.Mapear(app);
            KardBankStub.Mapear(app);

            return app;
        }

        public static void Main(string[] args)
        {
            Criar(args).Run();
        }
    }
}
