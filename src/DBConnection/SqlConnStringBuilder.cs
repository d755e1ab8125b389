using System;
using System.Data.SqlClient;

namespace BelreLio.DBConnection
{
    /// <summary>
    /// Holds MS SQL Server settings, as HanaConnStringBuilder does for HANA, in the SQL client's own
    /// builder. Authentication is kept beside them and is not part of the connection string.
    /// </summary>
    public class SqlConnStringBuilder : ICloneable
    {
        private SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
        private bool auth = true;

        public SqlConnStringBuilder()
        { }
        public SqlConnStringBuilder(string connectionstring)
        {
            this.ConnectionString = connectionstring;
        }

        /// <summary>
        /// Empty when both server and database are empty.
        /// </summary>
        public string ConnectionString
        {
            get { return (Server.Length == 0 && Database.Length == 0) ? "" : builder.ConnectionString; }
            set { builder = new SqlConnectionStringBuilder(value); }
        }
        public string Server
        {
            get { return builder.DataSource; }
            set { builder.DataSource = value; }
        }
        public string Database
        {
            get { return builder.InitialCatalog; }
            set { builder.InitialCatalog = value; }
        }
        public string UserID
        {
            get { return builder.UserID; }
            set { builder.UserID = value; }
        }
        public string Password
        {
            get { return builder.Password; }
            set { builder.Password = value; }
        }
        public bool Authentication
        {
            get { return this.auth; }
            set { this.auth = value; }
        }

        #region ICloneable Members
        public object Clone()
        {
            SqlConnStringBuilder newObject = new SqlConnStringBuilder(builder.ConnectionString);
            newObject.auth = this.auth;
            return newObject;
        }
        #endregion
    }
}
