using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Configuration;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data;
using Ironring.Management.MMC;
using Common;
using IDManager;
using IDManager.DataContracts;
using MinoTia.DllConfig;

namespace DALTELIX.IDManager
{
	/// <summary>
	/// The Guid property reads this attribute back by reflection, so removing or changing it breaks
	/// node identity at runtime.
	/// </summary>
	[Guid("DFA2001D-7075-4C35-9E55-86C360753756")]
	public class CounterNode : ReportNode
    {
        private void SetLanguage()
        {
            // Fallback used when the setting cannot be read or is missing.
            System.String cultureToUse = "en-US";
            try
            {
                cultureToUse = System.Configuration.ConfigurationManager.AppSettings["language"] ?? "en-US";
            }
            catch
            {
                cultureToUse = "en-US";
            }

            // An unknown culture name throws here and is swallowed, leaving the thread culture
            // unchanged.
            try
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cultureToUse);
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureToUse);
            }
            catch
            {
            }
        }
		public CounterNode( SnapinBase snapin ) : base(snapin)
		{
            SetLanguage();
		}

        public CounterNode(SnapinBase snapin, BaseNode node)
            : base(snapin, node)
        {
            SetLanguage();
        }

		public override string GetResultViewType(ref int pViewOptions)
		{
			// Option value is passed straight to the console for the result view; returning an
			// empty string keeps the default list view.
			pViewOptions = 2;
			return System.String.Empty;
		}

		public override Guid Guid
		{
			get 
			{
				Object[] customAttributes = GetType().GetCustomAttributes(typeof(GuidAttribute),true);
				// Thrown only if the GuidAttribute is removed from this class or its bases.
				if ( customAttributes.Length == 0 ) throw new SnapinException("Failed ot find GuidAttribute on MyReportBase class");
				return new Guid(((GuidAttribute)customAttributes[0]).Value);
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			
            AddTopMenuItem(new Ironring.Management.MMC.MenuItem("New...", "", new MenuCommandHandler(MenuHandlerNew)));
            AddTopMenuItem(new Ironring.Management.MMC.MenuItem("Modify...", "", new MenuCommandHandler(MenuHandlerModify)));
			// Double-click reuses the Modify handler so both paths share one edit flow.
			OnDblClickEvent += new NodeNotificationHandler(CounterNode_OnDblClickEvent);
			OnExpandEvent += new NodeNotificationHandler(CounterNode_OnExpandEvent);
	
			// The table must exist before the node is expanded, because FillReportTable clears it
			// without a null check.
			CreateReportTable();
		}

		private void CounterNode_OnExpandEvent(object sender, NodeEventArgs args)
		{
			FillReportTable();
		}

		public void RefreshReportTable()
		{
			FillReportTable();
			RefreshResultView();
		}

		/// <summary>
		/// Rebuilds every row from the service on each call; if loading fails the table stays empty
		/// because Clear runs first.
		/// </summary>
		private void FillReportTable()
		{
			// Clear the existing table
            Table.Clear();

            UtilCounter.LoadCounters();

            if (UtilCounter.Counters != null)
            {
                // Counters is a shared static list, so rows reflect whatever the last LoadCounters
                // left in it.
                foreach (CounterInfo counter in UtilCounter.Counters)
                {
                    // Create a data row
                    DataRow dtRow = Table.NewRow();

                    // Set up the values
                    dtRow["REF"] = counter;
                    dtRow["NAME"] = counter.Name;
                    dtRow["VALABILITY_START"] = counter.ValabilityStart;
                    dtRow["VALABILITY_END"] = counter.ValabilityEnd;
                    dtRow["CAN_RELEASE_ID"] = counter.CanReleaseID;
                    dtRow["CURRENT_VALUE"] = counter.CurrentValue;

                    // Add a row to the table
                    Table.Rows.Add(dtRow);
                    // Marking the row unchanged keeps later edits distinguishable from the initial
                    // load.
                    dtRow.AcceptChanges();

                }
            }
		}


		// Create report with all available columns. Notice that we are not filling 
		// any data at this point.
		private void CreateReportTable()
		{
            DataTable dtSource = new DataTable("Counter");

            dtSource.Columns.Add("REF", typeof(CounterInfo));
            dtSource.Columns["REF"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_REF;
            // Overrides the localized caption; OnShowHeader matches this exact text to give the
            // column zero width.
            dtSource.Columns["REF"].Caption = "HIDDEN";

            dtSource.Columns.Add("NAME", typeof(string));
            dtSource.Columns["NAME"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_NAME;

            dtSource.Columns.Add("VALABILITY_START", typeof(DateTime));
            dtSource.Columns["VALABILITY_START"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_VALABILITY_START;

            dtSource.Columns.Add("VALABILITY_END", typeof(DateTime));
            dtSource.Columns["VALABILITY_END"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_VALABILITY_END;
			
            dtSource.Columns.Add("CAN_RELEASE_ID", typeof(bool));
            dtSource.Columns["CAN_RELEASE_ID"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_CAN_RELEASE_ID;
			
            dtSource.Columns.Add("CURRENT_VALUE", typeof(string));
            dtSource.Columns["CURRENT_VALUE"].Caption = DALTELIX.IDManager.Properties.Resources.sourceTable_CURRENT_VALUE;

            Table = dtSource;
		}

		private DataRow GetCurrentDataRow()
		{
			// This is an index of the selected row in the result-view of the MMC
			RESULTDATAITEM item = GetSelectedItem();

			// nIndex of -1 means the focused element is not a report row, so callers must handle
			// null.
			if ( item.nIndex == -1 ) return null; /// this nIndex means that focused element 
												  /// isn't row of the report

			// Use the code below to obtain a row from the table.
			// The lpParam represent an index of the table's row
			return Table.Rows[GetTableRowID(item.lParam)];
		}

		// Update toolbar's buttons whenever a new row is selected
		public override void OnSelectResult()
		{
			SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_DELETE,MMC_BUTTON_STATE.ENABLED,true);
			SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_PROPERTIES,MMC_BUTTON_STATE.ENABLED,true);
			Snapin.ResultViewConsole.SetStatusText("To delete multiple items selected them and press del");
			base.OnSelectResult();
		}

		// This will be raised if user wants to delete selected items.
		// The base class does all MMC related stuff - removing rows from a listview-control.
		public override void OnDelete()
		{
            if (MessageBox.Show("Are you sure you want to delete selected rows?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

			// This code handles multiple selection
			RESULTDATAITEM item = GetSelectedItem();

			// Stops at the first failed service delete, leaving the remaining selected rows and
			// the base delete step untouched.
			while ( item.nIndex != -1 )
			{
				int nTableRowID = GetTableRowID(item.lParam);
				DataRow dtRow = Table.Rows[nTableRowID];
				
				if (UtilCounter.DeleteCounter((CounterInfo)dtRow["REF"])==false)
                    return;

                // Service delete first, then table and list view, so a failed call leaves the
                // display matching the server.
                dtRow.Delete();
				DeleteItem(item.lParam);

				// We should ask again because the indexes are shifted whenever the = user deletes 
				// multiple items.
				item = GetSelectedItem();
                
			}

			// Perform default actions
			base.OnDelete();
		}

		// Here we are showing how to set the column's width individually
		public override void OnShowHeader(IHeaderCtrl2 header)
		{
            try
            {
                if (m_table != null)
                {
                    foreach (DataColumn col in m_table.Columns)
                    {
                        // -1 asks the console for its default width; 0 hides the column.
                        int width = -1;
                        
                        if (col.Caption == "HIDDEN")
                            width = 0;
                        
                        header.InsertColumn(col.Ordinal, col.Caption, (int)MMC_TEXT_ALIGNMENT.MMC_TEXT_ALIGN_LEFT, width);
                        
                    }
                }

            }
            catch (System.Runtime.InteropServices.COMException comex)
            {
                System.Diagnostics.Debug.WriteLine(comex.Message);
                CustomExceptionHandler.OnThreadException(this, new System.Threading.ThreadExceptionEventArgs(comex));
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                CustomExceptionHandler.OnThreadException(this, new System.Threading.ThreadExceptionEventArgs(ex));
            }        
        

		}

	
		private void CounterNode_OnDblClickEvent(object sender, NodeEventArgs args)
		{
			// Raise the properties menu item
			MenuHandlerModify(sender, null);
		}

       
        private void MenuHandlerNew(Object o, BaseNode node)
        {
            DataRow dtRow = base.Table.NewRow();

            // A fresh CounterInfo goes into the hidden column so the edit form has an object to
            // fill.
            dtRow["REF"] = new CounterInfo();

            BaseEditForm editForm = new BaseEditForm(dtRow, Operation.Insert);

            try
            {
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    // The row joins the table only after OK; on cancel it is discarded unattached.
                    base.Table.Rows.Add(dtRow);
                    dtRow.AcceptChanges();

                    InsertItem(dtRow, base.Table.Rows.Count);
                }

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }


		// If user presses a context menu, and selects properties menu item. This method is raised.
		private void MenuHandlerModify(Object o, BaseNode node)
		{
			// Obtain the index of the selected item
			DataRow dtRow = GetCurrentDataRow();
			if ( dtRow != null )
			{
				// Create a dialog box
				BaseEditForm editForm = new BaseEditForm(dtRow, Operation.Update);
				try
				{
					if (editForm.ShowDialog() == DialogResult.OK)  
					{
						// Accepted only after the form returns OK, so a cancelled dialog keeps the
						// row's pending changes.
						dtRow.AcceptChanges();
						RESULTDATAITEM item = GetSelectedItem();
						UpdateItem(item.lParam);
					}
				}
				catch (Exception exp)
				{
					MessageBox.Show(exp.Message);
				}
			}
		}

		public override int GetViewType()
		{
			// Fixed view type value passed to the base class.
			return 4;
		}
	}
}
