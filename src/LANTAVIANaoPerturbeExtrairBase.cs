/*
 * Extracts a base to a file and records the file's name on the service. ProcessarServico reads the
 * service and loads the BoParametros settings for the BCP and output directories. It passes these
 * with the service's three external keys to BoNaoPerturbe.ExtrairArquivoNaoPerturbe. A non-blank
 * returned name is stored as the ARQUIVO result, while a blank one stores nothing and raises no
 * error. Scheduling does nothing.
 */
using TELVOVIO.Util;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOCartao.BLL;
using TELVOVIO.BPOCartao.DML;
using TELVOVIO.BPOConsig.BLL;
using TELVOVIO.BPOContabil.BLL;
using TELVOVIO.BPOContabil.DML;

namespace TELVOVIO.BPOServ
{
    // CLASSE PARA EXTRAÇÃO DA BASE DE NÃO PERTURBE
    class LANTAVIANaoPerturbeExtrairBase : BPOServices
    {
        #region Implementation of BPOServices

        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        public void AgendarServico(int pIdServico)
        {}

        public void ProcessarServico(int pIdServico)
        {
            BoServicos _boServicos = new BoServicos();
            Servico _servico = _boServicos.ConsultarServico(pIdServico);
            BPOConsig.DML.Parametros _parametros = new TELVOVIO.BPOConsig.BLL.BoParametros().ConsultarParametros();
            string _nomeArquivoExtracao = new TELVOVIO.BPOBack.BLL.BoNaoPerturbe().ExtrairArquivoNaoPerturbe(_parametros.DiretorioBCP, _parametros.DiretorioArquivoNaoPerturbeExtracao
                , _servico.ChaveExterna, _servico.ChaveExterna2, _servico.ChaveExterna3);

            if (!string.IsNullOrWhiteSpace(_nomeArquivoExtracao))
            {
                _boServicos.IncluirServicoRetorno(_servico.IDServico, "ARQUIVO", _nomeArquivoExtracao);
            }
        }
        #endregion
    }
}
