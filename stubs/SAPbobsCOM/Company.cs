// Stand-in for the ERP client's DI API (COM library SAPbobsCOM): the company object. It connects to the
// company database through ODBC (the same driver and server the framework's HanaConnector uses) and does
// all its work with SQL on that database, so the framework's own queries see the same rows.
using System;
using System.Data.Odbc;

namespace SAPbobsCOM
{
    public interface ICompany
    {
        int Version { get; }
    }

    public class Company : ICompany
    {
        private OdbcConnection connection;
        private int lastErrorCode;
        private string lastErrorDescription = "";

        public string Server { get; set; } = "";
        public string CompanyDB { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public string DbUserName { get; set; } = "";
        public string DbPassword { get; set; } = "";
        public bool UseTrusted { get; set; }
        public bool Connected { get { return connection != null; } }
        /// <summary>The stand-in runs each DI call on its own, so no transaction is ever open.</summary>
        public bool InTransaction { get { return false; } }
        public UserTables UserTables { get { return new UserTables(this); } }

        internal string NewObjectKey { get; set; } = "";

        /// <summary>The company's name, from its administration table.</summary>
        public string CompanyName
        {
            get { return Convert.ToString(Scalar("SELECT \"CompnyName\" FROM \"OADM\"")); }
        }

        /// <summary>The version number the company database records.</summary>
        public int Version
        {
            get { return Convert.ToInt32(Scalar("SELECT \"Version\" FROM \"CINF\"")); }
        }

        /// <summary>The key of the client installation, as the company database records it.</summary>
        public string InstallationKey
        {
            get { return Convert.ToString(Scalar("SELECT \"InstallKey\" FROM \"CINF\"")); }
        }

        /// <summary>
        /// Opens the database and checks the user against the company's users. Returns 0, or -103 when
        /// the database can't be reached and -107 when the user or password is wrong.
        /// </summary>
        public int Connect()
        {
            var builder = new OdbcConnectionStringBuilder();
            builder["DRIVER"] = "{HDBODBC}";
            builder["SERVERNODE"] = Server + ":30015";
            builder["DATABASE"] = CompanyDB;
            builder["UID"] = DbUserName;
            builder["PWD"] = DbPassword;
            var con = new OdbcConnection(builder.ConnectionString);
            try
            {
                con.Open();
            }
            catch (Exception e)
            {
                con.Dispose();
                return SetError(-103, "Failed to connect to the company database: " + e.Message);
            }
            connection = con;
            object users = Scalar("SELECT COUNT(*) FROM \"OUSR\" WHERE \"USER_CODE\" = ? AND \"PASSWORD\" = ?", UserName, Password);
            if (Convert.ToInt32(users) == 0)
            {
                Disconnect();
                return SetError(-107, "Invalid user name or password");
            }
            return SetError(0, "");
        }

        public void Disconnect()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        public object GetBusinessObject(BoObjectTypes objectType)
        {
            switch (objectType)
            {
                case BoObjectTypes.BoRecordset: return new Recordset(this);
                case BoObjectTypes.oUserTables: return new UserTablesMD(this);
                case BoObjectTypes.oUserFields: return new UserFieldsMD(this);
                default: throw new ArgumentException("Object type " + objectType + " is not available");
            }
        }

        public string GetNewObjectKey()
        {
            return NewObjectKey;
        }

        public int GetLastErrorCode()
        {
            return lastErrorCode;
        }

        public string GetLastErrorDescription()
        {
            return lastErrorDescription;
        }

        internal int SetError(int code, string description)
        {
            lastErrorCode = code;
            lastErrorDescription = description;
            return code;
        }

        internal OdbcConnection Open()
        {
            if (connection == null) throw new InvalidOperationException("The company is not connected");
            return connection;
        }

        internal OdbcCommand Command(string sql, params object[] values)
        {
            OdbcCommand cmd = Open().CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
            {
                cmd.Parameters.AddWithValue("?", v ?? DBNull.Value);
            }
            return cmd;
        }

        internal object Scalar(string sql, params object[] values)
        {
            using (OdbcCommand cmd = Command(sql, values)) return cmd.ExecuteScalar();
        }

        internal int Execute(string sql, params object[] values)
        {
            using (OdbcCommand cmd = Command(sql, values)) return cmd.ExecuteNonQuery();
        }

        /// <summary>Runs a DI action, turning a database error into the DI's return code.</summary>
        internal int Try(int failCode, Action action)
        {
            try
            {
                action();
                return SetError(0, "");
            }
            catch (Exception e)
            {
                return SetError(failCode, e.Message);
            }
        }
    }

    public enum BoObjectTypes
    {
        oUserFields = 152,
        oUserTables = 153,
        BoRecordset = 300
    }
}
