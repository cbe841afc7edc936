namespace TELVOVIO.Calc
{
    /// <summary>
    /// Parâmetros que dizem como o cálculo da operação é executado.
    /// </summary>
    public class FormaDaExecucaoDoCalculo
    {
        #region Propriedades

        public string OrdemClc { get; set; }

        public ClPrincipal TpClcOpCz { get; set; }

        public ClVlrMeta TpMeta { get; set; }

        public ClPrincParc PrincParc { get; set; }

        public ClParcela TpClcParc { get; set; }

        public ClTaxa TpClcTaxa { get; set; }

        public ClTpValor TpVlrPr { get; set; }

        public ClBaseClcJr BaseClcJr { get; set; }

        #endregion
    }
}
