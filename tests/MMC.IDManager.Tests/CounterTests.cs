/*
 * End-to-end tests of the counters node. Each test seeds or reads the replacement service through
 * its client, then drives the snap-in by selection, menu, double-click and Delete calls.
 * WhileModal scripts the edit dialog and its message boxes. The test then checks both the counters
 * stored by the service and the rows of the result list. Together they cover listing, the New and
 * Modify dialogs with their validation and service errors, and deleting.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IDManager.DataContracts;
using Xunit;

namespace MMC.IDManager.Tests
{
    public class CounterTests : ConsoleTest
    {
        public CounterTests(ConsoleFixture console) : base(console)
        {
        }

        /// <summary>Types a counter into the open edit dialog.</summary>
        private static void Fill(Form dialog, string name, bool blankStep, params IncrementalComponent[] incremental)
        {
            Find<TextBox>(dialog, "ctrlName").Text = name;
            // Mono's grids show rows added to a shown table only once they are bound anew.
            DataGridView[] grids = new[] { "contextGrid", "fixedParamsGrid", "incrementalParamsGrid" }.Select(g => Find<DataGridView>(dialog, g)).ToArray();
            // Keeps each grid's binding so it can be restored after the rows are added.
            object[] sources = grids.Select(g => g.DataSource).ToArray();
            foreach (DataGridView grid in grids) grid.DataSource = null;

            // Rows go straight into the dialog's typed dataset rather than being typed into cells.
            global::Counter.Counter data = ((DALTELIX.IDManager.BaseEditForm)dialog).counter1;
            // Every filled counter gets the company ACME context and the INV- prefix at position
            // 0, like NewCounter.
            data.CONTEXT.AddCONTEXTRow("company", "ACME");
            data.FIXED_PARAMS.AddFIXED_PARAMSRow("prefix", "INV-", 0);
            foreach (IncrementalComponent c in incremental)
            {
                DataRow row = data.INCREMENTAL_PARAMS.AddINCREMENTAL_PARAMSRow(c.Name, (short)c.Step, c.StartValue, c.EndValue, c.CurrentValue, (short)c.Position);
                // Leaves Step empty, to reach the dataset error that
                // NewShowsDataSetErrorForBlankStepAndKeepsDialog expects.
                if (blankStep) row["Step"] = DBNull.Value;
                // A negative current value stands for an empty cell, as in Sequence(5, 100, -1,
                // 0).
                if (c.CurrentValue < 0) row["CurrentValue"] = DBNull.Value;
            }
            // Binding the grids again makes them show the rows just added.
            for (int i = 0; i < grids.Length; i++) grids[i].DataSource = sources[i];
        }

        private static IncrementalComponent Sequence(long start, long end, long current, int position)
        {
            // The name takes the position so that several parts differ, e.g. seq1 and seq2.
            return new IncrementalComponent { Name = "seq" + position, Step = 1, StartValue = start, EndValue = end, CurrentValue = current, Position = position };
        }

        private static Action<Form> Click(string button)
        {
            return dialog => Find<Button>(dialog, button).PerformClick();
        }

        private static Action<Form> Expect(string message, DialogResult answer = DialogResult.OK)
        {
            // Checks the message box text, then answers it, with OK unless told otherwise.
            return box =>
            {
                Assert.Equal(message, MessageText(box));
                box.DialogResult = answer;
            };
        }

        [Fact]
        public void ListShowsServiceCountersWithReferenceHidden()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            console.Service.AddCounter(NewCounter("ORDER", "ACME"));

            snapin.SelectScopeNode(Counters);

            // The first column, HIDDEN, holds each row's reference. The width of 0 checked next
            // keeps it out of sight.
            Assert.Equal(new[] { "HIDDEN", "Name", "Valability Start", "Valability End", "Release ID", "Current Value" },
                snapin.ResultList.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
            Assert.Equal(0, snapin.ResultList.Columns[0].Width);
            Assert.Equal(new[] { "INVOICE", "ORDER" }, ResultColumn(1));
            Assert.Equal(new[] { "INV-001", "INV-001" }, ResultColumn(5));
        }

        [Fact]
        public void ListWithServiceStoppedShowsErrorAndNoRows()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            // The service is killed before the list is read. The only dialog expected is an error
            // box, answered OK, and no rows remain. The next test's Reset restarts the service.
            console.Server.Stop();

            WhileModal(() => snapin.SelectScopeNode(Counters), box => box.DialogResult = DialogResult.OK);

            Assert.Empty(snapin.ResultList.Items);
        }

        [Fact]
        public void NewSavesCounterAndListsItsIdentifier()
        {
            snapin.SelectScopeNode(Counters);

            WhileModal(() => ChooseMenuItem(Counters, "New..."), dialog =>
            {
                // A new counter defaults to valid from January 1 to December 31 of the current
                // year.
                Assert.Equal(new DateTime(DateTime.Now.Year, 1, 1), Find<DateTimePicker>(dialog, "ctrlValabilityStart").Value);
                Assert.Equal(new DateTime(DateTime.Now.Year, 12, 31), Find<DateTimePicker>(dialog, "ctrlValabilityEnd").Value);
                Fill(dialog, "INVOICE", false, Sequence(1, 999, 7, 1));
                Find<Button>(dialog, "buttonSave").PerformClick();
            });

            CounterInfo saved = console.Service.GetCounters(null, null).Single();
            Assert.Equal("INVOICE", saved.Name);
            Assert.Equal("ACME", saved.Context.Single().Value);
            // The prefix INV- followed by the current value 7, padded to the three digits of the
            // end value 999.
            Assert.Equal("INV-007", saved.CurrentValue);
            Assert.Equal(new[] { "INV-007" }, ResultColumn(5));
        }

        [Fact]
        public void IdentifierJoinsPartsByPositionPaddedToEndValue()
        {
            snapin.SelectScopeNode(Counters);

            // The part at position 0 overrides the fixed prefix; a blank current value starts at
            // the start value.
            WhileModal(() => ChooseMenuItem(Counters, "New..."), dialog =>
            {
                Fill(dialog, "INVOICE", false, Sequence(1, 99999, 42, 2), Sequence(5, 100, -1, 0));
                Find<Button>(dialog, "buttonSave").PerformClick();
            });

            // Position 0 has no current value, so it starts at 5, padded to the three digits of
            // 100, giving 005. Position 2 gives 42, padded to the five digits of 99999, giving
            // 00042. Joined in order, they form 00500042.
            Assert.Equal("00500042", console.Service.GetCounters(null, null).Single().CurrentValue);
        }

        [Fact]
        public void NewRefusesEmptyNameMissingIncrementalAndListedDuplicate()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);

            // The first empty Save lists both errors in one box and leaves the dialog open. The
            // second Save names INVOICE with the same context as a listed row and is refused as a
            // duplicate. Cancel then closes the dialog with nothing sent.
            WhileModal(() => ChooseMenuItem(Counters, "New..."),
                dialog => Find<Button>(dialog, "buttonSave").PerformClick(),
                Expect("Name field empty!\nIncremental components not set!\n"),
                dialog =>
                {
                    Fill(dialog, "INVOICE", false, Sequence(1, 999, 1, 1));
                    Find<Button>(dialog, "buttonSave").PerformClick();
                },
                Expect("Another counter with the same name and context exists!\n"),
                Click("buttonCancel"));

            Assert.Single(console.Service.GetCounters(null, null));
            Assert.Single(snapin.ResultList.Items);
        }

        [Fact]
        public void NewShowsDataSetErrorForBlankStepAndKeepsDialog()
        {
            snapin.SelectScopeNode(Counters);

            // A DBNull in Step surfaces as the typed dataset's own message, and the dialog stays
            // open for the Cancel step.
            WhileModal(() => ChooseMenuItem(Counters, "New..."),
                dialog =>
                {
                    Fill(dialog, "INVOICE", true, Sequence(1, 999, 1, 1));
                    Find<Button>(dialog, "buttonSave").PerformClick();
                },
                Expect("The value for column 'Step' in table 'INCREMENTAL_PARAMS' is DBNull."),
                Click("buttonCancel"));

            Assert.Empty(console.Service.GetCounters(null, null));
        }

        [Fact]
        public void LettersInNumberCellShowErrorWithColumnHeader()
        {
            snapin.SelectScopeNode(Counters);

            WhileModal(() => ChooseMenuItem(Counters, "New..."),
                dialog =>
                {
                    Fill(dialog, "INVOICE", false, Sequence(1, 999, 1, 1));
                    DataGridView grid = Find<DataGridView>(dialog, "incrementalParamsGrid");
                    // The cell is picked by the grid column's name, while the message names the
                    // column by its header text, Step.
                    grid.CurrentCell = grid.Rows[0].Cells["stepDataGridViewTextBoxColumn"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "abc";
                    grid.EndEdit();
                },
                Expect("Invalid value in the column: Step"),
                Click("buttonCancel"));
        }

        [Fact]
        public void ServiceRefusalOfNewCounterIsShown()
        {
            snapin.SelectScopeNode(Counters);
            // Added after the list was read, so only the service knows it.
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));

            WhileModal(() => ChooseMenuItem(Counters, "New..."),
                dialog =>
                {
                    Fill(dialog, "INVOICE", false, Sequence(1, 999, 1, 1));
                    Find<Button>(dialog, "buttonSave").PerformClick();
                },
                Expect("A counter named INVOICE with this context exists."),
                Click("buttonCancel"));

            Assert.Single(console.Service.GetCounters(null, null));
            // The refused counter gets no row.
            Assert.Empty(snapin.ResultList.Items);
        }

        [Fact]
        public void ModifySendsEditedCounterAndUpdatesRow()
        {
            int id = console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);
            // Selecting the row makes Modify act on that counter.
            snapin.SelectResultRows(0);

            WhileModal(() => ChooseMenuItem(Counters, "Modify..."), dialog =>
            {
                Assert.Equal("INVOICE", Find<TextBox>(dialog, "ctrlName").Text);
                Find<TextBox>(dialog, "ctrlName").Text = "BILL";
                ((DALTELIX.IDManager.BaseEditForm)dialog).counter1.FIXED_PARAMS[0]["Value"] = "B-";
                Find<Button>(dialog, "buttonSave").PerformClick();
            });

            CounterInfo saved = console.Service.GetCounters(null, null).Single();
            // The same ID shows the counter was changed in place, not added again.
            Assert.Equal(id, saved.ID);
            Assert.Equal("BILL", saved.Name);
            Assert.Equal("B-001", saved.CurrentValue);
            Assert.Equal(new[] { "BILL" }, ResultColumn(1));
            Assert.Equal(new[] { "B-001" }, ResultColumn(5));
        }

        [Fact]
        public void DoubleClickOpensRowInDialog()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);
            snapin.SelectResultRows(0);

            WhileModal(() => snapin.DoubleClickResult(), dialog =>
            {
                Assert.Equal("INVOICE", Find<TextBox>(dialog, "ctrlName").Text);
                // The dialog is loaded from the selected row, including its one incremental part.
                Assert.Equal(1, ((DALTELIX.IDManager.BaseEditForm)dialog).counter1.INCREMENTAL_PARAMS.Rows.Count);
                Find<Button>(dialog, "buttonCancel").PerformClick();
            });
        }

        [Fact]
        public void ModifyOfCounterGoneFromServiceShowsFault()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);
            // Removed on the service after the list was read, so the row remains. Saving then
            // brings back the service's fault, and the dialog stays open.
            console.Service.NullifyCounter("INVOICE", NewCounter("INVOICE", "ACME").Context);
            snapin.SelectResultRows(0);

            WhileModal(() => ChooseMenuItem(Counters, "Modify..."),
                Click("buttonSave"),
                Expect("The counter INVOICE does not exist."),
                Click("buttonCancel"));
        }

        [Fact]
        public void CancelledModifyKeepsCounterThatDeleteSends()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            console.Service.AddCounter(NewCounter("ORDER", "ACME"));
            snapin.SelectScopeNode(Counters);
            snapin.SelectResultRows(0);

            // Renaming INVOICE to ORDER collides with the listed ORDER. After Cancel, the selected
            // row is still INVOICE, and Delete removes that one.
            WhileModal(() => ChooseMenuItem(Counters, "Modify..."),
                dialog =>
                {
                    Find<TextBox>(dialog, "ctrlName").Text = "ORDER";
                    Find<Button>(dialog, "buttonSave").PerformClick();
                },
                Expect("Another counter with the same name and context exists!\n"),
                Click("buttonCancel"));
            WhileModal(() => snapin.DeleteResultRows(), Expect("Are you sure you want to delete selected rows?", DialogResult.Yes));

            Assert.Equal("ORDER", console.Service.GetCounters(null, null).Single().Name);
        }

        [Fact]
        public void DeleteNullifiesSelectedCountersAndRemovesRows()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            console.Service.AddCounter(NewCounter("ORDER", "ACME"));
            snapin.SelectScopeNode(Counters);
            // Both rows are selected, so one confirmation deletes both counters.
            snapin.SelectResultRows(0, 1);

            WhileModal(() => snapin.DeleteResultRows(), Expect("Are you sure you want to delete selected rows?", DialogResult.Yes));

            Assert.Empty(console.Service.GetCounters(null, null));
            Assert.Empty(snapin.ResultList.Items);
        }

        [Fact]
        public void DeleteOfCounterGoneFromServiceStillRemovesRow()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);
            console.Service.NullifyCounter("INVOICE", NewCounter("INVOICE", "ACME").Context);
            snapin.SelectResultRows(0);

            // The confirmation is followed by the service's fault for the missing counter, yet the
            // row is still removed.
            WhileModal(() => snapin.DeleteResultRows(),
                Expect("Are you sure you want to delete selected rows?", DialogResult.Yes),
                Expect("The counter INVOICE does not exist."));

            Assert.Empty(snapin.ResultList.Items);
        }

        [Fact]
        public void DeleteAnsweredNoKeepsRows()
        {
            console.Service.AddCounter(NewCounter("INVOICE", "ACME"));
            snapin.SelectScopeNode(Counters);
            snapin.SelectResultRows(0);

            // Answering No leaves both the service and the list unchanged.
            WhileModal(() => snapin.DeleteResultRows(), Expect("Are you sure you want to delete selected rows?", DialogResult.No));

            Assert.Single(console.Service.GetCounters(null, null));
            Assert.Single(snapin.ResultList.Items);
        }
    }
}
