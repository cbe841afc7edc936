namespace TELVOVIO.Util
{
    /// <summary>
    /// Formatação de CPF e CNPJ.
    /// </summary>
    public static class CpfCNPJ
    {
        public enum TipoCPFCNPJ
        {
            TipoCPF,
            TipoCNPJ
        }

        #region Metodos

        /// <summary>
        /// Dígitos do documento completados com zeros à esquerda e formatados como
        /// 000.000.000-00 (CPF) ou 00.000.000/0000-00 (CNPJ). Sem dígitos devolve vazio; com mais
        /// dígitos que o documento tem, devolve os dígitos sem máscara.
        /// </summary>
        public static string FormataCpfCNPJ(string pCpfCnpj, TipoCPFCNPJ pTipo)
        {
            string strDigitos = Caracter.OnlyNr(pCpfCnpj);
            if (strDigitos.Length == 0)
            {
                return string.Empty;
            }

            int intTamanho = pTipo == TipoCPFCNPJ.TipoCPF ? 11 : 14;
            if (strDigitos.Length > intTamanho)
            {
                return strDigitos;
            }
            strDigitos = strDigitos.PadLeft(intTamanho, '0');

            if (pTipo == TipoCPFCNPJ.TipoCPF)
            {
                return strDigitos.Substring(0, 3) + "." + strDigitos.Substring(3, 3) + "." + strDigitos.Substring(6, 3) + "-" + strDigitos.Substring(9, 2);
            }
            return strDigitos.Substring(0, 2) + "." + strDigitos.Substring(2, 3) + "." + strDigitos.Substring(5, 3) + "/" + strDigitos.Substring(8, 4) + "-" + strDigitos.Substring(12, 2);
        }

        #endregion
    }
}
