// STAND-IN for the VortX and MCC receivables API (send-file / send-large-file): see Program.cs.
using Microsoft.AspNetCore.Builder;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class RecebiveisStub
    {
        public static void Mapear(WebApplication app)
        {
        }
    }
}
