using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using BelreLio.DBConnection;
using BelreLio.Messaging;

namespace BelreLio
{
    /// <summary>
    /// The add-on's connection to the client, created once: the UI API application, the DI company
    /// taken from it, and the direct connection to the company database (SqlConnector on MS SQL,
    /// HanaConnector on HANA). Every Application event is handed to its Global.Catch* method here.
    /// </summary>
    public class B1Connector
    {
        private static B1Connector instance = null;
        private static string sapVersionInfo = "";

        /// <summary>
        /// The connection string the client starts an add-on with, its first command-line argument.
        /// </summary>
        internal static string ClientConnectionString = Environment.GetCommandLineArgs().Length > 1 ? Environment.GetCommandLineArgs()[1] : "";

        private SAPbouiCOM.Application application;
        private SAPbobsCOM.Company company;
        private string connectionString;

        private B1Connector(SAPbouiCOM.Application application, SAPbobsCOM.Company company)
        {
            this.application = application;
            this.company = company;
        }

        #region static methods

        /// <summary>
        /// Returns the connector, connecting to the client with the add-on's connection string on the
        /// first call.
        /// </summary>
        public static B1Connector GetB1Connector()
        {
            if (instance == null)
            {
                SAPbouiCOM.Application app;
                try
                {
                    SAPbouiCOM.SboGuiApi guiApi = new SAPbouiCOM.SboGuiApi();
                    guiApi.Connect(ClientConnectionString);
                    app = guiApi.GetApplication();
                }
                catch (Exception e)
                {
                    throw new B1ConnectionError("Could not connect to the client: " + e.Message);
                }
                // Stored before the database is opened, because the connectors read their settings
                // through this instance.
                instance = new B1Connector(app, (SAPbobsCOM.Company)app.Company.GetDICompany());
                sapVersionInfo = VersionText(instance.company.Version);
                Language.LanguageManager.Language = (Language.LanguageManager.Languages)app.Language;
                instance.connectionString = DirectConnectionString();
                instance.AttachEvents();
                Debug.WriteMessage("Connected to the client, company " + instance.company.CompanyDB, Debug.DebugLevel.Debug);
            }
            return instance;
        }

        /// <summary>
        /// Connects to the DI API alone, as the web front end does, and returns the DI's result code
        /// (0 when connected).
        /// </summary>
        public static int Connect(string user, string pw, string server, string db, string dbUser, string dbPW, bool trusted)
        {
            SAPbobsCOM.Company diCompany = NewCompany(user, pw, server, db, dbUser, dbPW, trusted);
            int result = diCompany.Connect();
            instance = new B1Connector(null, diCompany);
            if (result == 0)
            {
                sapVersionInfo = VersionText(diCompany.Version);
            }
            return result;
        }

        /// <summary>
        /// A DI company, not connected yet, for the given user on the given server and database.
        /// </summary>
        private static SAPbobsCOM.Company NewCompany(string user, string pw, string server, string db, string dbUser, string dbPW, bool trusted)
        {
            SAPbobsCOM.Company diCompany = new SAPbobsCOM.Company();
            diCompany.Server = server;
            diCompany.CompanyDB = db;
            diCompany.UserName = user;
            diCompany.Password = pw;
            diCompany.DbUserName = dbUser;
            diCompany.DbPassword = dbPW;
            diCompany.UseTrusted = trusted;
            return diCompany;
        }

        /// <summary>
        /// The version of the connected client, as text (e.g. "9.30" for 930000).
        /// </summary>
        public static string SAPVersionInfo
        {
            get { return sapVersionInfo; }
        }

        private static string VersionText(int version)
        {
            return (version / 100000) + "." + (version / 1000 % 100).ToString("00");
        }

        #endregion

        #region properties

        public SAPbouiCOM.Application Application
        {
            get { return application; }
        }

        public SAPbobsCOM.Company Company
        {
            get { return company; }
        }

