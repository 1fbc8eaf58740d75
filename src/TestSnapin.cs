/*
 * Implements an MMC snap-in, registered through COM attributes, whose constructor builds the whole
 * console tree. It switches the working directory to the assembly's folder, loads icons, and
 * creates a root node labelled with the service endpoint from UtilCounter. It hooks the root's
 * select and delete handlers and a Connection Configuration task, then adds a CounterNode child
 * while a DllConfig is open. The configuration task edits the shared UtilCounter settings through
 * a dialog, saves the STS part, refreshes the proxy, and relabels and reloads the tree. The
 * toolbar handlers attach or detach a toolbar and report which button was pressed.
 */
using System;
using System.Runtime.InteropServices; /* needed for the GUIDs */

using System.Reflection;
using System.IO;
using System.Diagnostics;
/* Third party tools  — http://www.ironrhino.com/ */
using Ironring.Management.MMC;
using DALTELIX.IDManager;

using IDManager.Proxy;

using MinoTia.DllConfig;
using Convert = System.Convert;

namespace DALTELIX.IDManager
{
    /// <summary>
    /// The GUID and ProgId identify this snap-in class to COM.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("03F3167E-993F-4B11-83F1-1F1E4D1C78CE")]
    [ProgId("MMCLibrary.IDManagerSnapin")]
    [SnapinInAttribute("HM3 IDManager Service Management", "MinoTia", "1.0.0.0")]
    public class TestSnapin : SnapinBase
    {
        /// <summary>
        /// Handed to the static BaseNode.DefaultResultPaneImages in the constructor, so nodes
        /// default to these three result-pane icons.
        /// </summary>
        protected Ironring.Management.MMC.ImageList m_SharedResultViewImages;

        public TestSnapin()
        {
            try
            {
                // CodeBase is a URI, so LocalPath turns it into a file path; the current directory
                // then points at the assembly's folder, and relative paths used during setup
                // resolve there rather than in the host's folder.
                Uri assemblyDiskFile = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                System.Environment.CurrentDirectory = Path.GetDirectoryName(assemblyDiskFile.LocalPath);

                // 初始化图标
                AddImage("MMC.IDManager.images.Closed.ico");
                AddImage("MMC.IDManager.images.Open.ico");
                AddImage("MMC.IDManager.images.MainDocs.ico");
                AddImage("MMC.IDManager.images.snapin.Ico");

                // 初始化列表页
                m_SharedResultViewImages = new Ironring.Management.MMC.ImageList();
                m_SharedResultViewImages.Add("MMC.IDManager.images.Open.ico");
                m_SharedResultViewImages.Add("MMC.IDManager.images.MainDocs.ico");
                m_SharedResultViewImages.Add("MMC.IDManager.images.snapin.Ico");
                BaseNode.DefaultResultPaneImages = m_SharedResultViewImages;

                // 创建根目录树节点
                BaseNode rootNode = new BaseNode(this);

                rootNode.Pasteable = true;
                // The label comes from the current UtilCounter endpoint; ConnectionConfiguration
                // rebuilds it after the settings change.
                rootNode.DisplayName = DisplayName;

                /* Hook events for the Root Node, we need to associate the Task (Menu) items,
                 * which will be displayed on next click, all these events must be defined here!
                 */
                rootNode.OnSelectScopeEvent += new NodeNotificationHandler(RootNode_OnSelect);
                rootNode.OnDeleteEvent += new NodeNotificationHandler(RootNode_OnDelete);

                /* Now add the TASK items */
                MenuItem menuItem = new MenuItem("Connection Configuration", "Connection Configuration", new MenuCommandHandler(ConnectionConfiguration));
                rootNode.AddTaskMenuItem(menuItem);
                // This must come before CreateReportNodes, which adds its child through RootNode.
                RootNode = rootNode;

                // 创建菜单树，树节点子项
                using (DllConfig dllConfig = new DllConfig(UtilCounter.DllPath, UtilCounter.ConfigFile))
                {
                    // The using block disposes the DllConfig as soon as the child nodes exist,
                    // even if CreateReportNodes throws.
                    CreateReportNodes();
                }

                // Resetting here leaves the assembly folder as the current directory, whatever
                // node creation did to it.
                Uri newassemblyDiskFile = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                System.Environment.CurrentDirectory = Path.GetDirectoryName(newassemblyDiskFile.LocalPath);
            }
            catch (Exception ex)
            {
                // Failures are only written to debug output, so the snap-in can still load with an
                // incomplete tree.
                Debug.WriteLine("Initialization exception - " + ex.ToString());
            }
        }

