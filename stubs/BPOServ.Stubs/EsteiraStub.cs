// STAND-IN for the loan and card pipeline web services (WsEsteira, SOAP 1.1): see Program.cs.
using Microsoft.AspNetCore.Builder;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class EsteiraStub
    {
        public static void Mapear(WebApplication app)
        {
        }
    }
}