        /// <summary>
        /// The connection string of the direct database connection, resolved by the connector of the
        /// company's database type on first use.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (connectionString == null)
                {
                    connectionString = DirectConnectionString();
                }
                return connectionString;
            }
        }

        private static string DirectConnectionString()
        {
            if (Global.DbType == Global.DATABASE.HANA)
                return HanaConnector.HanaConn.ConnectionString.ConnectionString;
            return SqlConnector.SqlConn.ConnectionString.ConnectionString;
        }

        public DbProviderFactory ProviderFactory
        {
            get
            {
                if (Global.DbType == Global.DATABASE.HANA)
                    return OdbcFactory.Instance;
                return SqlClientFactory.Instance;
            }
        }

        /// <summary>
        /// The key of the client installation the licences are issued for.
        /// </summary>
        public string SAPKey
        {
            get { return company.InstallationKey; }
        }

        /// <summary>
        /// The internal id of the user the company is connected as.
        /// </summary>
        public int UserId
        {
            get
            {
                DbCommand cmd = CreateCommand("SELECT \"USERID\" FROM \"OUSR\" WHERE \"USER_CODE\" = " + (Global.DbType == Global.DATABASE.HANA ? "?" : "@user"));
                cmd.Parameters.Add(CreateParameter("@user", company.UserName));
                return Convert.ToInt32(ExecuteScalar(cmd));
            }
        }

        #endregion

        #region database access

        public DbConnection CreateConnection()
        {
            DbConnection con = ProviderFactory.CreateConnection();
            con.ConnectionString = ConnectionString;
            return con;
        }

        public DbCommand CreateCommand()
        {
            return ProviderFactory.CreateCommand();
        }

        public DbCommand CreateCommand(string query)
        {
            DbCommand cmd = CreateCommand();
            cmd.CommandText = query;
            return cmd;
        }

        public DbParameter CreateParameter(string name, object value)
        {
            DbParameter prm = ProviderFactory.CreateParameter();
            prm.ParameterName = name;
            prm.Value = value ?? DBNull.Value;
            return prm;
        }

        /// <summary>
        /// Runs the command on a connection of its own, which closes when the reader is disposed.
        /// </summary>
        public DbDataReader ExecuteReader(DbCommand cmd)
        {
            cmd.Connection = CreateConnection();
            cmd.Connection.Open();
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DbDataReader ExecuteReader(string query)
        {
            return ExecuteReader(CreateCommand(query));
        }

        public object ExecuteScalar(DbCommand cmd)
        {
            return Run(cmd, c => c.ExecuteScalar());
        }

        public object ExecuteScalar(string query)
        {
            return ExecuteScalar(CreateCommand(query));
        }

        public int ExecuteNonQuery(DbCommand cmd)
        {
            return Run(cmd, c => c.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(string query)
        {
            return ExecuteNonQuery(CreateCommand(query));
        }

        public SqlDataReader ExecuteQuery(string query)
        {
            return ExecuteQuery(new SqlCommand(query));
        }

        public SqlDataReader ExecuteQuery(SqlCommand cmd)
        {
            return (SqlDataReader)ExecuteReader(cmd);
        }

        public object ExecuteQueryScalar(SqlCommand cmd)
        {
            return ExecuteScalar(cmd);
        }

        /// <summary>
        /// Runs the command on a connection of its own, closed when it is done.
        /// </summary>
        private T Run<T>(DbCommand cmd, Func<DbCommand, T> run)
        {
            using (DbConnection con = CreateConnection())
            {
                cmd.Connection = con;
                con.Open();
                return run(cmd);
            }
        }

        /// <summary>
        /// Reads the rest of the reader into a table and disposes the reader.
        /// </summary>
        public System.Data.DataTable GetTable(DbDataReader reader)
        {
            using (reader)
            {
                System.Data.DataTable table = new System.Data.DataTable();
                table.Load(reader);
                return table;
            }
        }

        #endregion

        #region company

        /// <summary>
        /// Disconnects the DI company.
        /// </summary>
        public void ReleaseCompany()
        {
            company.Disconnect();
        }

        /// <summary>
        /// Disconnects the DI company and connects a new one, dropping what the old one still held.
        /// </summary>
        public void ReleaseAndRealocateCompany()
        {
            SAPbobsCOM.Company old = company;
            old.Disconnect();
            company = NewCompany(old.UserName, old.Password, old.Server, old.CompanyDB, old.DbUserName, old.DbPassword, old.UseTrusted);
            if (company.Connect() != 0)
            {
                throw new B1ConnectionError("Could not reconnect the company: " + company.GetLastErrorDescription());
            }
        }

        private void AttachEvents()
        {
            application.ItemEvent += Global.CatchItemEvent;
            application.MenuEvent += Global.CatchMenuEvent;
            application.RightClickEvent += Global.CatchRightClickEvent;
            application.FormDataEvent += Global.CatchFormDataEvent;
            application.AppEvent += Global.CatchApplicationEvent;
            application.PrintEvent += Global.CatchPrintEvent;
            application.ProgressBarEvent += Global.CatchProgressBarEvent;
            application.ReportDataEvent += Global.CatchReportDataEvent;
            application.StatusBarEvent += Global.CatchStatusBarEventHandler;
        }

        #endregion
    }
}
