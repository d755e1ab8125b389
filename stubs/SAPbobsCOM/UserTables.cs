// Stand-in for the ERP client's DI API (COM library SAPbobsCOM): user tables and user fields. Their
// definitions are recorded in the company's OUTB (tables) and CUFD/UFD1 (fields, valid values) and made
// real with DDL, so each user table is a plain table "@NAME" with Code, Name and its U_ fields.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;

namespace SAPbobsCOM
{
    /// <summary>
    /// This stub defines only bott_NoObject. The DI enum also has the master data and document
    /// table types.
    /// </summary>
    public enum BoUTBTableType
    {
        bott_NoObject = 0
    }

    public enum BoFieldTypes
    {
        db_Alpha = 0,
        db_Memo = 1,
        db_Numeric = 2,
        db_Date = 3,
        db_Float = 4
    }

    public enum BoFldSubTypes
    {
        st_None = 0,
        st_Address = 1,
        st_Phone = 2,
        st_Time = 3,
        st_Rate = 4,
        st_Sum = 5,
        st_Price = 6,
        st_Quantity = 7,
        st_Percentage = 8,
        st_Measurement = 9,
        st_Link = 10,
        st_Image = 11
    }

    public enum BoYesNoEnum
    {
        tNO = 0,
        tYES = 1
    }

    /// <summary>The definition of a user table.</summary>
    public class UserTablesMD
    {
        private readonly Company company;

        internal UserTablesMD(Company company)
        {
            this.company = company;
        }

        public string TableName { get; set; } = "";
        public string TableDescription { get; set; } = "";
        public BoUTBTableType TableType { get; set; }

        public bool GetByKey(string tableName)
        {
            using (OdbcCommand cmd = company.Command("SELECT \"TableName\", \"Descr\", \"TblType\" FROM \"OUTB\" WHERE \"TableName\" = ?", tableName))
            using (OdbcDataReader r = cmd.ExecuteReader())
            {
                if (!r.Read()) return false;
                TableName = r.GetString(0);
                TableDescription = r.GetString(1);
                TableType = (BoUTBTableType)Convert.ToInt32(r.GetValue(2));
                return true;
            }
        }

        public int Add()
        {
            return company.Try(-2035, () =>
            {
                company.Execute("INSERT INTO \"OUTB\" (\"TableName\", \"Descr\", \"TblType\") VALUES (?, ?, ?)", TableName, TableDescription, (int)TableType);
                company.Execute("CREATE TABLE \"@" + TableName + "\" (\"Code\" VARCHAR(50) PRIMARY KEY, \"Name\" VARCHAR(100))");
            });
        }

        public int Remove()
        {
            return company.Try(-1, () =>
            {
                company.Execute("DROP TABLE \"@" + TableName + "\"");
                company.Execute("DELETE FROM \"UFD1\" WHERE \"TableID\" = ?", "@" + TableName);
                company.Execute("DELETE FROM \"CUFD\" WHERE \"TableID\" = ?", "@" + TableName);
                company.Execute("DELETE FROM \"OUTB\" WHERE \"TableName\" = ?", TableName);
            });
        }
    }

    /// <summary>The definition of a user field, on a user table (recorded as @NAME) or on a system table.</summary>
    public class UserFieldsMD
    {
        private readonly Company company;
        private string tableId = "";
        private int fieldId = -1;

        internal UserFieldsMD(Company company)
        {
            this.company = company;
            ValidValues = new ValidValues();
        }

        public string TableName { get; set; } = "";
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public BoFieldTypes Type { get; set; }
        public BoFldSubTypes SubType { get; set; }
        public int EditSize { get; set; }
        public BoYesNoEnum Mandatory { get; set; }
        public string DefaultValue { get; set; }
        public string LinkedTable { get; set; }
        public ValidValues ValidValues { get; private set; }

        public bool GetByKey(string tableName, int fieldID)
        {
            using (OdbcCommand cmd = company.Command("SELECT \"AliasID\", \"Descr\", \"TypeID\", \"EditType\", \"EditSize\" FROM \"CUFD\" WHERE \"TableID\" = ? AND \"FieldID\" = ?", tableName, fieldID))
            using (OdbcDataReader r = cmd.ExecuteReader())
            {
                if (!r.Read()) return false;
                tableId = tableName;
                fieldId = fieldID;
                TableName = tableName.TrimStart('@');
                Name = r.GetString(0);
                Description = r.GetString(1);
                Type = (BoFieldTypes)Convert.ToInt32(r.GetValue(2));
                SubType = (BoFldSubTypes)Convert.ToInt32(r.GetValue(3));
                EditSize = Convert.ToInt32(r.GetValue(4));
                return true;
            }
        }

