namespace TELVOVIO.Modulos.DML
{
    /// <summary>
    /// Tipo de cálculo do IOC.
    /// </summary>
    public enum TipoIOC
    {
        Simples
    }
}
