// Starts the replacement ID manager service: at the port and name of the shipped
// MMC.IDManager.dll.config, or at those given as arguments, until the process is ended.
using System;
using System.Threading;
using Common;

namespace IDManagerService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string port = args.Length > 0 ? args[0] : Util.GetConfigSetting("ServiceEndpointPort", folder, "MMC.IDManager.dll");
            string name = args.Length > 1 ? args[1] : Util.GetConfigSetting("AdministeredService", folder, "MMC.IDManager.dll");
            IDAdministrationService.Open(port, name);
            Console.WriteLine("ID manager service replacement at http://localhost:" + port + "/" + name);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
