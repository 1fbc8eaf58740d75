// Stand-in for the Ironring MMC library: scope nodes and report nodes as the snap-in uses them.
// The console part (tree, result list) lives in SnapinBase.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Ironring.Management.MMC
{
    public class BaseNode
    {
        private string displayName;
        internal TreeNode treeNode;
        internal readonly List<MenuItem> topMenuItems = new List<MenuItem>();
        internal readonly List<MenuItem> taskMenuItems = new List<MenuItem>();

        public static ImageList DefaultResultPaneImages { get; set; }

        public BaseNode(SnapinBase snapin)
        {
            Snapin = snapin;
            Children = new List<BaseNode>();
        }

        public event NodeNotificationHandler OnSelectScopeEvent;
        public event NodeNotificationHandler OnDeleteEvent;
        public event NodeNotificationHandler OnDblClickEvent;
        public event NodeNotificationHandler OnExpandEvent;

        public SnapinBase Snapin { get; private set; }
        public BaseNode Parent { get; private set; }
        public List<BaseNode> Children { get; private set; }
        public bool Pasteable { get; set; }

        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                if (treeNode != null) treeNode.Text = value;
            }
        }

        /// <summary>The node type the console asks for when it shows the node.</summary>
        public virtual Guid Guid
        {
            get { return GetType().GUID; }
        }

        /// <summary>Called once, when the node joins the console's tree.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>An empty string asks for the console's default list.</summary>
        public virtual string GetResultViewType(ref int pViewOptions)
        {
            return String.Empty;
        }

        public virtual int GetViewType()
        {
            return 0;
        }

        public void AddTopMenuItem(MenuItem item)
        {
            topMenuItems.Add(item);
        }

        public void AddTaskMenuItem(MenuItem item)
        {
            taskMenuItems.Add(item);
        }

        public void AddChild(BaseNode child)
        {
            child.Parent = this;
            Children.Add(child);
            if (treeNode != null) Snapin.Attach(child, treeNode.Nodes);
        }

        public void Remove(bool reserved)
        {
            if (Parent != null) Parent.Children.Remove(this);
            Snapin.Detach(this);
        }

        public void UpdateThisNode(string displayName, object reserved)
        {
            DisplayName = displayName;
        }

        internal void Raise(NodeNotificationHandler handler)
        {
            if (handler != null) handler(this, new NodeEventArgs());
        }

        internal void RaiseSelectScope() { Raise(OnSelectScopeEvent); }
        internal void RaiseDelete() { Raise(OnDeleteEvent); }
        internal void RaiseDblClick() { Raise(OnDblClickEvent); }
        internal void RaiseExpand() { Raise(OnExpandEvent); }
    }

    /// <summary>
    /// A node whose result view lists the rows of Table. The lParam of a list row is its index in
    /// Table.Rows plus one.
    /// </summary>
    public class ReportNode : BaseNode
    {
        protected DataTable m_table;
        internal bool expanded;

        public ReportNode(SnapinBase snapin) : base(snapin)
        {
        }

        public ReportNode(SnapinBase snapin, BaseNode parent) : base(snapin)
        {
            parent.AddChild(this);
        }

        public DataTable Table
        {
            get { return m_table; }
            set { m_table = value; }
        }

        public virtual void OnShowHeader(IHeaderCtrl2 header)
        {
        }

        public virtual void OnSelectResult()
        {
        }

        /// <summary>Removes the rows still selected from the list.</summary>
        public virtual void OnDelete()
        {
            for (RESULTDATAITEM item = GetSelectedItem(); item.nIndex != -1; item = GetSelectedItem())
                DeleteItem(item.lParam);
        }

        public void SetVerbState(MMC_CONSOLE_VERB verb, MMC_BUTTON_STATE state, bool enabled)
        {
            Snapin.SetVerbState(verb, state, enabled ? 1 : 0);
        }

        public RESULTDATAITEM GetSelectedItem()
        {
            RESULTDATAITEM item = new RESULTDATAITEM();
            item.nIndex = -1;
            ListViewItem row = Snapin.FirstSelectedRow(this);
            if (row != null)
            {
                item.nIndex = row.Index;
                item.lParam = (int)row.Tag;
            }
            return item;
        }

        public int GetTableRowID(int lParam)
        {
            return lParam - 1;
        }

        public void InsertItem(DataRow row, int lParam)
        {
            Snapin.InsertRow(this, row, lParam);
        }

        public void UpdateItem(int lParam)
        {
            Snapin.UpdateRow(this, Table.Rows[GetTableRowID(lParam)], lParam);
        }

        public void DeleteItem(int lParam)
        {
            Snapin.DeleteRow(this, lParam);
        }

        public void RefreshResultView()
        {
            Snapin.FillRows(this);
        }
    }
}
