using System;

namespace TELVOVIO.Util
{
    /// <summary>
    /// Constantes do back office.
    /// </summary>
    public static class Constantes
    {
        /// <summary>
        /// Data que indica "sem data" (ex.: parcela não liquidada): 02/02/2079.
        /// </summary>
        public static readonly DateTime DataIndeterminada = new DateTime(2079, 2, 2);
    }
}
