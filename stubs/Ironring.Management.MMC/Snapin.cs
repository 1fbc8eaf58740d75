// Stand-in for the MMC console and the Ironring MMC library's SnapinBase. The console is a Windows
// host program and is not rebuilt: this control does its part for one snap-in with WinForms, a
// scope tree, a result list, the console verbs as a bar of buttons and a status line.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Ironring.Management.MMC
{
    public class SnapinBase : Control, IConsole2, IConsoleVerb
    {
        private readonly TreeView scopePane = new TreeView();
        private readonly ListView resultPane = new ListView();
        private readonly ToolStrip verbBar = new ToolStrip();
        private readonly Label statusLine = new Label();
        private readonly System.Windows.Forms.ImageList scopeImages = new System.Windows.Forms.ImageList();
        private readonly HashSet<MMC_CONSOLE_VERB> enabledVerbs = new HashSet<MMC_CONSOLE_VERB>();
        private BaseNode rootNode;
        private BaseNode shownNode;
        private bool selecting;

        public SnapinBase()
        {
            verbBar.Items.Add(new ToolStripButton("Refresh") { Tag = MMC_CONSOLE_VERB.MMC_VERB_REFRESH, Enabled = false });
            verbBar.Items.Add(new ToolStripButton("Properties") { Tag = MMC_CONSOLE_VERB.MMC_VERB_PROPERTIES, Enabled = false });
            verbBar.Items.Add(new ToolStripButton("Delete") { Tag = MMC_CONSOLE_VERB.MMC_VERB_DELETE, Enabled = false });

            scopePane.Dock = DockStyle.Left;
            scopePane.Width = 340;
            scopePane.HideSelection = false;
            scopePane.ImageList = scopeImages;
            scopePane.AfterSelect += delegate(object sender, TreeViewEventArgs e) { if (!selecting) ScopeSelected((BaseNode)e.Node.Tag); };
            scopePane.NodeMouseClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
            {
                if (e.Button != MouseButtons.Right) return;
                scopePane.SelectedNode = e.Node;
                ContextMenuFor((BaseNode)e.Node.Tag).Show(scopePane, e.Location);
            };
            scopePane.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) DeleteScopeNode(); };

            resultPane.Dock = DockStyle.Fill;
            resultPane.View = View.Details;
            resultPane.FullRowSelect = true;
            resultPane.HideSelection = false;
            resultPane.SelectedIndexChanged += delegate { if (!selecting && resultPane.SelectedItems.Count > 0) ResultSelected(); };
            resultPane.DoubleClick += delegate { DoubleClickResult(); };
            resultPane.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) DeleteResultRows(); };
            resultPane.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right && shownNode != null) ContextMenuFor(shownNode).Show(resultPane, e.Location);
            };

            statusLine.Dock = DockStyle.Bottom;
            statusLine.Height = 22;
            statusLine.BorderStyle = BorderStyle.Fixed3D;

            Controls.Add(resultPane);
            Controls.Add(scopePane);
            Controls.Add(verbBar);
            Controls.Add(statusLine);
        }

        public BaseNode RootNode
        {
            get { return rootNode; }
            set
            {
                scopePane.Nodes.Clear();
                rootNode = value;
                if (value == null) return;
                Attach(value, scopePane.Nodes);
                value.treeNode.Expand();
            }
        }

        public IConsole2 ResultViewConsole
        {
            get { return this; }
        }

        public TreeView ScopeTree
        {
            get { return scopePane; }
        }

        public ListView ResultList
        {
            get { return resultPane; }
        }

        public string StatusText
        {
            get { return statusLine.Text; }
        }

        /// <summary>Adds the icon embedded under this name in the snap-in's assembly to the scope images.</summary>
        public void AddImage(string resourceName)
        {
            scopeImages.Images.Add(Images.Load(GetType().Assembly, resourceName));
        }

        public void QueryConsoleVerb(out IConsoleVerb ppConsoleVerb)
        {
            ppConsoleVerb = this;
        }

        public void SetStatusText(string pszStatusText)
        {
            statusLine.Text = pszStatusText;
        }

        /// <summary>
        /// Only the ENABLED state is tracked. Any other state, or ENABLED with a zero bState,
        /// clears the verb. In MMC each button state of a verb is set on its own, so hiding a verb
        /// there does not change whether it is enabled.
        /// </summary>
        public void SetVerbState(MMC_CONSOLE_VERB eCmdID, MMC_BUTTON_STATE nState, int bState)
        {
            if (nState == MMC_BUTTON_STATE.ENABLED && bState != 0) enabledVerbs.Add(eCmdID);
            else enabledVerbs.Remove(eCmdID);
            ShowVerbs();
        }

        public bool IsVerbEnabled(MMC_CONSOLE_VERB verb)
        {
            return enabledVerbs.Contains(verb);
        }

        /// <summary>Selects a scope node as a click in the tree does.</summary>
        public void SelectScopeNode(BaseNode node)
        {
            selecting = true;
            scopePane.SelectedNode = node.treeNode;
            selecting = false;
            ScopeSelected(node);
        }

        /// <summary>Selects rows of the result list, by their index in it, as clicks do.</summary>
        public void SelectResultRows(params int[] indexes)
        {
            selecting = true;
            resultPane.SelectedItems.Clear();
            foreach (int index in indexes) resultPane.Items[index].Selected = true;
            selecting = false;
            ResultSelected();
        }

        /// <summary>The Delete key in the tree.</summary>
        public void DeleteScopeNode()
        {
            BaseNode node = scopePane.SelectedNode == null ? null : (BaseNode)scopePane.SelectedNode.Tag;
            if (node != null && IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_DELETE)) node.RaiseDelete();
        }

        /// <summary>The Delete key in the result list.</summary>
        public void DeleteResultRows()
        {
            ReportNode node = shownNode as ReportNode;
            if (node != null && IsVerbEnabled(MMC_CONSOLE_VERB.MMC_VERB_DELETE)) node.OnDelete();
        }

        public void DoubleClickResult()
        {
            if (shownNode != null) shownNode.RaiseDblClick();
        }

        /// <summary>The menu of a right-click on the node or in its result list.</summary>
        public ContextMenuStrip ContextMenuFor(BaseNode node)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (MenuItem item in node.topMenuItems) AddMenuItem(menu, item, node);
            if (node.topMenuItems.Count > 0 && node.taskMenuItems.Count > 0) menu.Items.Add(new ToolStripSeparator());
            foreach (MenuItem item in node.taskMenuItems) AddMenuItem(menu, item, node);
            return menu;
        }

        private void AddMenuItem(ContextMenuStrip menu, MenuItem item, BaseNode node)
        {
            ToolStripMenuItem entry = new ToolStripMenuItem(item.Text);
            entry.ToolTipText = item.StatusBarText;
            entry.Click += delegate { item.Handler(item, node); };
            menu.Items.Add(entry);
        }

        private void ShowVerbs()
        {
            foreach (ToolStripItem button in verbBar.Items)
                button.Enabled = enabledVerbs.Contains((MMC_CONSOLE_VERB)button.Tag);
        }

        private void ScopeSelected(BaseNode node)
        {
            enabledVerbs.Clear();
            ShowVerbs();
            node.RaiseSelectScope();
            ShowResultView(node);
        }

        private void ResultSelected()
        {
            enabledVerbs.Clear();
            ShowVerbs();
            ReportNode node = shownNode as ReportNode;
            if (node != null) node.OnSelectResult();
        }

        private void ShowResultView(BaseNode node)
        {
            Guid nodeType = node.Guid;
            int viewOptions = 0;
            string viewType = node.GetResultViewType(ref viewOptions);
            shownNode = node;
            resultPane.Clear();
            ReportNode report = node as ReportNode;
            if (report == null || viewType != String.Empty) return;
            if (!report.expanded)
            {
                report.expanded = true;
                report.RaiseExpand();
            }
            if (BaseNode.DefaultResultPaneImages != null) resultPane.SmallImageList = BaseNode.DefaultResultPaneImages.Images;
            report.OnShowHeader(new Header(resultPane));
            FillRows(report);
        }

        internal void Attach(BaseNode node, TreeNodeCollection into)
        {
            node.treeNode = new TreeNode(node.DisplayName, 0, 1);
            node.treeNode.Tag = node;
            into.Add(node.treeNode);
            node.Initialize();
            foreach (BaseNode child in node.Children) Attach(child, node.treeNode.Nodes);
        }

        internal void Detach(BaseNode node)
        {
            if (node == rootNode) rootNode = null;
            if (node == shownNode)
            {
                shownNode = null;
                resultPane.Clear();
            }
            if (node.treeNode != null) node.treeNode.Remove();
            node.treeNode = null;
        }

        internal void FillRows(ReportNode node)
        {
            if (node != shownNode) return;
            resultPane.Items.Clear();
            for (int i = 0; i < node.Table.Rows.Count; i++)
                if (node.Table.Rows[i].RowState != DataRowState.Deleted) InsertRow(node, node.Table.Rows[i], i + 1);
        }

        internal void InsertRow(ReportNode node, DataRow row, int lParam)
        {
            if (node != shownNode) return;
            ListViewItem item = new ListViewItem();
            item.Tag = lParam;
            item.ImageIndex = 0;
            ShowTexts(item, row);
            resultPane.Items.Add(item);
        }

        internal void UpdateRow(ReportNode node, DataRow row, int lParam)
        {
            ListViewItem item = FindRow(node, lParam);
            if (item != null) ShowTexts(item, row);
        }

        private static void ShowTexts(ListViewItem item, DataRow row)
        {
            item.SubItems.Clear();
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                string text = Convert.ToString(row[i]);
                if (i == 0) item.Text = text;
                else item.SubItems.Add(text);
            }
        }

        internal void DeleteRow(ReportNode node, int lParam)
        {
            ListViewItem item = FindRow(node, lParam);
            if (item != null) resultPane.Items.Remove(item);
        }

        internal ListViewItem FirstSelectedRow(ReportNode node)
        {
            return node == shownNode && resultPane.SelectedItems.Count > 0 ? resultPane.SelectedItems[0] : null;
        }

        private ListViewItem FindRow(ReportNode node, int lParam)
        {
            if (node != shownNode) return null;
            foreach (ListViewItem item in resultPane.Items)
                if ((int)item.Tag == lParam) return item;
            return null;
        }

        /// <summary>The header of the result list: a width of -1 takes the default, 0 hides the column.</summary>
        private class Header : IHeaderCtrl2
        {
            private readonly ListView list;

            public Header(ListView list)
            {
                this.list = list;
            }

            public void InsertColumn(int nCol, string title, int nFormat, int nWidth)
            {
                // nFormat is ignored and every column is left-aligned, whereas MMC takes it as the
                // column's text alignment. A width of -1, which in MMC means automatic width,
                // becomes a fixed 120 pixels here.
                list.Columns.Insert(nCol, title, nWidth == -1 ? 120 : nWidth, HorizontalAlignment.Left);
            }
        }
    }
}