        /// <summary>Adds the column U_Name to the table and records the field and its valid values.</summary>
        public int Add()
        {
            string table = Convert.ToInt32(company.Scalar("SELECT COUNT(*) FROM \"OUTB\" WHERE \"TableName\" = ?", TableName)) > 0 ? "@" + TableName : TableName;
            return company.Try(-1, () =>
            {
                int id = Convert.ToInt32(company.Scalar("SELECT COALESCE(MAX(\"FieldID\") + 1, 0) FROM \"CUFD\" WHERE \"TableID\" = ?", table));
                company.Execute("ALTER TABLE \"" + table + "\" ADD \"U_" + Name + "\" " + SqlType());
                company.Execute("INSERT INTO \"CUFD\" (\"TableID\", \"FieldID\", \"AliasID\", \"Descr\", \"TypeID\", \"EditType\", \"EditSize\", \"Dflt\", \"NotNull\", \"RTable\") VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                    table, id, Name, Description, (int)Type, (int)SubType, EditSize, DefaultValue, Mandatory == BoYesNoEnum.tYES ? "Y" : "N", LinkedTable);
                for (int i = 0; i < ValidValues.Entries.Count; i++)
                {
                    company.Execute("INSERT INTO \"UFD1\" (\"TableID\", \"FieldID\", \"IndexID\", \"FldValue\", \"Descr\") VALUES (?, ?, ?, ?, ?)",
                        table, id, i, ValidValues.Entries[i].Key, ValidValues.Entries[i].Value);
                }
            });
        }

        public int Remove()
        {
            if (fieldId < 0) return company.SetError(-1, "No field loaded");
            return company.Try(-1, () =>
            {
                company.Execute("ALTER TABLE \"" + tableId + "\" DROP COLUMN \"U_" + Name + "\"");
                company.Execute("DELETE FROM \"UFD1\" WHERE \"TableID\" = ? AND \"FieldID\" = ?", tableId, fieldId);
                company.Execute("DELETE FROM \"CUFD\" WHERE \"TableID\" = ? AND \"FieldID\" = ?", tableId, fieldId);
            });
        }

        private string SqlType()
        {
            switch (Type)
            {
                case BoFieldTypes.db_Memo: return "TEXT";
                case BoFieldTypes.db_Numeric: return "INTEGER";
                case BoFieldTypes.db_Date: return SubType == BoFldSubTypes.st_Time ? "INTEGER" : "TIMESTAMP";
                case BoFieldTypes.db_Float: return "DECIMAL(21,6)";
                default: return "VARCHAR(" + Math.Max(EditSize, 1) + ")";
            }
        }
    }

    /// <summary>The valid values of a user field being defined: set Value and Description, then Add.</summary>
    public class ValidValues
    {
        internal readonly List<KeyValuePair<string, string>> Entries = new List<KeyValuePair<string, string>>();

        public string Value { get; set; } = "";
        public string Description { get; set; } = "";

        public void Add()
        {
            Entries.Add(new KeyValuePair<string, string>(Value, Description));
        }
    }

    public class UserTables
    {
        private readonly Company company;

        internal UserTables(Company company)
        {
            this.company = company;
        }

        public UserTable Item(object index)
        {
            return new UserTable(company, Convert.ToString(index));
        }
    }

    /// <summary>One record of a user table: Code, Name and its U_ fields.</summary>
    public class UserTable
    {
        private readonly Company company;
        private readonly string table;
        private readonly DataTable record = new DataTable();

        internal UserTable(Company company, string tableName)
        {
            this.company = company;
            table = "@" + tableName;
            using (OdbcCommand cmd = company.Command("SELECT * FROM \"" + table + "\" WHERE 1 = 0"))
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(cmd))
            {
                adapter.Fill(record);
            }
            record.Rows.Add(record.NewRow());
            UserFields = new UserFields(new Fields(record, () => record.Rows[0]));
        }

        public string Code
        {
            get { return Convert.ToString(record.Rows[0]["Code"]); }
            set { record.Rows[0]["Code"] = value; }
        }

        public string Name
        {
            get { return Convert.ToString(record.Rows[0]["Name"]); }
            set { record.Rows[0]["Name"] = value; }
        }

        public UserFields UserFields { get; private set; }

        public bool GetByKey(string code)
        {
            DataTable found = new DataTable();
            using (OdbcCommand cmd = company.Command("SELECT * FROM \"" + table + "\" WHERE \"Code\" = ?", code))
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(cmd))
            {
                adapter.Fill(found);
            }
            if (found.Rows.Count == 0) return false;
            record.Rows[0].ItemArray = found.Rows[0].ItemArray;
            return true;
        }

        public int Add()
        {
            List<DataColumn> columns = record.Columns.Cast<DataColumn>().ToList();
            string sql = "INSERT INTO \"" + table + "\" (" + string.Join(", ", columns.Select(c => "\"" + c.ColumnName + "\""))
                + ") VALUES (" + string.Join(", ", columns.Select(c => "?")) + ")";
            int res = company.Try(-1, () => company.Execute(sql, record.Rows[0].ItemArray));
            if (res == 0) company.NewObjectKey = Code;
            return res;
        }

        public int Update()
        {
            List<DataColumn> columns = record.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "Code").ToList();
            string sql = "UPDATE \"" + table + "\" SET " + string.Join(", ", columns.Select(c => "\"" + c.ColumnName + "\" = ?")) + " WHERE \"Code\" = ?";
            object[] values = columns.Select(c => record.Rows[0][c]).Concat(new object[] { Code }).ToArray();
            return company.Try(-1, () => { if (company.Execute(sql, values) == 0) throw new InvalidOperationException("No matching records found"); });
        }
    }

    public class UserFields
    {
        internal UserFields(Fields fields)
        {
            Fields = fields;
        }

        public Fields Fields { get; private set; }
    }
}
