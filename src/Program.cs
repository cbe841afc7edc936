/*
 * Sets the pt-BR culture, then runs the scheduler's pending-service pass again and again, waiting
 * IntervaloSegundos between passes, until Ctrl+C raises the stop event; a pass already running
 * always finishes first.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Início do serviço: cultura pt-BR e passagens do agendador a cada IntervaloSegundos até
    /// ser interrompido (Ctrl+C).
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // With pt-BR, Converter.StringToDouble and DoubleToString read and write "1.234,56";
            // the defaults cover threads created later, and the current thread is set directly
            // because it already exists.
            CultureInfo objCultura = new CultureInfo("pt-BR");
            CultureInfo.DefaultThreadCurrentCulture = objCultura;
            CultureInfo.DefaultThreadCurrentUICulture = objCultura;
            Thread.CurrentThread.CurrentCulture = objCultura;
            Thread.CurrentThread.CurrentUICulture = objCultura;

            // An absent key converts to 0, so each wait returns at once.
            int intIntervalo = Convert.ToInt32(ConfigurationManager.AppSettings["IntervaloSegundos"]);
            ManualResetEvent objParar = new ManualResetEvent(false);
            // Cancel keeps the process alive so the loop can end on its own.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; objParar.Set(); };

            AgendadorServicos objAgendador = new AgendadorServicos();

            Console.WriteLine("BPOServ iniciado.");
            // One pass runs before the first wait; WaitOne returns true only once stop is
            // signalled.
            do
            {
                objAgendador.ExecutarServicosPendentes();
            }
            while (!objParar.WaitOne(TimeSpan.FromSeconds(intIntervalo)));
            Console.WriteLine("BPOServ encerrado.");
        }
    }
}
