// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): a form's user data sources, DB data
// sources and data tables. DB data sources take their fields from the table in the company database;
// data tables run their queries there.
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>Numbers as the framework's UserDatasource.DataType.</summary>
    public enum BoDataType
    {
        dt_LONG_NUMBER = 0,
        dt_SHORT_NUMBER = 1,
        dt_QUANTITY = 2,
        dt_PRICE = 3,
        dt_RATE = 4,
        dt_MEASURE = 5,
        dt_SUM = 6,
        dt_PERCENT = 7,
        dt_LONG_TEXT = 8,
        dt_SHORT_TEXT = 9,
        dt_DATE = 10
    }

    /// <summary>Numbers as the framework's SystemDatasource.FieldsType and DataColumn.DataColumnTypes.</summary>
    public enum BoFieldsType
    {
        ft_NotDefined = 0,
        ft_AlphaNumeric = 1,
        ft_Integer = 2,
        ft_Text = 3,
        ft_Date = 4,
        ft_Float = 5,
        ft_ShortNumber = 6,
        ft_Quantity = 7,
        ft_Price = 8,
        ft_Rate = 9,
        ft_Measure = 10,
        ft_Sum = 11,
        ft_Percent = 12
    }

    public class UserDataSources
    {
        private readonly List<UserDataSource> sources = new List<UserDataSource>();

        public int Count { get { return sources.Count; } }

        public UserDataSource Item(object Index)
        {
            return Lookup.Item(sources, Index, s => s.UID, "DataSource");
        }

        /// <summary>
        /// Internal in this stub, so only the stub's own form loading can add a user data source;
        /// in the UI API, UserDataSources.Add is public, and add-on code calls it itself with an
        /// ID, a data type and a length.
        /// </summary>
        internal UserDataSource Add(string uid, BoDataType type, int length)
        {
            var ds = new UserDataSource { UID = uid, DataType = type, Length = length };
            sources.Add(ds);
            return ds;
        }
    }

    public class UserDataSource
    {
        private string value = "";

        public string UID { get; internal set; }
        public BoDataType DataType { get; internal set; }
        public int Length { get; internal set; }

        /// <summary>The value; text longer than the data source's length is refused.</summary>
        public string ValueEx
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (Length > 0 && v.Length > Length) throw new ArgumentException("Value too long for data source " + UID);
                this.value = v;
            }
        }

        public string Value
        {
            get { return ValueEx; }
            set { ValueEx = value; }
        }
    }

    public class DBDataSources
    {
        private readonly Form form;
        private readonly List<DBDataSource> sources = new List<DBDataSource>();

        internal DBDataSources(Form form)
        {
            this.form = form;
        }

        public int Count { get { return sources.Count; } }

        public DBDataSource Item(object Index)
        {
            return Lookup.Item(sources, Index, s => s.TableName, "DataSource");
        }

        /// <summary>
        /// Internal in this stub, so only the stub's own form loading can add a DB data source; in
        /// the UI API, DBDataSources.Add is public, and add-on code calls it with a table name.
        /// </summary>
        internal DBDataSource Add(string tableName)
        {
            var ds = new DBDataSource(tableName, Query.Schema(form.Application, "SELECT * FROM \"" + tableName + "\" WHERE 1 = 0"));
            sources.Add(ds);
            return ds;
        }
    }

    /// <summary>Records of one table, held on the form; the fields are the table's columns.</summary>
    public class DBDataSource
    {
        private readonly System.Data.DataTable records;

        internal DBDataSource(string tableName, System.Data.DataTable schema)
        {
            TableName = tableName;
            records = schema;
            Fields = new Fields(records);
        }

        public string TableName { get; private set; }
        public Fields Fields { get; private set; }
        public int Size { get { return records.Rows.Count; } }
        public int Offset { get; set; }

        public string GetValue(object Index, int RecordNumber)
        {
            return Query.Format(records.Rows[RecordNumber][Column(Index)]);
        }

        public void SetValue(object Index, int RecordNumber, string NewVal)
        {
            System.Data.DataColumn column = Column(Index);
            records.Rows[RecordNumber][column] = Query.Parse(NewVal, column.DataType);
        }

        public void InsertRecord(int RecordNumber)
        {
            records.Rows.InsertAt(records.NewRow(), Math.Min(RecordNumber, records.Rows.Count));
        }

        public void RemoveRecord(int RecordNumber)
        {
            records.Rows.RemoveAt(RecordNumber);
        }

        public void Clear()
        {
            records.Rows.Clear();
            Offset = 0;
        }

        private System.Data.DataColumn Column(object index)
        {
            System.Data.DataColumn c = index is string ? records.Columns[(string)index] : records.Columns[Convert.ToInt32(index)];
            if (c == null) throw new ArgumentException("Field - Not found " + index);
            return c;
        }
    }

    public class Fields : System.Collections.IEnumerable
    {
        private readonly System.Data.DataTable table;

        internal Fields(System.Data.DataTable table)
        {
            this.table = table;
        }

        public int Count { get { return table.Columns.Count; } }

        public Field Item(object Index)
        {
            System.Data.DataColumn c = Index is string ? table.Columns[(string)Index] : table.Columns[Convert.ToInt32(Index)];
            if (c == null) throw new ArgumentException("Field - Not found " + Index);
            return new Field(c);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return table.Columns.Cast<System.Data.DataColumn>().Select(c => new Field(c)).GetEnumerator();
        }
    }

    public class Field
    {
        private readonly System.Data.DataColumn column;

        internal Field(System.Data.DataColumn column)
        {
            this.column = column;
        }

        public string Name { get { return column.ColumnName; } }
        public BoFieldsType Type { get { return Query.TypeOf(column); } }
        public int Size { get { return column.MaxLength > 0 ? column.MaxLength : 0; } }
    }

    public class DataTables
    {
        private readonly Form form;
        private readonly List<DataTable> tables = new List<DataTable>();

        internal DataTables(Form form)
        {
            this.form = form;
        }

        public int Count { get { return tables.Count; } }

        public DataTable Item(object Index)
        {
            return Lookup.Item(tables, Index, t => t.UniqueID, "DataTable");
        }

        public DataTable Add(string UID)
        {
            if (tables.Any(d => d.UniqueID == UID)) throw new ArgumentException("DataTable - Already exists " + UID);
            var t = new DataTable(form.Application, UID);
            tables.Add(t);
            return t;
        }
    }

    /// <summary>A table of values on a form, filled by code or by a query on the company database.</summary>
    public class DataTable
    {
        private readonly Application application;
        private System.Data.DataTable data = new System.Data.DataTable();

        internal DataTable(Application application, string uid)
        {
            this.application = application;
            UniqueID = uid;
        }

        public string UniqueID { get; private set; }
        public DataColumns Columns { get { return new DataColumns(this); } }
        public DataRows Rows { get { return new DataRows(this); } }

        internal System.Data.DataTable Data { get { return data; } }

        public void ExecuteQuery(string Query)
        {
            data = SAPbouiCOM.Query.Run(application, Query);
        }

        public object GetValue(object Column, int rowIndex)
        {
            object v = data.Rows[rowIndex][Col(Column)];
            return v is DBNull ? "" : v;
        }

        public void SetValue(object Column, int rowIndex, object Value)
        {
            System.Data.DataColumn c = Col(Column);
            data.Rows[rowIndex][c] = Value is string ? SAPbouiCOM.Query.Parse((string)Value, c.DataType) : Convert.ChangeType(Value, c.DataType, CultureInfo.InvariantCulture);
        }

        public void Clear()
        {
            data = new System.Data.DataTable();
        }

        public void CopyFrom(DataTable source)
        {
            data = source.data.Copy();
        }

        /// <summary>The table as XML: its columns with type and size, then its rows.</summary>
        public string GetAsXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DataTable");
            root.SetAttribute("Uid", UniqueID);
            doc.AppendChild(root);
            XmlElement columns = doc.CreateElement("Columns");
            root.AppendChild(columns);
            foreach (System.Data.DataColumn c in data.Columns)
            {
                XmlElement col = doc.CreateElement("Column");
                col.SetAttribute("Uid", c.ColumnName);
                col.SetAttribute("Type", ((int)SAPbouiCOM.Query.TypeOf(c)).ToString());
                col.SetAttribute("MaxLength", Math.Max(c.MaxLength, 0).ToString());
                columns.AppendChild(col);
            }
            XmlElement rows = doc.CreateElement("Rows");
            root.AppendChild(rows);
            foreach (System.Data.DataRow r in data.Rows)
            {
                XmlElement row = doc.CreateElement("Row");
                foreach (System.Data.DataColumn c in data.Columns)
                {
                    XmlElement cell = doc.CreateElement("Cell");
                    cell.SetAttribute("ColumnUid", c.ColumnName);
                    cell.SetAttribute("Value", SAPbouiCOM.Query.Format(r[c]));
                    row.AppendChild(cell);
                }
                rows.AppendChild(row);
            }
            return doc.OuterXml;
        }

        public void LoadFromXML(string XmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(XmlData);
            data = new System.Data.DataTable();
            foreach (XmlElement col in doc.SelectNodes("/DataTable/Columns/Column"))
            {
                DataColumns.AddColumn(data, col.GetAttribute("Uid"), (BoFieldsType)int.Parse(col.GetAttribute("Type")), int.Parse(col.GetAttribute("MaxLength")));
            }
            foreach (XmlElement row in doc.SelectNodes("/DataTable/Rows/Row"))
            {
                System.Data.DataRow r = data.NewRow();
                foreach (XmlElement cell in row.SelectNodes("Cell"))
                {
                    System.Data.DataColumn c = data.Columns[cell.GetAttribute("ColumnUid")];
                    r[c] = SAPbouiCOM.Query.Parse(cell.GetAttribute("Value"), c.DataType);
                }
                data.Rows.Add(r);
            }
        }

        internal System.Data.DataColumn Col(object column)
        {
            System.Data.DataColumn c = column is string ? data.Columns[(string)column] : data.Columns[Convert.ToInt32(column)];
            if (c == null) throw new ArgumentException("DataTable - Column not found " + column);
            return c;
        }
    }

    public class DataColumns
    {
        private readonly DataTable table;

        internal DataColumns(DataTable table)
        {
            this.table = table;
        }

        public int Count { get { return table.Data.Columns.Count; } }

        public DataColumn Item(object Index)
        {
            return new DataColumn(table, table.Col(Index));
        }

        public DataColumn Add(string UID, BoFieldsType ColFieldType, int MaxLength = 0)
        {
            return new DataColumn(table, AddColumn(table.Data, UID, ColFieldType, MaxLength));
        }

        public void Remove(object Index)
        {
            table.Data.Columns.Remove(table.Col(Index));
        }

        internal static System.Data.DataColumn AddColumn(System.Data.DataTable data, string uid, BoFieldsType type, int maxLength)
        {
            System.Type t;
            switch (type)
            {
                case BoFieldsType.ft_Integer:
                case BoFieldsType.ft_ShortNumber: t = typeof(int); break;
                case BoFieldsType.ft_Date: t = typeof(DateTime); break;
                case BoFieldsType.ft_Float:
                case BoFieldsType.ft_Quantity:
                case BoFieldsType.ft_Price:
                case BoFieldsType.ft_Rate:
                case BoFieldsType.ft_Measure:
                case BoFieldsType.ft_Sum:
                case BoFieldsType.ft_Percent: t = typeof(decimal); break;
                default: t = typeof(string); break;
            }
            System.Data.DataColumn c = data.Columns.Add(uid, t);
            if (t == typeof(string) && type == BoFieldsType.ft_AlphaNumeric && maxLength > 0) c.MaxLength = maxLength;
            return c;
        }
    }

    public class DataColumn
    {
        private readonly DataTable table;
        private readonly System.Data.DataColumn column;

        internal DataColumn(DataTable table, System.Data.DataColumn column)
        {
            this.table = table;
            this.column = column;
        }

        public string Name { get { return column.ColumnName; } }
        public BoFieldsType Type { get { return Query.TypeOf(column); } }
        public int MaxLength { get { return column.MaxLength > 0 ? column.MaxLength : 0; } }
        public DataCells Cells { get { return new DataCells(table, column); } }
    }

    public class DataCells
    {
        private readonly DataTable table;
        private readonly System.Data.DataColumn column;

        internal DataCells(DataTable table, System.Data.DataColumn column)
        {
            this.table = table;
            this.column = column;
        }

        public int Count { get { return table.Data.Rows.Count; } }

        public DataCell Item(object Index)
        {
            return new DataCell(table, column, Convert.ToInt32(Index));
        }
    }

    public class DataCell
    {
        private readonly DataTable table;
        private readonly System.Data.DataColumn column;
        private readonly int row;

        internal DataCell(DataTable table, System.Data.DataColumn column, int row)
        {
            this.table = table;
            this.column = column;
            this.row = row;
        }

        public object Value
        {
            get { return table.GetValue(column.ColumnName, row); }
            set { table.SetValue(column.ColumnName, row, value); }
        }
    }

    public class DataRows
    {
        private readonly DataTable table;

        internal DataRows(DataTable table)
        {
            this.table = table;
        }

        public int Count { get { return table.Data.Rows.Count; } }

        /// <summary>The current row.</summary>
        public int Offset { get; set; }

        public void Add(int Count = 1)
        {
            for (int i = 0; i < Count; i++) table.Data.Rows.Add(table.Data.NewRow());
        }

        public void Remove(int RowIndex)
        {
            table.Data.Rows.RemoveAt(RowIndex);
        }

        public void Clear()
        {
            table.Data.Rows.Clear();
        }
    }

    /// <summary>Runs the UI's queries on the company database and converts between stored values and the UI's strings.</summary>
    internal static class Query
    {
        /// <summary>The rows of a query, in columns that keep the database's types and sizes.</summary>
        internal static System.Data.DataTable Run(Application application, string sql)
        {
            System.Data.DataTable result = Schema(application, sql);
            using (OdbcCommand cmd = application.Database.Command(sql))
            using (var adapter = new OdbcDataAdapter(cmd))
            {
                adapter.Fill(result);
            }
            return result;
        }

        /// <summary>The columns of a query, free to take any value.</summary>
        internal static System.Data.DataTable Schema(Application application, string sql)
        {
            var result = new System.Data.DataTable();
            using (OdbcCommand cmd = application.Database.Command(sql))
            using (var adapter = new OdbcDataAdapter(cmd))
            {
                adapter.FillSchema(result, System.Data.SchemaType.Source);
            }
            result.PrimaryKey = new System.Data.DataColumn[0];
            foreach (System.Data.DataColumn c in result.Columns)
            {
                c.AllowDBNull = true;
                c.Unique = false;
                c.ReadOnly = false;
            }
            return result;
        }

        internal static BoFieldsType TypeOf(System.Data.DataColumn c)
        {
            Type t = c.DataType;
            if (t == typeof(DateTime)) return BoFieldsType.ft_Date;
            if (t == typeof(int) || t == typeof(short) || t == typeof(long)) return BoFieldsType.ft_Integer;
            if (t == typeof(decimal) || t == typeof(double) || t == typeof(float)) return BoFieldsType.ft_Float;
            return c.MaxLength > 0 && c.MaxLength <= 254 ? BoFieldsType.ft_AlphaNumeric : BoFieldsType.ft_Text;
        }

        /// <summary>The UI's string form: dates as yyyyMMdd, numbers invariant, null as "".</summary>
        internal static string Format(object value)
        {
            if (value == null || value is DBNull) return "";
            if (value is DateTime) return ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static object Parse(string value, Type type)
        {
            if (string.IsNullOrEmpty(value)) return type == typeof(string) ? (object)(value ?? "") : DBNull.Value;
            if (type == typeof(DateTime)) return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
