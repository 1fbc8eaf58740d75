namespace Common
{
    /// <summary>
    /// The connection settings that the connection configuration dialog edits.
    /// </summary>
    public class BO
    {
        public BO(string server, string port, string stsServer, string stsPort)
        {
            Server = server;
            Port = port;
            StsServer = stsServer;
            StsPort = stsPort;
        }

        public string Server { get; set; }
        public string Port { get; set; }
        public string StsServer { get; set; }
        public string StsPort { get; set; }

        /// <summary>Whether the console is to close after the settings are saved.</summary>
        public bool Restart { get; set; }
    }
}
