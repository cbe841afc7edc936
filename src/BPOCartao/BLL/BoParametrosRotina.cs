using System;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Parâmetros das rotinas do cartão.
    /// </summary>
    public class BoParametrosRotina
    {
        #region Metodos

        /// <summary>Parâmetros (nome e conteúdo) da rotina.</summary>
        public ParametrosRotina ConsultarParametrosRotina(string pRotina)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        /// <summary>Grava o conteúdo de um parâmetro da rotina.</summary>
        public void AtualizarParametroRotina(string pRotina, string pNomeParametro, string pConteudo)
        {
            throw new NotImplementedException("CNAB Santander remittance and return; the pipeline web services (Esteira) and the pipeline jobs");
        }

        #endregion
    }
}
