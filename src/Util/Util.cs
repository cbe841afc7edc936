using System;
using System.Security.Cryptography;

namespace TELVOVIO.Util
{
    /// <summary>
    /// Funções gerais.
    /// </summary>
    public static class Util
    {
        #region Metodos

        /// <summary>
        /// SHA-256 dos bytes, em hexadecimal minúsculo (64 caracteres).
        /// </summary>
        public static string GerarHashSHA256(byte[] pBytes)
        {
            if (pBytes == null)
            {
                throw new ArgumentNullException("pBytes");
            }
            return Convert.ToHexStringLower(SHA256.HashData(pBytes));
        }

        #endregion
    }
}
