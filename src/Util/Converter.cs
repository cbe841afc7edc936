using System;
using System.Globalization;

namespace TELVOVIO.Util
{
    /// <summary>
    /// Conversões de texto e número usadas na leitura e na geração de arquivos.
    /// </summary>
    public static class Converter
    {
        #region Metodos

        private static readonly string[] FormatosData = new string[]
        {
            "yyyy-MM-dd HH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-dd HH:mm",
            "yyyy-MM-dd",
            "d/M/yyyy HH:mm:ss",
            "d/M/yyyy"
        };

        /// <summary>
        /// Número escrito na cultura corrente (pt-BR: "1.234,56"); vazio ou nulo é 0.
        /// </summary>
        public static double StringToDouble(string pValor)
        {
            if (string.IsNullOrWhiteSpace(pValor))
            {
                return 0;
            }
            return double.Parse(pValor.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Data nos formatos "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" ou "dd/MM/yyyy" (com ou sem hora).
        /// </summary>
        public static DateTime StringToDatetimeISO(string pValor)
        {
            DateTime dtValor;
            if (pValor != null && DateTime.TryParseExact(pValor.Trim(), FormatosData, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValor))
            {
                return dtValor;
            }
            throw new FormatException(string.Format("Data inválida: '{0}'.", pValor));
        }

        /// <summary>
        /// Nulo, DBNull ou texto vazio é 0; o resto passa por Convert.ToInt32.
        /// </summary>
        public static int NullToInt32Zero(object pValor)
        {
            if (pValor == null || pValor == DBNull.Value)
            {
                return 0;
            }
            if (pValor is string && string.IsNullOrWhiteSpace((string)pValor))
            {
                return 0;
            }
            return Convert.ToInt32(pValor);
        }

        /// <summary>
        /// Valor arredondado a pCasasDecimais e escrito na cultura corrente, sem o separador
        /// decimal quando pSemSeparadorDecimal e sem o de milhar quando pSemSeparadorMilhar
        /// (os dois: só os dígitos, como nos campos de valor do CNAB: 1234,5 e 2 casas = "123450").
        /// </summary>
        public static string DoubleToString(double pValor, int pCasasDecimais, bool pSemSeparadorDecimal, bool pSemSeparadorMilhar)
        {
            NumberFormatInfo objFormato = CultureInfo.CurrentCulture.NumberFormat;
            decimal vValor = Math.Round(Convert.ToDecimal(pValor), pCasasDecimais, MidpointRounding.AwayFromZero);
            string strValor = vValor.ToString("N" + pCasasDecimais.ToString(CultureInfo.InvariantCulture), objFormato);

            if (pSemSeparadorMilhar)
            {
                strValor = strValor.Replace(objFormato.NumberGroupSeparator, string.Empty);
            }
            if (pSemSeparadorDecimal && pCasasDecimais > 0)
            {
                strValor = strValor.Replace(objFormato.NumberDecimalSeparator, string.Empty);
            }
            return strValor;
        }

        #endregion
    }
}
