/*
 * Dialog for creating or editing one counter that is held in a DataRow's "REF" column. The
 * constructor copies the counter into the controls and into the three tables of the counter1 data
 * set, which the grids show. Save first writes the controls back into the counter, then validates
 * it, sends it to the service and finally copies the values into the row. Because the row's
 * counter object is edited in place, a clone taken at construction serves as the baseline for
 * updates and for undoing changes when the dialog closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IDManager.DataContracts;
using IDManager.Proxy;
using System.Data;
using System.ComponentModel;

namespace DALTELIX.IDManager
{
    /// <summary>
    /// Subclasses can override the load, save, cancel and data-transfer methods, but they should
    /// keep the Save sequence SetCounter, ValidCounter, SendDataToService and GetDataFromControls.
    /// </summary>
    public class BaseEditForm : Form
    {
        /// <summary>
        /// This is the same object that the edited row holds in "REF", not a copy, so every change
        /// to it is visible through the row.
        /// </summary>
        protected CounterInfo _counter;
        /// <summary>
        /// Only Insert and Update reach the service; any other value lets Save succeed without a
        /// service call.
        /// </summary>
        protected Operation _operation;

        private DataRow editRow;

        protected Label label1;
        protected DateTimePicker ctrlValabilityStart;
        protected Label label3;
        protected Button buttonSave;
        protected Button buttonCancel;
        protected GroupBox groupBox1;
        protected DateTimePicker ctrlValabilityEnd;
        protected Label label4;
        protected Label label2;
        private TextBox ctrlName;
        private CheckBox ctrlCanReleaseID;
        private DataGridView contextGrid;
        private BindingSource cONTEXTBindingSource;
        public Counter.Counter counter1;
        private DataGridViewTextBoxColumn fKContorDataGridViewTextBoxColumn;
        private DataGridView fixedParamsGrid;
        private BindingSource fIXEDPARAMSBindingSource;
        private DataGridView incrementalParamsGrid;
        private BindingSource iNCREMENTALPARAMSBindingSource;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn positionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn stepDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn startValueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn endValueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn currentValueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn positionDataGridViewTextBoxColumn1;
        private GroupBox groupBox5;

        protected bool cancelClose = false;
        /// <summary>
        /// Holds the counter's state as last loaded or saved. Updates are compared against it, and
        /// a close without saving restores the counter from it.
        /// </summary>
        protected CounterInfo _oldCounter = null;

        private IContainer components = null;

        public BaseEditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The row's "REF" value must be a CounterInfo, or the cast throws. The clone is taken
        /// before any control can change the counter, so it records the unedited state.
        /// </summary>
        public BaseEditForm(DataRow row, Operation op)
            : this()
        {
            this.editRow = row;
            this._counter = (CounterInfo)row["REF"];
            this._operation = op;
            _oldCounter = _counter.Clone();
            // Set before the dialog is shown: Mono's grids lose rows added to their tables
            // while the form loads.
            SetDataToControls();
        }

        /// <summary>
        /// Setting this after construction decides which service call Save makes.
        /// </summary>
        public Operation operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        /// <summary>
        /// The form writes its results into the row that this property holds, so replacing it
        /// redirects GetDataFromControls and the insert's "REF" write.
        /// </summary>
        public DataRow EditRow
        {
            get
            {
                return editRow;
            }
            set
            {
                editRow = value;
            }
        }

        /// <summary>
        /// set all data for counter in controls for dispaly.
        /// </summary>
        protected virtual void SetDataToControls()
        {
            // set normal parameters for given counter.
            if (_counter.Name != null)
                ctrlName.Text = _counter.Name;

            // A year below 1900 counts as unset. A default DateTime, whose year is 1, shows as 1
            // January of the current year, and an unset end date shows as 31 December.
            if (_counter.ValabilityStart.Year < 1900)
                ctrlValabilityStart.Value = new DateTime(DateTime.Now.Year, 1, 1);
            else ctrlValabilityStart.Value = _counter.ValabilityStart;

            if (_counter.ValabilityEnd.Year < 1900)
                ctrlValabilityEnd.Value = new DateTime(DateTime.Now.Year, 12, 31);
            else ctrlValabilityEnd.Value = _counter.ValabilityEnd;

            ctrlCanReleaseID.Checked = _counter.CanReleaseID;

            // set context row in edit window.
            if (_counter.Context != null)
            {
                foreach (NameValuePair c in _counter.Context)
                {
                    // The ID is assigned after the row is added so that the table's own ID value
                    // is replaced by the component's ID. The cast to short loses any ID above
                    // 32767.
                    Counter.Counter.CONTEXTRow row = counter1.CONTEXT.AddCONTEXTRow(c.Name, c.Value);
                    row.ID = (short)c.ID;
                }
            }

            // set fixed components in edit window
            if (_counter.FixedComponents != null)
            {
                foreach (FixedComponent c in _counter.FixedComponents)
                {
                    Counter.Counter.FIXED_PARAMSRow row =
                        counter1.FIXED_PARAMS.AddFIXED_PARAMSRow(c.Name, c.Value, (short)c.Position);
                    row.ID = (short)c.ID;
                }
            }

            // set incremental components in edit window.
            if (_counter.IncrementalComponents != null)
            {
                foreach (IncrementalComponent c in _counter.IncrementalComponents)
                {
                    Counter.Counter.INCREMENTAL_PARAMSRow row = 
                        counter1.INCREMENTAL_PARAMS.AddINCREMENTAL_PARAMSRow(
                        c.Name, (short)c.Step, c.StartValue, c.EndValue, c.CurrentValue, (short)c.Position);
                    row.ID = (short)c.ID;
                }
            }
        }

        /// <summary>
        /// set all controls data in edit row.
        /// </summary>
        protected virtual void GetDataFromControls()
        {
            // Runs only after a successful service call, so the list row shows nothing that the
            // service has not accepted.
            EditRow["NAME"] = ctrlName.Text;

            EditRow["VALABILITY_START"] = ctrlValabilityStart.Value;
            EditRow["VALABILITY_END"] = ctrlValabilityEnd.Value;
            EditRow["CAN_RELEASE_ID"] = ctrlCanReleaseID.Checked;

            // After an insert, "REF" already points at _counter, so this reads the value that
            // SetCounter just computed.
            EditRow["CURRENT_VALUE"] = ((CounterInfo)EditRow["REF"]).CurrentValue;
        }

        /// <summary>
        /// False when the service did not save the counter; the error has then been shown.
        /// </summary>
        private bool SendDataToService()
        {
            // CreateCounter returning -1 means failure. In that case the row keeps its old "REF"
            // and the baseline keeps its old ID.
            if (operation == Operation.Insert)
            {
                _counter.ID = UtilCounter.CreateCounter(_counter);
                if (_counter.ID == -1)
                    return false;
                // The baseline takes the new ID so that a later update in this same dialog
                // compares records with matching IDs.
                _oldCounter.ID = _counter.ID;
                EditRow["REF"] = _counter;
                return true;
            }
            if (operation == Operation.Update)
                return UtilCounter.UpdateCounter(_counter, _oldCounter);
            return true;
        }

        /// <summary>
        /// Rebuilds all three component arrays from the data set tables in row order, replacing the
        /// arrays the counter had. A typed-row property throws if its cell holds a null, and
        /// buttonSave_Click reports that exception as a message.
        /// </summary>
        protected virtual void SetCounter()
        {
            _counter.Name = ctrlName.Text;
            _counter.ValabilityStart = ctrlValabilityStart.Value;
            _counter.ValabilityEnd = ctrlValabilityEnd.Value;
            _counter.CanReleaseID = ctrlCanReleaseID.Checked;

            _counter.Context = new NameValuePair[counter1.CONTEXT.Rows.Count];
            for (int i = 0; i < counter1.CONTEXT.Rows.Count; i++)
            {
                _counter.Context[i] = new NameValuePair();
                _counter.Context[i].ID = counter1.CONTEXT[i].ID;
                _counter.Context[i].Name = counter1.CONTEXT[i].Name;
                _counter.Context[i].Value = counter1.CONTEXT[i].Value;
            }

            _counter.FixedComponents = new FixedComponent[counter1.FIXED_PARAMS.Rows.Count];
            for (int i = 0; i < counter1.FIXED_PARAMS.Rows.Count; i++)
            {
                _counter.FixedComponents[i] = new FixedComponent();
                _counter.FixedComponents[i].ID = counter1.FIXED_PARAMS[i].ID;
                _counter.FixedComponents[i].Name = counter1.FIXED_PARAMS[i].Name;
                _counter.FixedComponents[i].Value = counter1.FIXED_PARAMS[i].Value;
                _counter.FixedComponents[i].Position = counter1.FIXED_PARAMS[i].Position;
            }

            _counter.IncrementalComponents = new IncrementalComponent[counter1.INCREMENTAL_PARAMS.Rows.Count];
            for (int i = 0; i < counter1.INCREMENTAL_PARAMS.Rows.Count; i++)
            {
                _counter.IncrementalComponents[i] = new IncrementalComponent();
                _counter.IncrementalComponents[i].ID = counter1.INCREMENTAL_PARAMS[i].ID;
                _counter.IncrementalComponents[i].Name = counter1.INCREMENTAL_PARAMS[i].Name;
                _counter.IncrementalComponents[i].Position = counter1.INCREMENTAL_PARAMS[i].Position;
                _counter.IncrementalComponents[i].StartValue = counter1.INCREMENTAL_PARAMS[i].StartValue;
                _counter.IncrementalComponents[i].EndValue = counter1.INCREMENTAL_PARAMS[i].EndValue;
                _counter.IncrementalComponents[i].Step = counter1.INCREMENTAL_PARAMS[i].Step;

                // An incremental component without a current value starts at its start value.
                if (counter1.INCREMENTAL_PARAMS[i].IsCurrentValueNull())
                    _counter.IncrementalComponents[i].CurrentValue = counter1.INCREMENTAL_PARAMS[i].StartValue;
                else _counter.IncrementalComponents[i].CurrentValue = counter1.INCREMENTAL_PARAMS[i].CurrentValue;
            }

            _counter.CurrentValue = GetCurrentValue(_counter);
        }

        /// <summary>
        /// Builds the counter's display value from ten slots indexed by Position, with fixed values
        /// and zero-padded incremental values concatenated from slot 0 to 9. Empty slots add
        /// nothing, and an incremental component placed at a fixed component's position replaces
        /// it. For example, a fixed "AB" at 0 and an incremental value of 7 with an end value of
        /// 100 at 1 give "AB007". Any exception returns "", because the string is only assembled
        /// after both loops finish. This covers a position outside 0 to 9 and a null array.
        /// </summary>
        private string GetCurrentValue(CounterInfo counter)
        {
            string value = "";
            try
            {
                string[] str = new string[10];
                for (int i = 0; i < counter.FixedComponents.Length; i++)
                {
                    str[counter.FixedComponents[i].Position] = counter.FixedComponents[i].Value;
                }
                for (int i = 0; i < counter.IncrementalComponents.Length; i++)
                {
                    string sCurr = counter.IncrementalComponents[i].CurrentValue.ToString();
                    string sEnd = counter.IncrementalComponents[i].EndValue.ToString();
                    string sZero = "";
                    // Pads to the digit count of EndValue. A current value that already has as
                    // many digits as the end value, or more, is used as it stands.
                    if (sEnd.Length > sCurr.Length)
                        for (int j = 0; j < sEnd.Length - sCurr.Length; j++)
                            sZero += "0";

                    str[counter.IncrementalComponents[i].Position] =
                        sZero + counter.IncrementalComponents[i].CurrentValue;
                }

                for (int i = 0; i < str.Length; i++)
                    value += str[i];
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Collects every failed check into one message box, so the user sees all problems at once.
        /// Returns false if any check fails.
        /// </summary>
        private bool ValidCounter()
        {
            string valid = "";
            if(ctrlName.Text == "")
            {
                valid += "Name field empty!\n";
            }
            // The grid keeps its default new-row line, so a count below 2 means there is no real
            // incremental component.
            if(incrementalParamsGrid.RowCount < 2)
            {
                valid += "Incremental components not set!\n";
            }

            // Relies on SetCounter having filled _counter first. Context pairs are compared
            // position by position, so the same pairs in a different order are not counted as
            // duplicates. The ID check skips the counter being edited. A listed counter without
            // a context array has no pairs.
            foreach(CounterInfo c in UtilCounter.Counters)
            {
                if(c.Name == _counter.Name && c.ID != _counter.ID && (c.Context ?? new NameValuePair[0]).Length == _counter.Context.Length)
                {
                    bool sameContext = true;
                    for(int i = 0; i < _counter.Context.Length; i++)
                        if(c.Context[i].Name != _counter.Context[i].Name || c.Context[i].Value != _counter.Context[i].Value)
                        {
                            sameContext = false;
                            break;
                        }
                    if(sameContext)
                    {
                        valid += "Another counter with the same name and context exists!\n";
                        break;
                    }
                }
            }    
            // An empty message means every check passed.
            if(valid != "")
            {
                MessageBox.Show(valid);
                return false;
            }
            return true;
        }

        /// <summary>
        /// BaseEditForm_Load - load event. The data is set in controls by the constructor.
        /// </summary>
        protected virtual void BaseEditForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Save sets DialogResult.OK only once the counter is saved, so a failed save leaves the
        /// dialog open (Mono raises the closing events as soon as a button's DialogResult is set,
        /// before its click handler runs). cancelClose blocks a single close and is then reset.
        /// A close without a save puts back the values that SetCounter wrote into the row's
        /// counter, which the list, its cache and Delete go on using.
        /// </summary>
        private void BaseEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The cancel is read before the flag is reset, so exactly one close request is
            // refused.
            e.Cancel = cancelClose;
            if (cancelClose) cancelClose = false;
            else if (DialogResult != DialogResult.OK)
            {
                // The array references are copied, not their contents, so the counter and the
                // baseline share these arrays until SetCounter replaces them again.
                _counter.Name = _oldCounter.Name;
                _counter.ValabilityStart = _oldCounter.ValabilityStart;
                _counter.ValabilityEnd = _oldCounter.ValabilityEnd;
                _counter.CanReleaseID = _oldCounter.CanReleaseID;
                _counter.Context = _oldCounter.Context;
                _counter.FixedComponents = _oldCounter.FixedComponents;
                _counter.IncrementalComponents = _oldCounter.IncrementalComponents;
                _counter.CurrentValue = _oldCounter.CurrentValue;
            }
        }

        /// <summary>
        /// buttonSave_Click - catch valid on save event.
        /// create new counter or update column ID.
        /// </summary>
        protected virtual void buttonSave_Click(object sender, EventArgs e)
        {
            // SetCounter can fail partway. A later close without saving still restores the counter
            // from the baseline.
            try
            {
                SetCounter();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // The order is fixed: save to the service, copy the values back to the row, then
            // re-clone the baseline so that a later update compares against the saved state.
            // A save that the service refuses leaves the row and the dialog as they are.
            if(ValidCounter())
            {
                if (!SendDataToService())
                    return;
                GetDataFromControls();
                // The baseline must be taken after the service call and the row copy. Taking it
                // earlier would make the next update compare against unsaved values.
                _oldCounter = _counter.Clone();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The button also carries DialogResult.Cancel, so the closing handler treats this close as
        /// unsaved and restores the counter.
        /// </summary>
        protected virtual void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Replaces the grid's default data-error dialog with a localized message naming the column
        /// whose cell value the grid could not accept.
        /// </summary>
        private void contextGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            int iColumn = e.ColumnIndex;
            string columnHeader = (sender as DataGridView).Columns[iColumn].HeaderText;
            // The resource manager is created on each error, using this form's resources.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseEditForm));
            MessageBox.Show(resources.GetString("errorDataOnRow") + columnHeader);
        }

        /// <summary>
        /// Does the same for the incremental grid as contextGrid_DataError does for the context
        /// grid.
        /// </summary>
        private void incrementalParamsGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            int iColumn = e.ColumnIndex;
            string columnHeader = (sender as DataGridView).Columns[iColumn].HeaderText;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseEditForm));
            MessageBox.Show(resources.GetString("errorDataOnRow") + columnHeader);
        }

        /// <summary>
        /// The components container owns the three BindingSources, so disposing it releases them
        /// along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and binds each grid through its own BindingSource to one table of
        /// counter1, namely CONTEXT, FIXED_PARAMS or INCREMENTAL_PARAMS. Because
        /// AutoGenerateColumns is off, each grid shows only the columns that are listed, matched by
        /// DataPropertyName. Texts and layout come from the form's resources. Enter triggers Save
        /// and Escape triggers Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseEditForm));
            this.groupBox1 = new GroupBox();
            this.groupBox5 = new GroupBox();
            this.contextGrid = new DataGridView();
            this.iDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.valueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.cONTEXTBindingSource = new BindingSource(this.components);
            this.counter1 = new Counter.Counter();
            this.ctrlName = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.ctrlCanReleaseID = new CheckBox();
            this.ctrlValabilityEnd = new DateTimePicker();
            this.label4 = new Label();
            this.ctrlValabilityStart = new DateTimePicker();
            this.label3 = new Label();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.fixedParamsGrid = new DataGridView();
            this.iDDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.valueDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.positionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.fIXEDPARAMSBindingSource = new BindingSource(this.components);
            this.incrementalParamsGrid = new DataGridView();
            this.iDDataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.stepDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.startValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.endValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.currentValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.positionDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.iNCREMENTALPARAMSBindingSource = new BindingSource(this.components);
            this.groupBox2 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.groupBox4 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((ISupportInitialize)(this.contextGrid)).BeginInit();
            ((ISupportInitialize)(this.cONTEXTBindingSource)).BeginInit();
            ((ISupportInitialize)(this.counter1)).BeginInit();
            ((ISupportInitialize)(this.fixedParamsGrid)).BeginInit();
            ((ISupportInitialize)(this.fIXEDPARAMSBindingSource)).BeginInit();
            ((ISupportInitialize)(this.incrementalParamsGrid)).BeginInit();
            ((ISupportInitialize)(this.iNCREMENTALPARAMSBindingSource)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.ctrlName);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.contextGrid);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // contextGrid
            // 
            this.contextGrid.AutoGenerateColumns = false;
            this.contextGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.contextGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.contextGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.iDDataGridViewTextBoxColumn,
                this.nameDataGridViewTextBoxColumn,
                this.valueDataGridViewTextBoxColumn});
            this.contextGrid.DataSource = this.cONTEXTBindingSource;
            resources.ApplyResources(this.contextGrid, "contextGrid");
            this.contextGrid.Name = "contextGrid";
            this.contextGrid.DataError += new DataGridViewDataErrorEventHandler(this.contextGrid_DataError);
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn, "iDDataGridViewTextBoxColumn");
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // valueDataGridViewTextBoxColumn
            // 
            this.valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            resources.ApplyResources(this.valueDataGridViewTextBoxColumn, "valueDataGridViewTextBoxColumn");
            this.valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            // 
            // cONTEXTBindingSource
            // 
            this.cONTEXTBindingSource.DataMember = "CONTEXT";
            this.cONTEXTBindingSource.DataSource = this.counter1;
            // 
            // counter1
            // 
            this.counter1.DataSetName = "Counter";
            this.counter1.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // ctrlName
            // 
            resources.ApplyResources(this.ctrlName, "ctrlName");
            this.ctrlName.Name = "ctrlName";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ctrlCanReleaseID
            // 
            resources.ApplyResources(this.ctrlCanReleaseID, "ctrlCanReleaseID");
            this.ctrlCanReleaseID.Name = "ctrlCanReleaseID";
            this.ctrlCanReleaseID.UseVisualStyleBackColor = true;
            // 
            // ctrlValabilityEnd
            // 
            this.ctrlValabilityEnd.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(this.ctrlValabilityEnd, "ctrlValabilityEnd");
            this.ctrlValabilityEnd.Name = "ctrlValabilityEnd";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ctrlValabilityStart
            // 
            this.ctrlValabilityStart.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(this.ctrlValabilityStart, "ctrlValabilityStart");
            this.ctrlValabilityStart.Name = "ctrlValabilityStart";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // fixedParamsGrid
            // 
            this.fixedParamsGrid.AutoGenerateColumns = false;
            this.fixedParamsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.fixedParamsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fixedParamsGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.iDDataGridViewTextBoxColumn1,
                this.nameDataGridViewTextBoxColumn1,
                this.valueDataGridViewTextBoxColumn1,
                this.positionDataGridViewTextBoxColumn});
            this.fixedParamsGrid.DataSource = this.fIXEDPARAMSBindingSource;
            resources.ApplyResources(this.fixedParamsGrid, "fixedParamsGrid");
            this.fixedParamsGrid.Name = "fixedParamsGrid";
            // 
            // iDDataGridViewTextBoxColumn1
            // 
            this.iDDataGridViewTextBoxColumn1.DataPropertyName = "ID";
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn1, "iDDataGridViewTextBoxColumn1");
            this.iDDataGridViewTextBoxColumn1.Name = "iDDataGridViewTextBoxColumn1";
            // 
            // nameDataGridViewTextBoxColumn1
            // 
            this.nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn1, "nameDataGridViewTextBoxColumn1");
            this.nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
            // 
            // valueDataGridViewTextBoxColumn1
            // 
            this.valueDataGridViewTextBoxColumn1.DataPropertyName = "Value";
            resources.ApplyResources(this.valueDataGridViewTextBoxColumn1, "valueDataGridViewTextBoxColumn1");
            this.valueDataGridViewTextBoxColumn1.Name = "valueDataGridViewTextBoxColumn1";
            // 
            // positionDataGridViewTextBoxColumn
            // 
            this.positionDataGridViewTextBoxColumn.DataPropertyName = "Position";
            resources.ApplyResources(this.positionDataGridViewTextBoxColumn, "positionDataGridViewTextBoxColumn");
            this.positionDataGridViewTextBoxColumn.Name = "positionDataGridViewTextBoxColumn";
            // 
            // fIXEDPARAMSBindingSource
            // 
            this.fIXEDPARAMSBindingSource.DataMember = "FIXED_PARAMS";
            this.fIXEDPARAMSBindingSource.DataSource = this.counter1;
            // 
            // incrementalParamsGrid
            // 
            this.incrementalParamsGrid.AutoGenerateColumns = false;
            this.incrementalParamsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.incrementalParamsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.incrementalParamsGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.iDDataGridViewTextBoxColumn2,
                this.nameDataGridViewTextBoxColumn2,
                this.stepDataGridViewTextBoxColumn,
                this.startValueDataGridViewTextBoxColumn,
                this.endValueDataGridViewTextBoxColumn,
                this.currentValueDataGridViewTextBoxColumn,
                this.positionDataGridViewTextBoxColumn1});
            this.incrementalParamsGrid.DataSource = this.iNCREMENTALPARAMSBindingSource;
            resources.ApplyResources(this.incrementalParamsGrid, "incrementalParamsGrid");
            this.incrementalParamsGrid.Name = "incrementalParamsGrid";
            this.incrementalParamsGrid.DataError += new DataGridViewDataErrorEventHandler(this.incrementalParamsGrid_DataError);
            // 
            // iDDataGridViewTextBoxColumn2
            // 
            this.iDDataGridViewTextBoxColumn2.DataPropertyName = "ID";
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn2, "iDDataGridViewTextBoxColumn2");
            this.iDDataGridViewTextBoxColumn2.Name = "iDDataGridViewTextBoxColumn2";
            // 
            // nameDataGridViewTextBoxColumn2
            // 
            this.nameDataGridViewTextBoxColumn2.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn2, "nameDataGridViewTextBoxColumn2");
            this.nameDataGridViewTextBoxColumn2.Name = "nameDataGridViewTextBoxColumn2";
            // 
            // stepDataGridViewTextBoxColumn
            // 
            this.stepDataGridViewTextBoxColumn.DataPropertyName = "Step";
            resources.ApplyResources(this.stepDataGridViewTextBoxColumn, "stepDataGridViewTextBoxColumn");
            this.stepDataGridViewTextBoxColumn.Name = "stepDataGridViewTextBoxColumn";
            // 
            // startValueDataGridViewTextBoxColumn
            // 
            this.startValueDataGridViewTextBoxColumn.DataPropertyName = "StartValue";
            resources.ApplyResources(this.startValueDataGridViewTextBoxColumn, "startValueDataGridViewTextBoxColumn");
            this.startValueDataGridViewTextBoxColumn.Name = "startValueDataGridViewTextBoxColumn";
            // 
            // endValueDataGridViewTextBoxColumn
            // 
            this.endValueDataGridViewTextBoxColumn.DataPropertyName = "EndValue";
            resources.ApplyResources(this.endValueDataGridViewTextBoxColumn, "endValueDataGridViewTextBoxColumn");
            this.endValueDataGridViewTextBoxColumn.Name = "endValueDataGridViewTextBoxColumn";
            // 
            // currentValueDataGridViewTextBoxColumn
            // 
            this.currentValueDataGridViewTextBoxColumn.DataPropertyName = "CurrentValue";
            resources.ApplyResources(this.currentValueDataGridViewTextBoxColumn, "currentValueDataGridViewTextBoxColumn");
            this.currentValueDataGridViewTextBoxColumn.Name = "currentValueDataGridViewTextBoxColumn";
            // 
            // positionDataGridViewTextBoxColumn1
            // 
            this.positionDataGridViewTextBoxColumn1.DataPropertyName = "Position";
            resources.ApplyResources(this.positionDataGridViewTextBoxColumn1, "positionDataGridViewTextBoxColumn1");
            this.positionDataGridViewTextBoxColumn1.Name = "positionDataGridViewTextBoxColumn1";
            // 
            // iNCREMENTALPARAMSBindingSource
            // 
            this.iNCREMENTALPARAMSBindingSource.DataMember = "INCREMENTAL_PARAMS";
            this.iNCREMENTALPARAMSBindingSource.DataSource = this.counter1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.fixedParamsGrid);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.incrementalParamsGrid);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.ctrlValabilityStart);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.ctrlCanReleaseID);
            this.groupBox4.Controls.Add(this.ctrlValabilityEnd);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // BaseEditForm
            // 
            this.AcceptButton = this.buttonSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "BaseEditForm";
            this.Load += new EventHandler(this.BaseEditForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.BaseEditForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            ((ISupportInitialize)(this.contextGrid)).EndInit();
            ((ISupportInitialize)(this.cONTEXTBindingSource)).EndInit();
            ((ISupportInitialize)(this.counter1)).EndInit();
            ((ISupportInitialize)(this.fixedParamsGrid)).EndInit();
            ((ISupportInitialize)(this.fIXEDPARAMSBindingSource)).EndInit();
            ((ISupportInitialize)(this.incrementalParamsGrid)).EndInit();
            ((ISupportInitialize)(this.iNCREMENTALPARAMSBindingSource)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
