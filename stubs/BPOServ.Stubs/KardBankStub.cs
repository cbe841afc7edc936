// STAND-IN for the KardBank API (Auxílio Brasil authorization query): see Program.cs.
using Microsoft.AspNetCore.Builder;

namespace TELVOVIO.BPOServ.Stubs
{
    public static class KardBankStub
    {
        public static void Mapear(WebApplication app)
        {
        }
    }
}
