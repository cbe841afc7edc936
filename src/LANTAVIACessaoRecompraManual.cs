/*
 * Books the manual buyback of ceded installments for one assignment. The service keys carry the
 * assignment code, an optional bordereau number, a base date and an agreement code, all parsed
 * from text. The ceded installments found for them become CessaoParcela entries dated today and
 * are passed to LancarRecompra in one call. An empty result raises an exception instead of booking
 * anything.
 */
using System;
using System.Collections.Generic;

namespace TELVOVIO.BPOServ
{
    class LANTAVIACessaoRecompraManual : BPOServices
    {
        #region BPOServices Members

        /// <summary>
        /// Returns false, so a service of this kind is declared as not reprocessable.
        /// </summary>
        public bool PermiteReprocessamento
        {
            get { return false; }
        }

        /// <summary>
        /// Has an empty body, so scheduling this service does no work here.
        /// </summary>
        public void AgendarServico(int pIdServico)
        {
        }

        public void ProcessarServico(int pIdServico)
        {
            BPOBack.BLL.BoServicos boServico = new BPOBack.BLL.BoServicos();
            BPOBack.BLL.BoCessaoOperacao boCessaoOperacao = new BPOBack.BLL.BoCessaoOperacao();
            BPOBack.DML.Servico servico = boServico.ConsultarServico(pIdServico);

            string codigoCessao = servico.ChaveExterna;
            // Convert.ToInt32 and Convert.ToDateTime parse the keys with the current culture and
            // throw on text they cannot read.
            int numeroBordero = Convert.ToInt32(servico.ChaveExterna2);
            DateTime dataBase = Convert.ToDateTime(servico.ChaveExterna3);
            int codigoConvenio = Convert.ToInt32(servico.ChaveExterna4);
            // The buyback date is today's date without time, used on every installment and on the
            // booking.
            DateTime dataRecompra = DateTime.Now.Date;

            List<int> borderos = new List<int>();
            // A bordereau number of 0 or below leaves the list empty, so no bordereau number is
            // passed to the query.
            if (numeroBordero > 0)
            {
                borderos.Add(numeroBordero);
            }

            System.Data.DataSet parcelas = boCessaoOperacao.ConsultarParcelasCedidas(codigoCessao, borderos, codigoConvenio, dataBase);
            BPOBack.DML.CessaoParcelas parcelasCessao = new BPOBack.DML.CessaoParcelas();
            // Only the first table of the result is read; each row supplies the contract number,
            // installment number and ceded value.
            foreach (System.Data.DataRow row in parcelas.Tables[0].Rows)
            {
                parcelasCessao.Add(new BPOBack.DML.CessaoParcela
                {
                    NumeroLinha = 0,
                    NumeroCessao = codigoCessao,
                    NumeroContrato = Convert.ToString(row["OPNROPER"]),
                    NumeroParcela = Convert.ToInt32(row["CPNRPARC"]),
                    ValorCedido = Convert.ToDouble(row["CPVLRCED"]),
                    DataRecompra = dataRecompra
                });
            }
            // With no installments found, the exception stops the service before any buyback is
            // booked.
            if (parcelasCessao.Count == 0)
            {
                throw new Exception("Não há parcelas para processamento!");
            }


            boCessaoOperacao.LancarRecompra(0, codigoCessao, dataRecompra, parcelasCessao);
        }

        #endregion
    }
}