        /// <summary>
        /// 引用外部形参
        /// </summary>
        private string DisplayName
        {
            get
            {
                // For example, server "srv" and port 8080 give "HM3 IDManager Service Management
                // (srv:8080) "; the trailing space in ConsoleName separates the parenthesis.
                return ConsoleName + "(" + UtilCounter.ServiceEndpointServer + ":" + UtilCounter.ServiceEndpointPort + ") ";
            }
        }
            
        private string ConsoleName = "HM3 IDManager Service Management ";


        protected void CreateReportNodes()
        {
            CounterNode counterNode = new CounterNode(this);
            counterNode.DisplayName = "CounterInfo Node";
            RootNode.AddChild(counterNode);
        }

        protected void ConnectionConfiguration(object sender, BaseNode arg)
        {
            // The dialog edits this BO in place; its values are copied back to UtilCounter only
            // when the dialog returns OK.
            Common.BO bo = new Common.BO(UtilCounter.ServiceEndpointServer, UtilCounter.ServiceEndpointPort, UtilCounter.STSServer, UtilCounter.STSPort);
            Common.ConnectionConfigurationView view = new Common.ConnectionConfigurationView(bo);
            if (view.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                UtilCounter.ServiceEndpointServer = bo.Server;
                UtilCounter.ServiceEndpointPort = bo.Port;
                UtilCounter.STSServer = bo.StsServer;
                UtilCounter.STSPort = bo.StsPort;
                // Only the STS server and port are written to the config for MMC.IDManager.dll
                // under DllPath.
                Common.Util.SetConfigSTS(UtilCounter.STSServer, UtilCounter.STSPort, UtilCounter.DllPath, "MMC.IDManager.dll");


                // This is called after the new values are stored, so the proxy is rebuilt from
                // them.
                UtilCounter.RefreshProxy();
                if (bo.Restart)
                {
                    // Application.Exit returns to this method, so the refresh steps below still
                    // run.
                    System.Windows.Forms.Application.Exit();
                }
                view.Close();
                RootNode.UpdateThisNode(DisplayName, null);
                this.Refresh();
                RootNode.Snapin.Refresh();
                // This relies on the CounterNode from CreateReportNodes being the first child; if
                // it is not, the index or the cast throws.
                CounterNode counterNode = (CounterNode)RootNode.Children[0];
                counterNode.RefreshReportTable();
            }
            // Runs on both the OK and the cancel path.
            view.Dispose();
        }

       
        protected void RootNode_OnSelect(object sender, NodeEventArgs args)
        {
            BaseNode tempNode = sender as BaseNode;

            IConsoleVerb consoleVerb;
            // On selection, the console verbs Refresh, Properties and Delete are enabled for the
            // root node.
            tempNode.Snapin.ResultViewConsole.QueryConsoleVerb(out consoleVerb);
            // Set the verb states...
            consoleVerb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_REFRESH, MMC_BUTTON_STATE.ENABLED, 1);
            consoleVerb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_PROPERTIES, MMC_BUTTON_STATE.ENABLED, 1);
            consoleVerb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_DELETE, MMC_BUTTON_STATE.ENABLED, 1);
            tempNode.Snapin.ResultViewConsole.SetStatusText("The windows service to host remoting objects based on their configuration in the config file.");
  
        }


        protected void RootNode_OnDelete(object sender, NodeEventArgs e)
        {
            BaseNode myNode = sender as BaseNode;
            myNode.Remove(false);
        }

        protected void RootNode_OnSetToolbar(object sender, NodeEventArgs args)
        {
            // A null toolbar means there is nothing to attach; otherwise it is attached when the
            // node is selected and detached when it is deselected.
            SetToolbarArgs stArgs = (SetToolbarArgs)args;

            if (stArgs.Toolbar == null) return;

            if (stArgs.bSelect)
                stArgs.ControlBar.Attach(MMC_CONTROL_TYPE.TOOLBAR, stArgs.Toolbar);
            else
                stArgs.ControlBar.Detach(stArgs.Toolbar);
        }
        protected void RootNode_OnToolbarCommand(object sender, NodeEventArgs args)
        {
            ToolbarCommandArgs tbArgs = (ToolbarCommandArgs)args;
            // Shows the verb of the pressed button in a message box.
            System.Windows.Forms.MessageBox.Show(string.Format("Toolbar button ¹ {0} pressed!", Convert.ToString(tbArgs.verb)), "Node_OnToolbarCommandEvent");
        }
    }
}
