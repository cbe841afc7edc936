using System.Globalization;
using System.Text;

namespace TELVOVIO.Util
{
    /// <summary>
    /// Tratamento de textos para campos de arquivos.
    /// </summary>
    public static class Caracter
    {
        #region Metodos

        /// <summary>
        /// Só os dígitos 0-9 do texto.
        /// </summary>
        public static string OnlyNr(string pTexto)
        {
            if (string.IsNullOrEmpty(pTexto))
            {
                return string.Empty;
            }
            StringBuilder sbTexto = new StringBuilder(pTexto.Length);
            foreach (char c in pTexto)
            {
                if (c >= '0' && c <= '9')
                {
                    sbTexto.Append(c);
                }
            }
            return sbTexto.ToString();
        }

        /// <summary>
        /// Campo de tamanho fixo alinhado à direita: completa à esquerda com pCaracter e corta no tamanho.
        /// </summary>
        public static string F_PadLeft(string pTexto, int pTamanho, char pCaracter)
        {
            string strTexto = pTexto ?? string.Empty;
            if (strTexto.Length > pTamanho)
            {
                return strTexto.Substring(0, pTamanho);
            }
            return strTexto.PadLeft(pTamanho, pCaracter);
        }

        /// <summary>
        /// Campo de tamanho fixo alinhado à esquerda: completa à direita com pCaracter e corta no tamanho.
        /// </summary>
        public static string F_PadRight(string pTexto, int pTamanho, char pCaracter)
        {
            string strTexto = pTexto ?? string.Empty;
            if (strTexto.Length > pTamanho)
            {
                return strTexto.Substring(0, pTamanho);
            }
            return strTexto.PadRight(pTamanho, pCaracter);
        }

        /// <summary>
        /// Tira os acentos e deixa só letras, dígitos e espaços.
        /// </summary>
        public static string RetiraCharEspecial(string pTexto)
        {
            if (string.IsNullOrEmpty(pTexto))
            {
                return string.Empty;
            }
            string strDecomposto = pTexto.Normalize(NormalizationForm.FormD);
            StringBuilder sbTexto = new StringBuilder(strDecomposto.Length);
            foreach (char c in strDecomposto)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == ' ')
                {
                    sbTexto.Append(c);
                }
            }
            return sbTexto.ToString();
        }

        /// <summary>
        /// Texto sem o dígito: a parte antes da última ocorrência do separador ("12345-6" e "-" = "12345").
        /// Sem o separador, o texto volta como está.
        /// </summary>
        public static string RetiraDigito(string pTexto, string pSeparador)
        {
            if (string.IsNullOrEmpty(pTexto))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(pSeparador))
            {
                return pTexto;
            }
            int intPosicao = pTexto.LastIndexOf(pSeparador, System.StringComparison.Ordinal);
            if (intPosicao < 0)
            {
                return pTexto;
            }
            return pTexto.Substring(0, intPosicao);
        }

        #endregion
    }
}
