using System;

namespace TELVOVIO.BPOContabil.BLL
{
    /// <summary>
    /// Movimento contábil diário: abertura, pré-fechamento, fechamento e remessas.
    /// </summary>
    public class BoContabil
    {
        private const string ISSUE = "Accounting services (TELVOVIO.BPOServ.Contabil)";

        public void AbrirData(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }

        public void PreFecharData(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }

        public void FecharData(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }

        public string GerarRemessaAutbank(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }

        public string GerarRemessa3040(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }

        public string GerarRemessa3050(DateTime pDataContabil) { throw new NotImplementedException(ISSUE); }
    }
}
