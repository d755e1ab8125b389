/*
 * Builds and checks the ODBC connection string for the HANA database behind the B1 company, and
 * keeps one shared connector holding it. The first read of HanaConn runs the constructor, which
 * calls GetConnectionString. That method reads the first stored GeneralConf row, or creates and
 * saves an empty one, then takes the database and, when a server is stored, the server from the B1
 * company. It tests the result by opening an ODBC connection. If the test fails it makes up to
 * five attempts with a DefineCon dialog, saving the first string that opens. HanaConnStringBuilder
 * holds the parts and turns them into connection text or parses them back out of it.
 */
using System;
using SAPbobsCOM;

using System.Windows.Forms;
using System.Data.Common;

using System.Collections.Generic;
using BelreLio.Messaging;


namespace BelreLio.DBConnection
{
    class HanaConnector
    {
        #region Singleton
        /// <summary>
        /// Created on the first read of HanaConn and reused by every later read.
        /// </summary>
        private static HanaConnector con;
        /// <summary>
        /// Becomes true together with con, so callers can check whether the connector exists
        /// without reading HanaConn, which would run the connection test and possibly show dialogs.
        /// </summary>
        private static bool isHanaConnectorInitialised;
        /// <summary>
        /// The first read can block on dialogs or end the process, because it runs the whole
        /// GetConnectionString sequence through the constructor.
        /// </summary>
        public static HanaConnector HanaConn
        {
            get
            {
                if (con == null)
                {
                    con = new HanaConnector();
                    isHanaConnectorInitialised = true;
                }
                return HanaConnector.con;
            }
        }
        public static bool IsHanaConnectorInitialised { get { return isHanaConnectorInitialised; } }

        /// <summary>
        /// Internal, so code in the same assembly can create further instances besides the shared
        /// one, and each of them runs GetConnectionString again.
        /// </summary>
        internal HanaConnector()
        {
            connectionString = GetConnectionString();
        }
        #endregion


        /// <summary>
        /// Thrown by GetConnectionString when no working string is found, but caught by that same
        /// method's catch block, where it becomes the continue-or-exit prompt instead of reaching
        /// the caller.
        /// </summary>
        public class ConnectionException : Exception
        {
            public ConnectionException(string message)
                : base(message)
            {
            }
        }


        private HanaConnStringBuilder connectionString;
        /// <summary>
        /// Hands out a clone so a caller editing the result cannot change the stored settings; if
        /// GetConnectionString returned null, this getter throws NullReferenceException.
        /// </summary>
        public HanaConnStringBuilder ConnectionString { get { return (HanaConnStringBuilder)connectionString.Clone(); } }

        /// <summary>
        /// Runs the full lookup, test and dialog sequence again and replaces the stored builder
        /// with its result.
        /// </summary>
        public void UpdateConnectionString()
        {
            connectionString = GetConnectionString();
        }

