using System;

namespace BelreLio.DBConnection
{
    /// <summary>
    /// Holds MS SQL Server settings, as HanaConnStringBuilder does for HANA. Authentication is
    /// neither written into nor parsed from the connection string.
    /// </summary>
    public class SqlConnStringBuilder : ICloneable
    {
        public SqlConnStringBuilder()
        { }
        public SqlConnStringBuilder(string connectionstring)
        {
            this.ConnectionString = connectionstring;
        }
        public string ConnectionString
        {
            get
            {
                // Empty when both server and database are empty, e.g. server "sql01" and database
                // "SBODEMO" give "Data Source=sql01;Initial Catalog=SBODEMO;".
                if (server.Length == 0 && database.Length == 0) return "";
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                if (server.Length > 0) result.Append("Data Source=").Append(server).Append(";");
                if (database.Length > 0) result.Append("Initial Catalog=").Append(database).Append(";");
                if (user.Length > 0) result.Append("User ID=").Append(user).Append(";");
                if (password.Length > 0) result.Append("Password=").Append(password).Append(";");
                return result.ToString();
            }
            set
            {
                // A key that is missing yields "", so unmatched parts are cleared.
                this.server = parseServer.Match(value).Groups["server"].Value;
                this.database = parseDatabase.Match(value).Groups["database"].Value;
                this.user = parseUser.Match(value).Groups["user"].Value;
                this.password = parsePassword.Match(value).Groups["password"].Value;
            }
        }
        static System.Text.RegularExpressions.Regex parseServer = new System.Text.RegularExpressions.Regex("(?i:(Data Source=(?<server>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parseDatabase = new System.Text.RegularExpressions.Regex("(?i:(Initial Catalog=(?<database>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parsePassword = new System.Text.RegularExpressions.Regex("(?i:(Password=(?<password>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parseUser = new System.Text.RegularExpressions.Regex("(?i:(User ID=(?<user>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        string server = "";
        string database = "";
        string user = "";
        string password = "";
        bool auth = true;

        public string Server
        {
            get
            {
                return this.server;
            }
            set
            {
                this.server = value;
            }
        }
        public string Database
        {
            get
            {
                return this.database;
            }
            set
            {
                this.database = value;
            }
        }
        public string UserID
        {
            get
            {
                return this.user;
            }
            set
            {
                this.user = value;
            }
        }
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }
        public bool Authentication
        {
            get { return this.auth; }
            set
            {
                this.auth = value;
            }
        }

        #region ICloneable Members
        /// <summary>
        /// Copies all five settings, including Authentication, into a new instance.
        /// </summary>
        public object Clone()
        {
            SqlConnStringBuilder newObject = new SqlConnStringBuilder();
            newObject.auth = this.auth;
            newObject.database = this.database.Clone().ToString();
            newObject.password = this.password.Clone().ToString();
            newObject.server = this.server.Clone().ToString();
            newObject.user = this.user.Clone().ToString();
            return newObject;
        }
        #endregion
    }
}
