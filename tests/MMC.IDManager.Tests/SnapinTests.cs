/*
 * Drives the IDManager snap-in through the console fixture passed to the constructor. It checks
 * the root title, which includes the fixture's port, the node menus, images and about data, and
 * which console verbs and status text follow a scope or row selection.
 */
using System.Linq;
using DALTELIX.IDManager;
using Ironring.Management.MMC;
using Xunit;

namespace MMC.IDManager.Tests
{
    public class SnapinTests : ConsoleTest
    {
        public SnapinTests(ConsoleFixture console) : base(console)
        {
        }

        [Fact]
        public void LoadsRootWithConfiguredServerTaskAndCounterNode()
        {
            // The expected title ends with a space after the closing parenthesis, and the exact
            // match depends on that space.
            Assert.Equal("HM3 IDManager Service Management (localhost:" + ConsoleFixture.Port + ") ", snapin.RootNode.DisplayName);
            Assert.Equal(new[] { "Connection Configuration" }, MenuTexts(snapin.RootNode));
            Assert.Equal("CounterInfo Node", Counters.DisplayName);
            Assert.Equal(new[] { "New...", "Modify..." }, MenuTexts(Counters));
            Assert.Equal(4, snapin.ScopeTree.ImageList.Images.Count);

            TestAbout about = new TestAbout();
            Assert.Equal("HM3 IDManager Service Management", about.Description);
            Assert.Equal(4, about.LoadIcons().Length);
        }

        [Fact]
        public void SelectingRootEnablesItsVerbsAndStatus()
        {
            snapin.SelectScopeNode(snapin.RootNode);

            Assert.True(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_REFRESH));
            Assert.True(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_PROPERTIES));
            Assert.True(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_DELETE));
            Assert.Equal("The windows service to host remoting objects based on their configuration in the config file.", snapin.StatusText);
        }

        [Fact]
        public void DeleteKeyRemovesRootButNotCounterNode()
        {
            // Deleting with the counter node selected still leaves the root one child. Deleting
            // from the root then empties the whole scope tree.
            snapin.SelectScopeNode(Counters);
            snapin.DeleteScopeNode();
            Assert.Single(snapin.RootNode.Children);

            snapin.SelectScopeNode(snapin.RootNode);
            snapin.DeleteScopeNode();
            Assert.Null(snapin.RootNode);
            Assert.Empty(snapin.ScopeTree.Nodes);
        }

        [Fact]
        public void SelectingRowEnablesDeleteAndProperties()
        {
            // The counter is added before Counters is selected, so the result pane has a row at
            // index 0.
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);

            snapin.SelectResultRows(0);

            Assert.True(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_DELETE));
            Assert.True(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_PROPERTIES));
            // With a row selected, refresh turns off while delete and properties stay on.
            Assert.False(snapin.IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_REFRESH));
            Assert.Equal("To delete multiple items selected them and press del", snapin.StatusText);
        }
    }
}