        /// <summary>
        /// this gets the server adress to connect to
        /// 
        /// 1. first step is to get it from the plugin settings table.
        /// 2. if not valid open a windowsforms dialog and let user define connection string and save it
        /// </summary>
        /// <returns></returns>
        private HanaConnStringBuilder GetConnectionString()
        {
            // Stays null if an exception occurs before the stored settings are read, and in that
            // case null is what the method returns when the user chooses to continue.
            HanaConnStringBuilder con = null;
            try
            {
                SwissAddOnDB.GeneralConf genConf = new SwissAddOnDB.GeneralConf();
                // An empty where clause; only the first returned row is used, whatever the count.
                List<DI.IDTO> res = genConf.DAO.GetByWhereClause("");

                if (res.Count > 0)
                {
                    genConf = (SwissAddOnDB.GeneralConf)res[0];
                }
                else
                {
                    //create 
                    genConf = new SwissAddOnDB.GeneralConf();
                    // A first run saves a row with every part empty, so the test below fails and
                    // leads into the dialog loop.
                    genConf.HanaConnectionString = new HanaConnStringBuilder();
                    genConf.HanaConnectionString.Database = "";
                    genConf.HanaConnectionString.Password = "";
                    genConf.HanaConnectionString.Server = "";
                    genConf.HanaConnectionString.UserID = "";
                    genConf.HanaConnectionString.Authentication = false;

                    genConf.Save();
                }
                bool testres = false;
                con = genConf.HanaConnectionString;
                // first get server adress, then inject database adress
                if (!string.IsNullOrEmpty(con.Server))
                {
                    // A stored non-empty server is replaced by the company server. An empty one
                    // stays empty, which makes TestConnection return false at once.
                    con.Server = B1Connector.GetB1Connector().Company.Server;
                }
                // The database always comes from the B1 company, whatever the stored row says.
                con.Database = B1Connector.GetB1Connector().Company.CompanyDB;

                // TestConnection may also set con.Server to the company server as a side effect.
                testres = TestConnection(con);
                if (!testres)
                {
                    Debug.WriteMessage("Sql connection string is not valid. Server: " + genConf.HanaConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                    // A single dialog instance serves all five attempts.
                    DefineCon dc = new DefineCon();
                    // maximum 5 loops and try load the desired string
                    for (int i = 0; i < 5 && testres == false; i++)
                    {
                        // When on demand, the dialog is never shown, so every pass reads the same
                        // HanaConnectionString from an untouched dialog and tests the same value
                        // up to five times.
                        if (Global.IsB1OnDemand == false)
                        {
                            dc.ShowDialog();
                            // Closing the dialog with any result other than OK still uses up one
                            // of the five attempts.
                            if (dc.DialogResult == DialogResult.OK)
                            {
                                con = dc.HanaConnectionString;
                                if (TestConnection(con))
                                {
                                    testres = true;
                                    // Only a string that opened successfully is stored and saved;
                                    // failed attempts leave the stored row as it was.
                                    genConf.HanaConnectionString = con;
                                    Debug.WriteMessage("New hana connection string settings. Server: " + genConf.HanaConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                                    genConf.Save();
                                }
                            }
                        }
                        else
                        {
                            con = dc.HanaConnectionString;
                            if (TestConnection(con))
                            {
                                testres = true;
                                genConf.HanaConnectionString = con;
                                Debug.WriteMessage("New hana connection string settings. Server: " + genConf.HanaConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                                genConf.Save();
                            }
                        }
                    }
                }
                // The connection is tested again only when every earlier attempt failed. A second
                // failure throws, and the catch below then asks the user what to do.
                if (testres == false && !TestConnection(con))
                {
                    throw new ConnectionException("Could not create connection, contact your partner to get support!");
                }

            }
            catch (Exception ex)
            {
                Debug.WriteMessage("Error GetConnectionString(): " + ex, Debug.DebugLevel.Exception);
                // Choosing the second button ("No") ends the process with exit code 1. "Yes" falls
                // through and returns con as it stands, which may be untested or null.
                if (
                    UI.Dialogs.MessageBox.Show(
                        "Could not get or save the sql connection string. It is possibly that zenterel may not working correctly. Would you like to continue?",
                        "Yes", "No", UI.Dialogs.MessageBox.Buttons.Button1) == UI.Dialogs.MessageBox.Buttons.Button2
                    )
                {

                    System.Environment.Exit(1);
                }
            }

            return con;
        }


        #region helperMethods

        /// <summary>
        /// Returns true only if an ODBC connection built from the builder opens. An empty server or
        /// database returns false without connecting.
        /// </summary>
        private bool TestConnection(HanaConnStringBuilder hanaSql)
        {
            DbConnection dbcon = null;
            try
            {
                if (String.IsNullOrEmpty(hanaSql.Server) || String.IsNullOrEmpty(hanaSql.Database))
                {
                    return false;
                }
                // Changes the caller's builder in place, so after the call its Server is the
                // company server even when the test fails.
                if (hanaSql.Server != B1Connector.GetB1Connector().Company.Server)
                {
                    hanaSql.Server = B1Connector.GetB1Connector().Company.Server;
                }
                string connString = hanaSql.ConnectionString;

                // Goes through the generic ODBC provider factory; the HANA driver is chosen by the
                // DRIVER entry in the assembled string.
                string provider = "System.Data.Odbc";

                // create a DB provider factory for the given provider
                DbProviderFactory dbpvFac =
                    DbProviderFactories.GetFactory(provider);

                dbcon = dbpvFac.CreateConnection();

                // set the connection string
                dbcon.ConnectionString = connString;

                // connect to the database
                dbcon.Open();
                return true;

            }
            catch (DbException dbex)
            {
                Debug.WriteMessage("HANA test connection - open failed: " + dbex, Debug.DebugLevel.Exception);
                // Only database errors show a message box, so the user sees one box per failed
                // attempt in the dialog loop; any other error is just logged.
                UI.Dialogs.MessageBox.Show("Can not connect to the database.\n\n" + dbex.Message, "OK");
                return false;

            }
            catch (Exception ex)
            {
                Debug.WriteMessage("HANA test connection: " + ex, Debug.DebugLevel.Exception);
                return false;
            }
            finally
            {
                // Errors while closing are swallowed so they cannot replace the true or false
                // already being returned.
                try { if (dbcon != null) { dbcon.Close(); } }
                catch { }
            }

        }

        #endregion
    }

    /// <summary>
    /// Holds server, database, user and password, builds an HDBODBC connection string from them,
    /// and can parse such a string back into its parts.
    /// </summary>
    public class HanaConnStringBuilder : ICloneable
    {
        public HanaConnStringBuilder()
        { }
        public HanaConnStringBuilder(string connectionstring)
        {
            this.ConnectionString = connectionstring;
        }
        public string ConnectionString
        {
            get
            {
                // Returns an empty string only when both server and database are empty; a user and
                // password alone still produce a driver-only string.
                if (server.Length == 0 && database.Length == 0) return "";
                // Let's assemble the HANA connection string
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                // Starts with the 32-bit driver name, which is swapped for the 64-bit one at the
                // end when needed.
                result.Append("DRIVER={HDBODBC32};");

                if (user.Length > 0) result.Append("UID=").Append(user).Append(";");
                if (password.Length > 0) result.Append("PWD=").Append(password).Append(";");
                // The port 30015 is always appended. Parsing stops at the colon, so
                // "SERVERNODE=host:30015;" reads back as Server "host".
                if (server.Length > 0) result.Append("SERVERNODE=").Append(server).Append(":30015;");
                if (database.Length > 0) result.Append("DATABASE=").Append(database).Append(";");

                // The console copy hides the password by replacing the exact "PWD=...;" segment
                // with "PWD=***;".
                System.Console.WriteLine("HanaConnStringBuilder.ConnectionString: " + result.ToString().Replace("PWD=" + password + ";", "PWD=***;"));

                string connectionStr = result.ToString();
                // IntPtr.Size is 8 only in a 64-bit process, which needs the HDBODBC driver name
                // in place of HDBODBC32.
                if (IntPtr.Size == 8)
                {
                    connectionStr = connectionStr.Replace("DRIVER={HDBODBC32}", "DRIVER={HDBODBC}");
                }

                return connectionStr;
            }
            set
            {
                // Each part is matched on its own and case-insensitively, and a key that is
                // missing yields an empty string. Authentication is left unchanged.
                this.server = parseServer.Match(value).Groups["server"].Value;
                this.database = parseDatabase.Match(value).Groups["database"].Value;
                this.user = parseUser.Match(value).Groups["user"].Value;
                this.password = parsePassword.Match(value).Groups["password"].Value;
            }
        }
        /// <summary>
        /// The server value runs up to the first colon; the database, password and user values each
        /// run up to the next semicolon.
        /// </summary>
        static System.Text.RegularExpressions.Regex parseServer = new System.Text.RegularExpressions.Regex("(?i:(SERVERNODE=(?<server>[^:]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parseDatabase = new System.Text.RegularExpressions.Regex("(?i:(DATABASE=(?<database>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parsePassword = new System.Text.RegularExpressions.Regex("(?i:(PWD=(?<password>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        static System.Text.RegularExpressions.Regex parseUser = new System.Text.RegularExpressions.Regex("(?i:(UID=(?<user>[^;]+)))", System.Text.RegularExpressions.RegexOptions.Compiled);
        string server = "";
        string database = "";
        string user = "";
        string password = "";
        /// <summary>
        /// Defaults to true, but the assembled string never uses it; it only travels through Clone.
        /// </summary>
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
        /// Copies all five fields into a new builder, so setting a property on one of them
        /// afterwards leaves the other unchanged.
        /// </summary>
        public object Clone()
        {
            HanaConnStringBuilder newObject = new HanaConnStringBuilder();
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
