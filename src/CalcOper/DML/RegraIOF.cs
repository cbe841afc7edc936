using TELVOVIO.Modulos.DML;

namespace TELVOVIO.CalcOper.DML
{
    /// <summary>
    /// Regra de IOF/IOC da tabela.
    /// </summary>
    public class RegraIOF
    {
        #region Propriedades

        public IOC IocRegra { get; set; }

        public TipoIOC Tipo { get; set; }

        #endregion
    }
}
