using System;
using System.Data;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.Dados;

namespace TELVOVIO.BPOConsig.BLL
{
    /// <summary>
    /// Propostas do back office de empréstimo.
    /// </summary>
    public class BoProposta
    {
        #region Metodos

        /// <summary>Propostas de empréstimo que estão na atividade da esteira (número e id externo).</summary>
        public Propostas ConsultarPropostasNaAtividade(int pCodigoAtividade)
        {
            DataSet dsPropostas = AcessoDados.ConsultarDataSet(
                "SELECT PRNRPROP, PRIDEXT FROM PROPOSTA WHERE PRCODBKO = 1 AND PRCODATIV = @p0 ORDER BY PRNRPROP", pCodigoAtividade);

            Propostas objPropostas = new Propostas();
            foreach (DataRow drProposta in dsPropostas.Tables[0].Rows)
            {
                Proposta objProposta = new Proposta();
                objProposta.NumeroProposta = Convert.ToInt32(drProposta["PRNRPROP"]);
                objProposta.IDExterno = Convert.ToString(drProposta["PRIDEXT"]);
                objPropostas.Add(objProposta);
            }
            return objPropostas;
        }

        /// <summary>Grava uma observação na proposta, com o indicador de alerta que o chamador passa.</summary>
        public void IncluirObservacaoProposta(int pNumeroProposta, string pObservacao, int pCodigoUsuario, bool pIndicador)
        {
            AcessoDados.ExecutarComando(
                "INSERT INTO PROPOSTA_OBSERVACAO (PRNRPROP, POTEXTO, POCODUSU, POALERTA, PODTINC) VALUES (@p0, @p1, @p2, @p3, @p4)",
                pNumeroProposta, pObservacao, pCodigoUsuario, pIndicador ? 1 : 0, DateTime.Now);
        }

        #endregion
    }
}
