// Stands in for the maker's update service, which can't be had. It answers the program's update
// checks from a folder of update packages on this machine.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace UpdateServer
{
    /// <summary>
    /// Runs the update service stand-in until Ctrl+C is pressed or the process is ended.
    /// Usage: mono UpdateServer.exe [port] [packages folder]. Without arguments the port and the
    /// folder come from the Port and Packages settings in UpdateServer.exe.config; a relative Packages
    /// setting is taken from the folder of UpdateServer.exe.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] astrArgs)
        {
            int nPort = int.Parse(astrArgs.Length > 0 ? astrArgs[0] : ConfigurationManager.AppSettings["Port"]);
            string strFolder = astrArgs.Length > 1
                ? Path.GetFullPath(astrArgs[1])
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Packages"]);

            using (ManualResetEvent Stop = new ManualResetEvent(false))
            using (UpdateService Service = new UpdateService(nPort, strFolder))
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; Stop.Set(); };
                Service.Start();
                Console.WriteLine($"Update service on {Service.BaseAddress}, packages in {strFolder}. Press Ctrl+C to stop.");
                Stop.WaitOne();
            }

            return 0;
        }
    }
}
