using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace MinoTia.DllConfig
{
    /// <summary>
    /// While it lives, the process reads its configuration (ConfigurationManager, and so WCF's
    /// client section) from the given file; Dispose brings the previous file back. A snap-in has
    /// no .config of its own in the console, which reads the host's.
    /// </summary>
    public class DllConfig : IDisposable
    {
        private readonly string previousFile;

        public DllConfig(string path, string configFile)
        {
            previousFile = Switch(Path.Combine(path, configFile));
        }

        public void Dispose()
        {
            Switch(previousFile);
        }

        /// <summary>
        /// Points the domain's setup at the file and drops the configuration already read, so the
        /// next read loads the file. Returns the file it read before.
        /// </summary>
        private static string Switch(string file)
        {
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain)
                .GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(AppDomain.CurrentDomain, null);
            string previous = setup.ConfigurationFile;
            setup.ConfigurationFile = file;

            object configSystem = typeof(ConfigurationManager)
                .GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            configSystem.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(configSystem, null);
            return previous;
        }
    }
}
