using System.Collections.Generic;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Taxas de uma faixa por validade.
    /// </summary>
    public class TaxasPorValidade : List<TaxaPorValidade>
    {
    }
}
