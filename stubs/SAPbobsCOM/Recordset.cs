// Stand-in for the ERP client's DI API (COM library SAPbobsCOM): the recordset, which runs a query on
// the company database and walks its rows.
using System;
using System.Data;
using System.Data.Odbc;

namespace SAPbobsCOM
{
    public class Recordset
    {
        private readonly Company company;
        private DataTable table = new DataTable();
        private int position;

        internal Recordset(Company company)
        {
            this.company = company;
        }

        public int RecordCount { get { return table.Rows.Count; } }
        public bool EoF { get { return position >= table.Rows.Count; } }
        public Fields Fields { get { return new Fields(table, () => EoF ? null : table.Rows[position]); } }

        /// <summary>Runs the query and moves to its first row. A database error is thrown, as the DI does.</summary>
        public void DoQuery(string queryStr)
        {
            DataTable result = new DataTable();
            using (OdbcCommand cmd = company.Command(queryStr))
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(cmd))
            {
                adapter.Fill(result);
            }
            table = result;
            position = 0;
        }

        public void MoveFirst()
        {
            position = 0;
        }

        public void MoveNext()
        {
            if (position < table.Rows.Count) position++;
        }
    }

    /// <summary>The fields of a recordset's current row, or of a user table's record.</summary>
    public class Fields
    {
        private readonly DataTable table;
        private readonly Func<DataRow> row;

        internal Fields(DataTable table, Func<DataRow> row)
        {
            this.table = table;
            this.row = row;
        }

        public int Count { get { return table.Columns.Count; } }

        /// <summary>A field by its position or by its name (case-insensitive).</summary>
        public Field Item(object index)
        {
            DataColumn column = index is string ? table.Columns[(string)index] : table.Columns[Convert.ToInt32(index)];
            if (column == null) throw new ArgumentException("Field " + index + " not found");
            return new Field(column, row);
        }
    }

    public class Field
    {
        private readonly DataColumn column;
        private readonly Func<DataRow> row;

        internal Field(DataColumn column, Func<DataRow> row)
        {
            this.column = column;
            this.row = row;
        }

        public string Name { get { return column.ColumnName; } }

        public BoFieldTypes Type
        {
            get
            {
                Type t = column.DataType;
                if (t == typeof(DateTime)) return BoFieldTypes.db_Date;
                if (t == typeof(int) || t == typeof(short) || t == typeof(long)) return BoFieldTypes.db_Numeric;
                if (t == typeof(decimal) || t == typeof(double) || t == typeof(float)) return BoFieldTypes.db_Float;
                return column.MaxLength > 0 && column.MaxLength <= 254 ? BoFieldTypes.db_Alpha : BoFieldTypes.db_Memo;
            }
        }

        /// <summary>
        /// The value of the current row; with no row or a null value, the empty value of the field's
        /// type ("" or 0), as the DI gives it. Numbers come as int or double.
        /// </summary>
        public object Value
        {
            get
            {
                DataRow r = row();
                object v = r == null ? DBNull.Value : r[column];
                switch (Type)
                {
                    case BoFieldTypes.db_Numeric: return v is DBNull ? 0 : Convert.ToInt32(v);
                    case BoFieldTypes.db_Float: return v is DBNull ? 0d : Convert.ToDouble(v);
                    case BoFieldTypes.db_Date: return v is DBNull ? (object)DateTime.MinValue : v;
                    default: return v is DBNull ? "" : Convert.ToString(v);
                }
            }
            set
            {
                DataRow r = row();
                if (r == null) throw new InvalidOperationException("No current record");
                // "" is the empty value of every field type, as the DI takes it
                bool empty = value == null || (value as string == "" && column.DataType != typeof(string));
                r[column] = empty ? DBNull.Value : Convert.ChangeType(value, column.DataType);
            }
        }
    }
}
