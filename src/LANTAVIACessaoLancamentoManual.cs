/*
 * Launches a manual assignment (cessão) of loan instalments and then queues generation of its
 * file. The service record supplies the cessão code, employer, launch date and agreement.
 * Qualifying operations are queried for the current day, and each row is turned into an instalment
 * to be assigned. If at least one instalment exists, they are launched together and a
 * GerarArqCessao service is queued for the same cessão.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELVOVIO.Util;
using TELVOVIO.Dados;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.BLL;
using TELVOVIO.BPOConsig.DML;
namespace TELVOVIO.BPOServ
{
    class LANTAVIACessaoLancamentoManual : BPOServices
    {

        #region "Propriedades"

        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        #endregion

        #region "Métodos Principais"

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BoServicos boServico = new BoServicos();
            BoCessaoOperacao boCessaoOperacao = new BoCessaoOperacao();
            TELVOVIO.BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            string codigoCessao = servico.ChaveExterna;
            // ChaveExterna2, ChaveExterna3 and ChaveExterna4 carry the employer code, launch date
            // and agreement code as text. Text that cannot be converted throws before any query
            // runs.
            int codigoEmpregador = Convert.ToInt32(servico.ChaveExterna2);
            DateTime dataLancamento = Convert.ToDateTime(servico.ChaveExterna3);

            List<int> lsCodigoConvenio = new List<int>();
            int convenio = Convert.ToInt32(servico.ChaveExterna4);
            // A value of 0 or less leaves the agreement list empty, and the employer list below
            // works the same way.
            if (convenio > 0)
                lsCodigoConvenio.Add(convenio);

            // The time is stripped, and the same date serves both as the query's processing date
            // and as DataCessao on every instalment.
            DateTime dataProcessamento = DateTime.Now.Date;

            List<int> lsCodigoEmpregador = new List<int>();
            if (codigoEmpregador > 0)
                lsCodigoEmpregador.Add(codigoEmpregador);

            DataSet ds = boCessaoOperacao.ConsultarOperacoesLancamentoCessao(codigoCessao, dataProcessamento, lsCodigoEmpregador, lsCodigoConvenio, dataLancamento);

            TELVOVIO.BPOBack.DML.CessaoParcelas cParcelas = new TELVOVIO.BPOBack.DML.CessaoParcelas();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                cParcelas.Add(new TELVOVIO.BPOBack.DML.CessaoParcela()
                {
                    NumeroLinha = 0
                    ,
                    NumeroCessao = codigoCessao
                    ,
                    NumeroContrato = Convert.ToString(row["OPNROPER"])
                    ,
                    NumeroParcela = Convert.ToInt32(row["PANRPARC"])
                    ,
                    ValorCedido = Convert.ToDouble(row["VALOR_CESSAO"])
                    ,
                    DataCessao = dataProcessamento
                });
            }

            // When no rows come back, the run fails here, so nothing is launched and no file
            // service is queued.
            if (cParcelas.Count == 0)
                throw new Exception("Não há parcelas para processamento!");
            else
                boCessaoOperacao.LancarCessao(0, codigoCessao, cParcelas);

            // The file service is queued only after LancarCessao returns without throwing, and the
            // cessão code travels in the external key position.
            boServico.IncluirServico(TipoServico.GerarArqCessao, 0, DateTime.Now, codigoCessao, string.Empty, string.Empty, string.Empty, servico.CodigoBackOffice, servico.LoginUsuario);


        }

        #endregion
    }
}
