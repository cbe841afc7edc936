/*
 * Polls an external card-bank API for proposals waiting in a configured pipeline activity, and
 * queues follow-up pipeline services from each answer. AgendarServico keeps the polling going by
 * scheduling the next run one minute later. ProcessarServico reads the service record and finds
 * the activity code in the "ESTEIRA_PROPOSTA" routine parameters. It then lists the proposals in
 * that activity and queries the API once per proposal by its external ID. A released answer queues
 * an automatic pipeline action, while a refused one queues a rejection, sometimes with an
 * observation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVOVIO.Dados;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.BLL;

namespace TELVOVIO.BPOServ
{
    class ICSKDBRetornoConsultaAuxilioBrasil : BPOServices
    {
        #region "Propriedades"

        /// <summary>
        /// Fixed at true: this service declares that it allows reprocessing.
        /// </summary>
        public bool PermiteReprocessamento
        {
            get { return true; }
        }

        #endregion

        #region "Métodos Principais"


        /// <summary>
        /// Schedules the next run one minute ahead, but only when the "Produto" setting is "1" and
        /// the client is TalreNo; otherwise nothing is scheduled and the chain of runs stops.
        /// </summary>
        public void AgendarServico(int pIdServico)
        {
            string strProduto = System.Configuration.ConfigurationManager.AppSettings["Produto"];
       

            if (!string.IsNullOrWhiteSpace(strProduto))
                if (strProduto == "1" && SiglaCliente.Sigla == SiglaCliente.TipoCliente.TalreNo)
                {
                    DateTime dataAgendamento = DateTime.Now.AddMinutes(1);
                    BoServicos boServico = new BoServicos();
                    boServico.AgendarServico(TELVOVIO.BPOBack.DML.TiposBack.TipoServico.ConsultaAutorizacaoAuxilioBrasil, 0, string.Empty, string.Empty, string.Empty, string.Empty, Convert.ToInt32(strProduto), dataAgendamento, "KDBSISTEMA");
                }
            
        }

        /// <summary>
        /// Acts only for back office 1; services with any other code finish without doing anything.
        /// </summary>
        public void ProcessarServico(int pIdServico)
        {
            BoServicos boServico = new BoServicos();
            TELVOVIO.BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            if (servico.CodigoBackOffice == 1)
            {
                // Keeps only the routine parameter whose name is "NRATIV_AUTAUXBR"; its content is
                // the pipeline activity to scan.
                IEnumerable<TELVOVIO.BPOConsig.DML.ParametroRotina> enParam = new BoParametrosRotina().ConsultarParametrosRotina("ESTEIRA_PROPOSTA").Where(a => a.NomeParametro == "NRATIV_AUTAUXBR");

                int codAtividadeEsteira = 0;

                // Every match overwrites the code, so with duplicates the last one wins. Without a
                // match the code stays 0 and the run does nothing, and content that is not numeric
                // makes Convert.ToInt32 throw.
                if (enParam != null)
                    if (enParam.Count() > 0)
                        foreach (var objParam in enParam)
                            codAtividadeEsteira = Convert.ToInt32(objParam.Conteudo);

                if (codAtividadeEsteira > 0)
                {                     

                    BoProposta boProposta = new BoProposta();
                    BoCliente boCliente = new BoCliente();
                    BPOAcesso.BLL.BoUsuario boUsuario = new BPOAcesso.BLL.BoUsuario(BPOAcesso.DML.TiposAcesso.TipoProduto.BackOffice);

                    TELVOVIO.BPOConsig.DML.Propostas propEsteira = boProposta.ConsultarPropostasNaAtividade(codAtividadeEsteira);

                    if (propEsteira != null)
                    {
                        API.APIKardBank api = new API.APIKardBank();

                        // The user is looked up once by the service's login and is used only as
                        // the author of rejection observations.
                        BPOAcesso.DML.Usuario user = boUsuario.ConsultarUsuario_Login(servico.LoginUsuario);

                        foreach (TELVOVIO.BPOConsig.DML.Proposta prop in propEsteira)
                        {
                            TELVOVIO.BPOConsig.DML.KardBankResponseConsultaAutorizacaoAuxilioBrasil retorno = api.ConsultarAutorizacaoAuxilioBrasil(prop.IDExterno);

                            // A null response, or one without Retorno, skips the proposal with no
                            // action, so it stays in the activity.
                            if(retorno != null)
                                if (retorno.Retorno != null)
                                {                                    
                                    // "LIB" queues an automatic pipeline action. "PRC" and "AUT"
                                    // fall through with nothing done, leaving the proposal to be
                                    // queried again on a later run. Any other value is treated as
                                    // a refusal.
                                    if (retorno.Retorno.Liberado == "LIB") 
                                        boServico.IncluirServico(TELVOVIO.BPOBack.DML.TiposBack.TipoServico.Esteira
                                                              , prop.NumeroProposta
                                                              , DateTime.Now
                                                              , TELVOVIO.BPOConsig.DML.TiposConsig.ConverterTipoAcaoEsteira(TELVOVIO.BPOConsig.DML.TiposConsig.TipoAcaoEsteira.AcaoAutomatica)
                                                              , string.Empty, string.Empty, string.Empty, servico.CodigoBackOffice, servico.LoginUsuario);
                                    else if (retorno.Retorno.Liberado != "PRC" && retorno.Retorno.Liberado != "AUT")
                                    {                                        
                                        // A blank error description adds no observation, but the
                                        // rejection below is queued either way.
                                        if (!string.IsNullOrWhiteSpace(retorno.Retorno.ErroDescricao))
                                           boProposta.IncluirObservacaoProposta(prop.NumeroProposta, retorno.Retorno.ErroDescricao, user.CodigoUsuario, false);

                                        boServico.IncluirServico(TELVOVIO.BPOBack.DML.TiposBack.TipoServico.Esteira
                                                              , prop.NumeroProposta
                                                              , DateTime.Now
                                                              , TELVOVIO.BPOConsig.DML.TiposConsig.ConverterTipoAcaoEsteira(TELVOVIO.BPOConsig.DML.TiposConsig.TipoAcaoEsteira.Reprovar)
                                                              , string.Empty, string.Empty, string.Empty, servico.CodigoBackOffice, servico.LoginUsuario);
                                    }
                                }
                        }



                    }
                }
            }
        }

        #endregion

        #region "Métodos Gerais"

        /// <summary>
        /// Derives a first due date from the employer's cut-off day, grace months and due day,
        /// counted from pDataBase.
        /// </summary>
        private DateTime RetornaData1Vcto(int pCodigoEmpregador, DateTime pDataBase)
        {

            TELVOVIO.BPOConsig.DML.Empregador emp = new TELVOVIO.BPOConsig.BLL.BoEmpregador().ConsultarEmpregador(pCodigoEmpregador);

            int diaCorte = emp.DiaCorte;
            int faixaCarencia = emp.FaixaDeCarencia;

            int diaVecto = emp.DiaVencimento;

            DateTime dtPropostaAux = pDataBase;


            // Example: cut-off day 20, due day 10, grace 0, base on day 15 of month 3. 20 <= 15 is
            // false but 10 < 15 is true, so the date moves to month 4.
            if (diaCorte <= dtPropostaAux.Day || diaVecto < dtPropostaAux.Day)
                dtPropostaAux = dtPropostaAux.AddMonths(1);

            // Grace months are added after the cut-off shift, so with grace 2 the example above
            // would land in month 6.
            dtPropostaAux = dtPropostaAux.AddMonths(faixaCarencia);

            DateTime dataAux = dtPropostaAux.AddMonths(1);

            // Builds the first day of the following month as a day/month/year string. The step
            // below then steps back one day to the last day of the target month, which is day 30
            // of month 4 in the example.
            dtPropostaAux = Util.Converter.StringToDatetimeISO("01/" + dataAux.Month.ToString().PadLeft(2, '0') + "/" + dataAux.Year);

            dtPropostaAux = dtPropostaAux.AddDays(-1);

            // Moves to the due day when it is earlier than month-end, giving day 10 of month 4 in
            // the example. A due day past month-end, such as 31 in a 30-day month, keeps the last
            // day.
            if (diaVecto < dtPropostaAux.Day)
                dtPropostaAux = Util.Converter.StringToDatetimeISO(
                    Convert.ToString(diaVecto).PadLeft(2, '0') + "/" + dtPropostaAux.Month.ToString().PadLeft(2, '0') + "/" + dtPropostaAux.Year);


            return dtPropostaAux;

            
        }

        #endregion
    }
}
