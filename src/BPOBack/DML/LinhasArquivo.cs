using System.Collections.Generic;

namespace TELVOVIO.BPOBack.DML
{
    /// <summary>
    /// Linhas capturadas de um arquivo.
    /// </summary>
    public class LinhasArquivo : List<LinhaArquivo>
    {
    }
}
