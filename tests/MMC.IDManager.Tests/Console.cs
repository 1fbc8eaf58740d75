/*
 * Test harness for the snap-in. ReplacementService runs IDManagerService.exe under mono on a local
 * port and opens a WCF client to it. ConsoleFixture is created once for the Console collection: it
 * writes that server and port into the snap-in's config, starts the service, and its Reset empties
 * the service before each test. ConsoleTest shows a fresh TestSnapin in a form for each test and
 * adds helpers for result rows, menus and dialog controls. WhileModal scripts the modal dialogs
 * that the code under test opens on the test thread. Parallel runs are disabled, since all tests
 * share one service process and one config file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Common;
using DALTELIX.IDManager;
using IDManager.DataContracts;
using IDManager.Proxy;
using Ironring.Management.MMC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MMC.IDManager.Tests
{
    /// <summary>
    /// The replacement service in its own process, as the start runs it, and a client of it.
    /// </summary>
    public class ReplacementService : IDisposable
    {
        private readonly string port;
        private Process process;

        public ReplacementService(string port)
        {
            this.port = port;
            Start();
        }

        public IIDAdministration Client { get; private set; }

        public bool Running
        {
            // HasExited turns true after Stop, or when the service ends by itself. Reset uses this
            // to restart a service that a test stopped.
            get { return !process.HasExited; }
        }

        public void Start()
        {
            // The service takes its port and the administered service name as arguments. It runs
            // from the test folder, where the snap-in's DLL and config lie.
            ProcessStartInfo start = new ProcessStartInfo("mono", "IDManagerService.exe " + port + " " + ConsoleFixture.Name);
            start.WorkingDirectory = ConsoleFixture.Folder;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // The service prints its address once it listens.
            if (process.StandardOutput.ReadLine() == null) throw new InvalidOperationException("The replacement service did not start on port " + port);
            // The client address joins the same port and name that were passed to the process,
            // over a plain BasicHttpBinding.
            Client = new ChannelFactory<IIDAdministration>(new BasicHttpBinding(), "http://localhost:" + port + "/" + ConsoleFixture.Name).CreateChannel();
        }

        public void Stop()
        {
            // WaitForExit follows Kill so that Running already reads false when Stop returns.
            process.Kill();
            process.WaitForExit();
        }

        public void Dispose()
        {
            // Kills only a process that is still running, so a service a test already stopped is
            // left as it is.
            if (Running) Stop();
        }
    }

    /// <summary>
    /// The snap-in's config beside the test assembly points at a replacement service on a local
    /// port; each test starts with that service empty.
    /// </summary>
    public class ConsoleFixture : IDisposable
    {
        public const string DllFile = "MMC.IDManager.dll";
        public const string Port = "18731";
        /// <summary>
        /// Directory of the test assembly. The snap-in's DLL and its config are read and written
        /// there.
        /// </summary>
        public static readonly string Folder = Path.GetDirectoryName(typeof(TestSnapin).Assembly.Location);
        /// <summary>
        /// Read by the static initializer, so it comes from the AdministeredService setting before
        /// the constructor rewrites any endpoint setting.
        /// </summary>
        public static readonly string Name = Util.GetConfigSetting("AdministeredService", Folder, DllFile);
        public readonly ReplacementService Server;

        public ConsoleFixture()
        {
            // Written before the service starts, so every TestSnapin created afterwards connects
            // to localhost on Port.
            Util.SetConfigSetting("ServiceEndpointServer", "localhost", Folder, DllFile);
            Util.SetConfigSetting("ServiceEndpointPort", Port, Folder, DllFile);
            Server = new ReplacementService(Port);
        }

        public IIDAdministration Service
        {
            get { return Server.Client; }
        }

        public void Reset()
        {
            if (!Server.Running) Server.Start();
            // Restarts the service first if a test stopped it, then nullifies each counter it
            // lists. Each test therefore begins with no counters. The two nulls are the arguments
            // all these tests use to fetch the whole list.
            foreach (CounterInfo counter in Service.GetCounters(null, null)) Service.NullifyCounter(counter.Name, counter.Context);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// Through ICollectionFixture, xUnit gives every class marked [Collection("Console")] the same
    /// ConsoleFixture. The fixture is created before the first of those tests and disposed after
    /// the last.
    /// </summary>
    [CollectionDefinition("Console")]
    public class ConsoleCollection : ICollectionFixture<ConsoleFixture>
    {
    }

    [Collection("Console")]
    public abstract class ConsoleTest : IDisposable
    {
        protected readonly ConsoleFixture console;
        protected readonly TestSnapin snapin;
        private readonly Form window;

        /// <summary>The snap-in shown in a window, as the console's start shows it.</summary>
        protected ConsoleTest(ConsoleFixture console)
        {
            // As the console's start does: Mono's WCF client would post the end of each call to
            // the window's synchronization context, which the waiting thread never runs.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            this.console = console;
            // Reset runs before the snap-in is created, so the snap-in starts against a running,
            // empty service.
            console.Reset();
            snapin = new TestSnapin();
            window = new Form();
            snapin.Dock = DockStyle.Fill;
            window.Controls.Add(snapin);
            // Show returns at once, so tests drive the snap-in by direct calls. Messages,
            // including WhileModal's timer ticks, are pumped only while a modal dialog runs its
            // own loop.
            window.Show();
        }

        public void Dispose()
        {
            // Disposing the form also disposes the snap-in it contains, so each test gets a new
            // one.
            window.Dispose();
        }

        protected CounterNode Counters
        {
            // Assumes the counters node is the root's first child; the cast throws otherwise.
            get { return (CounterNode)snapin.RootNode.Children[0]; }
        }

        /// <summary>
        /// One fixed part INV- at position 0 and one sequence from 1 to 999, currently 1.
        /// CurrentValue INV-001 is the prefix followed by 1 padded to the three digits of 999, the
        /// form the snap-in computes in CounterTests.
        /// </summary>
        protected static CounterInfo NewCounter(string name, string company)
        {
            return new CounterInfo
            {
                Name = name,
                ValabilityStart = new DateTime(2026, 1, 1),
                ValabilityEnd = new DateTime(2026, 12, 31),
                Context = new[] { new NameValuePair { Name = "company", Value = company } },
                FixedComponents = new[] { new FixedComponent { Name = "prefix", Value = "INV-", Position = 0 } },
                IncrementalComponents = new[] { new IncrementalComponent { Name = "seq", Step = 1, StartValue = 1, EndValue = 999, CurrentValue = 1, Position = 1 } },
                CurrentValue = "INV-001"
            };
        }

        protected string[] MenuTexts(BaseNode node)
        {
            // OfType skips the separator that ContextMenuFor puts between the top and task items.
            return snapin.ContextMenuFor(node).Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
        }

        protected void ChooseMenuItem(BaseNode node, string text)
        {
            // Builds the menu afresh, as a right-click does, and clicks the one entry with that
            // text. Single throws if no entry or several match. The click runs the handler
            // synchronously, so any dialog it opens blocks here.
            snapin.ContextMenuFor(node).Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text).PerformClick();
        }

        protected List<string> ResultColumn(int column)
        {
            // Column 0 is the hidden reference column, so Name is column 1 and Current Value is
            // column 5.
            return snapin.ResultList.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToList();
        }

        protected static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too, and requires exactly one control with that name.
            return (T)form.Controls.Find(name, true).Single();
        }

        protected static string MessageText(Form messageBox)
        {
            // Reads the private msgbox_text field of the message box form by reflection, so it
            // works only where that form has that field.
            return (string)messageBox.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(messageBox);
        }

        /// <summary>
        /// Runs trigger, which shows modal dialogs, while a timer hands each newly shown dialog to
        /// the next step. A dialog that no step awaits, or whose step fails, is cancelled, and the
        /// test fails.
        /// </summary>
        protected static void WhileModal(Action trigger, params Action<Form>[] steps)
        {
            int next = 0;
            List<string> unexpected = new List<string>();
            Exception failure = null;
            Form handled = null;
            // A WinForms timer ticks on this thread, inside the message loop of whichever modal
            // dialog is open.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The last visible modal form among the open forms is taken as the newest dialog.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                // handled stops a dialog that is still open from being given to a second step on a
                // later tick.
                if (top == null || top == handled) return;
                handled = top;
                // After a failure, every further dialog is cancelled without being recorded, so
                // only the failure is reported. When no step is left, the dialog is listed as
                // unexpected: two steps and three dialogs leave the third listed, and Assert.Empty
                // fails.
                if (failure != null || next >= steps.Length)
                {
                    if (failure == null) unexpected.Add(top.Text + ": " + (top.GetType().Name == "MessageBoxForm" ? MessageText(top) : top.Name));
                    // Setting DialogResult on a modal form closes it, which lets trigger go on.
                    top.DialogResult = DialogResult.Cancel;
                    return;
                }
                Action<Form> step = steps[next++];
                // Posted, so a dialog that the step opens does not block this timer.
                top.BeginInvoke((Action)delegate
                {
                    try
                    {
                        step(top);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                        // Cancels the dialog so trigger can return and the failure can be rethrown
                        // below.
                        top.DialogResult = DialogResult.Cancel;
                    }
                });
            };
            timer.Start();
            try
            {
                // Returns only after every dialog that trigger opened has been closed.
                trigger();
            }
            finally
            {
                timer.Stop();
            }
            if (failure != null) throw new Exception("A step failed", failure);
            // Fails when fewer dialogs appeared than there are steps.
            Assert.Equal(steps.Length, next);
            Assert.Empty(unexpected);
        }
    }
}
