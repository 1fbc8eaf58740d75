/*
 * Builds by hand a typed DataSet of three tables that share one generic base. The base adds an
 * auto-increment short ID as the first column, a typed row indexer and AddRow. Each subclass adds
 * its own columns and makes DataTable create its row class through GetRowType and
 * NewRowFromBuilder. Rows are made with NewRow and filled as an item array whose first slot is
 * left null, so that ID numbers itself. They are read back through getters that throw on DBNull.
 */
using System;
using System.Data;

namespace Counter
{
    /// <summary>
    /// Typed data set of the counter edit dialog: the context pairs, the fixed and the incremental
    /// components of one counter. ID auto-increments for rows typed into the grids and is no key.
    /// </summary>
    public class Counter : DataSet
    {
        public Counter()
        {
            DataSetName = "Counter";
            CONTEXT = new CONTEXTDataTable();
            FIXED_PARAMS = new FIXED_PARAMSDataTable();
            INCREMENTAL_PARAMS = new INCREMENTAL_PARAMSDataTable();
            Tables.Add(CONTEXT);
            Tables.Add(FIXED_PARAMS);
            Tables.Add(INCREMENTAL_PARAMS);
        }

        public CONTEXTDataTable CONTEXT { get; private set; }
        public FIXED_PARAMSDataTable FIXED_PARAMS { get; private set; }
        public INCREMENTAL_PARAMSDataTable INCREMENTAL_PARAMS { get; private set; }

        public abstract class CounterDataTable<TRow> : DataTable where TRow : DataRow
        {
            protected CounterDataTable(string tableName) : base(tableName)
            {
                // With the default seed 0 and step 1, the rows are numbered 0, 1, 2 and so on. The
                // column is no primary key and has no unique constraint, so an ID set by hand may
                // repeat.
                DataColumn id = Columns.Add("ID", typeof(short));
                id.AutoIncrement = true;
            }

            public TRow this[int index]
            {
                // The cast holds because each of the three tables creates its rows as TRow through
                // NewRowFromBuilder. An index out of range throws from Rows.
                get { return (TRow)Rows[index]; }
            }

            /// <summary>Adds a row of these values after the ID, which auto-increments.</summary>
            protected TRow AddRow(params object[] values)
            {
                // NewRow builds the row through NewRowFromBuilder, so it is already the subclass
                // row. It stays detached until Rows.Add.
                TRow row = (TRow)NewRow();
                // Slot 0 stays null so that ItemArray leaves the generated ID in place. The values
                // shift one place right and must follow the subclass's column order after ID. For
                // example, AddFIXED_PARAMSRow("A", "x", 2) gives {null, "A", "x", 2}. More values
                // than columns, or a value of the wrong type, throws from ItemArray.
                object[] items = new object[values.Length + 1];
                values.CopyTo(items, 1);
                row.ItemArray = items;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// This must name the class that each subclass's NewRowFromBuilder creates, or the
            /// casts to TRow fail.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }
        }

        public class CONTEXTDataTable : CounterDataTable<CONTEXTRow>
        {
            public CONTEXTDataTable() : base("CONTEXT")
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("Value", typeof(string));
            }

            public CONTEXTRow AddCONTEXTRow(string Name, string Value)
            {
                return AddRow(Name, Value);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CONTEXTRow(builder);
            }
        }

        public class FIXED_PARAMSDataTable : CounterDataTable<FIXED_PARAMSRow>
        {
            public FIXED_PARAMSDataTable() : base("FIXED_PARAMS")
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("Value", typeof(string));
                Columns.Add("Position", typeof(short));
            }

            public FIXED_PARAMSRow AddFIXED_PARAMSRow(string Name, string Value, short Position)
            {
                return AddRow(Name, Value, Position);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FIXED_PARAMSRow(builder);
            }
        }

        public class INCREMENTAL_PARAMSDataTable : CounterDataTable<INCREMENTAL_PARAMSRow>
        {
            public INCREMENTAL_PARAMSDataTable() : base("INCREMENTAL_PARAMS")
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("Step", typeof(short));
                Columns.Add("StartValue", typeof(long));
                Columns.Add("EndValue", typeof(long));
                Columns.Add("CurrentValue", typeof(long));
                Columns.Add("Position", typeof(short));
            }

            /// <summary>
            /// Step and Position are short while the three values are long. CurrentValue may be
            /// left as DBNull, and IsCurrentValueNull tests for that before the getter would throw.
            /// </summary>
            public INCREMENTAL_PARAMSRow AddINCREMENTAL_PARAMSRow(string Name, short Step, long StartValue, long EndValue, long CurrentValue, short Position)
            {
                return AddRow(Name, Step, StartValue, EndValue, CurrentValue, Position);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new INCREMENTAL_PARAMSRow(builder);
            }
        }

        public class CounterRow : DataRow
        {
            internal CounterRow(DataRowBuilder builder) : base(builder)
            {
            }

            public short ID
            {
                get { return Get<short>("ID"); }
                set { this["ID"] = value; }
            }

            public string Name
            {
                // This sits on the base row because all three tables add a Name column.
                get { return Get<string>("Name"); }
            }

            /// <summary>A typed getter of an empty cell throws, as a generated data set does.</summary>
            protected T Get<T>(string column)
            {
                if (IsNull(column))
                    throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
                // The cast unboxes, so T must be the column's exact type. For example,
                // Get<int>("Position") on the short column throws InvalidCastException.
                return (T)this[column];
            }
        }

        public class CONTEXTRow : CounterRow
        {
            internal CONTEXTRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Value
            {
                get { return Get<string>("Value"); }
            }
        }

        public class FIXED_PARAMSRow : CounterRow
        {
            internal FIXED_PARAMSRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Value
            {
                get { return Get<string>("Value"); }
            }

            public short Position
            {
                get { return Get<short>("Position"); }
            }
        }

        public class INCREMENTAL_PARAMSRow : CounterRow
        {
            internal INCREMENTAL_PARAMSRow(DataRowBuilder builder) : base(builder)
            {
            }

            public short Step
            {
                get { return Get<short>("Step"); }
            }

            public long StartValue
            {
                get { return Get<long>("StartValue"); }
            }

            public long EndValue
            {
                get { return Get<long>("EndValue"); }
            }

            public long CurrentValue
            {
                get { return Get<long>("CurrentValue"); }
            }

            public short Position
            {
                get { return Get<short>("Position"); }
            }

            public bool IsCurrentValueNull()
            {
                return IsNull("CurrentValue");
            }
        }
    }
}
