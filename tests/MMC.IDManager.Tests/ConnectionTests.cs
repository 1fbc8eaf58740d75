/*
 * Checks that the root node's Connection Configuration dialog repoints the snap-in. The test
 * starts a second replacement service that holds one counter and enters that service's port
 * through the dialog. It then expects the config file, the root node's display name and the
 * counter list to follow the new service.
 */
using System.Windows.Forms;
using Common;
using IDManager.DataContracts;
using Xunit;

namespace MMC.IDManager.Tests
{
    public class ConnectionTests : ConsoleTest
    {
        private const string SecondPort = "18741";

        public ConnectionTests(ConsoleFixture console) : base(console)
        {
        }

        /// <summary>
        /// Drives the dialog through WhileModal. The server box must still read localhost, as
        /// ConsoleFixture wrote it, before the port and the STS server are typed and OK is pressed.
        /// </summary>
        private void Configure(string port)
        {
            WhileModal(() => ChooseMenuItem(snapin.RootNode, "Connection Configuration"), dialog =>
            {
                Assert.Equal("localhost", Find<TextBox>(dialog, "textServer").Text);
                Find<TextBox>(dialog, "textPort").Text = port;
                Find<TextBox>(dialog, "textStsServer").Text = "sts.local";
                Find<Button>(dialog, "buttonOK").PerformClick();
            });
        }

        [Fact]
        public void ConfigurationSwitchesToAnotherService()
        {
            using (ReplacementService second = new ReplacementService(SecondPort))
            {
                // The OTHER counter exists only on the second service, so seeing it in the list
                // proves the snap-in reads from the new port.
                second.Client.AddCounter(NewCounter("OTHER", "ACME"));
                try
                {
                    Configure(SecondPort);

                    Assert.Equal(SecondPort, Util.GetConfigSetting("ServiceEndpointPort", ConsoleFixture.Folder, ConsoleFixture.DllFile));
                    Assert.Equal("sts.local", Util.GetConfigSetting("STSServer", ConsoleFixture.Folder, ConsoleFixture.DllFile));
                    Assert.Equal("HM3 IDManager Service Management (localhost:" + SecondPort + ") ", snapin.RootNode.DisplayName);
                    snapin.SelectScopeNode(Counters);
                    Assert.Equal(new[] { "OTHER" }, ResultColumn(1));
                }
                finally
                {
                    // Restores the fixture's port even when an assertion fails, because
                    // ConsoleFixture writes the port to the shared config only once, when it is
                    // created.
                    Configure(ConsoleFixture.Port);
                }
            }
        }
    }
}
