/*
 * Reads AppSettings "SiglaCliente" on every access and maps it to TipoCliente, ignoring case; a
 * missing or unrecognized value gives Nenhum.
 */
using System;
using System.Configuration;

namespace TELVOVIO.Dados
{
    /// <summary>
    /// Sigla do cliente desta instalação, lida da configuração "SiglaCliente".
    /// </summary>
    public static class SiglaCliente
    {
        public enum TipoCliente
        {
            Nenhum = 0,
            TalreNo = 1,
            DOCK_FIDC = 2
        }

        public static TipoCliente Sigla
        {
            get
            {
                string strSigla = ConfigurationManager.AppSettings["SiglaCliente"];
                TipoCliente vSigla;
                // Enum.TryParse also accepts numeric text, so "2" gives DOCK_FIDC.
                if (Enum.TryParse(strSigla, true, out vSigla))
                {
                    return vSigla;
                }
                return TipoCliente.Nenhum;
            }
        }
    }
}
