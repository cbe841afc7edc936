/*
 * Triggers the proposal pipeline web service for one proposal. It reads the URL, user and password
 * from the "ESTEIRA_PROPOSTA" routine parameters of the consignado or card back office, chosen by
 * the service's CodigoBackOffice. The action is converted from the text in ChaveExterna, and the
 * service is called with the proposal number. Back office 2 also passes an extra flag from
 * ChaveExterna2, and any other back-office code does nothing.
 */
using System;
using TELVOVIO.Dados;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.BPOConsig.BLL;





namespace TELVOVIO.BPOServ
{
    class LANTAVIAEsteiraProposta : BPOServices
    {
        #region "Propriedades"

        public bool PermiteReprocessamento
        {
            get { return true; }
        }

        #endregion

        #region "Variáveis Privadas"

        private string _nomeArquivo = string.Empty;

        #endregion

        #region "Métodos Principais"

        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BoServicos boServico = new BoServicos();
            TELVOVIO.BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            if (servico.CodigoBackOffice == 1)
            {
                BoParametrosRotina boParam = new BoParametrosRotina();

                ParametrosRotina paramRotina = boParam.ConsultarParametrosRotina("ESTEIRA_PROPOSTA");

                // A null or empty parameter set throws, so a run without configuration fails
                // instead of calling an empty URL.
                if (paramRotina == null || paramRotina.Count == 0)
                    throw new Exception("Parâmetros da Esteira não localizado! Favor cadastrar os parâmetros e tentar novamente!");

                string urlAutomatico = string.Empty;
                string userAutomatico = string.Empty;
                string passAutomatico = string.Empty;


                // Names other than the three connection keys are ignored, a later duplicate
                // overwrites an earlier one, and a missing key stays as an empty string.
                foreach (ParametroRotina paramObj in paramRotina)
                {
                    if (paramObj.NomeParametro == "URL_WSESTEIRA") urlAutomatico = paramObj.Conteudo;
                    else if (paramObj.NomeParametro == "USER_WSESTEIRA") userAutomatico = paramObj.Conteudo;
                    else if (paramObj.NomeParametro == "PASS_WSESTEIRA") passAutomatico = paramObj.Conteudo;
                }


                // ChaveExterna holds the action as text, and it is converted to the consignado
                // action type before the call.
                TiposConsig.TipoAcaoEsteira tipoEsteira = TiposConsig.ConverterTipoAcaoEsteira(servico.ChaveExterna);
             

                EsteiraEmprestimo.AcionarEsteiraEmprestimo(urlAutomatico, userAutomatico, passAutomatico,
                                                                servico .NumeroProposta, 
                                                                string.Empty, tipoEsteira);
            }
            else if (servico.CodigoBackOffice == 2)
            {
                TELVOVIO.BPOCartao.BLL.BoParametrosRotina boParam = new TELVOVIO.BPOCartao.BLL.BoParametrosRotina();

                TELVOVIO.BPOCartao.DML.ParametrosRotina paramRotina = boParam.ConsultarParametrosRotina("ESTEIRA_PROPOSTA");

                // Same validation and parameter lookup as back office 1, but read through the
                // card-side classes.
                if (paramRotina == null || paramRotina.Count == 0)
                    throw new Exception("Parâmetros da Esteira não localizado! Favor cadastrar os parâmetros e tentar novamente!");

                string urlAutomatico = string.Empty;
                string userAutomatico = string.Empty;
                string passAutomatico = string.Empty;

                foreach (TELVOVIO.BPOCartao.DML.ParametroRotina paramObj in paramRotina)
                {
                    if (paramObj.NomeParametro == "URL_WSESTEIRA") urlAutomatico = paramObj.Conteudo;
                    else if (paramObj.NomeParametro == "USER_WSESTEIRA") userAutomatico = paramObj.Conteudo;
                    else if (paramObj.NomeParametro == "PASS_WSESTEIRA") passAutomatico = paramObj.Conteudo;
                }

                // The card branch converts the action with the card enum, not the consignado one.
                TELVOVIO.BPOCartao.DML.TiposCartao.TipoAcaoEsteira tipoEsteira = TELVOVIO.BPOCartao.DML.TiposCartao.ConverterTipoAcaoEsteira(servico.ChaveExterna);
                // Only an exact "F" in ChaveExterna2 sets the flag; any other value, including
                // null, leaves it false.
                bool boolAprovacaoEsteiraFalso = servico.ChaveExterna2 == "F";

                EsteiraCartao.AcionarEsteiraCartao(urlAutomatico, userAutomatico, passAutomatico,
                                                                servico.NumeroProposta,
                                                                string.Empty, tipoEsteira, boolAprovacaoEsteiraFalso);

            }
        }

        #endregion


    }
}
