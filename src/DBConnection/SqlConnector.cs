/*
 * Lazily creates one shared connector through SqlConn, whose constructor reads the connection
 * settings from the first stored GeneralConf record, or creates and saves an empty record if there
 * is none. It then takes the database from the current company and tests the settings by opening a
 * SqlConnection. If the test fails, it makes up to five attempts through a DefineCon dialog and
 * saves the first settings that work; if none work, it raises ConnectionException, which the catch
 * turns into a Yes/No prompt that exits the process on No. When memory optimization is enabled, a
 * timer started once per instance periodically caps the process working set.
 * UpdateConnectionString runs the same sequence again.
 */
using System;
using BelreLio.Messaging;
using System.Data.SqlClient;
using SAPbouiCOM;

namespace BelreLio.DBConnection
{
    class SqlConnector
    {
        /// <summary>
        /// Singleton instance, created on the first read of SqlConn.
        /// </summary>
        private static SqlConnector con = null;
        private System.Timers.Timer memoryTimer = null;
        /// <summary>
        /// Set once the singleton exists, so callers can check this flag without triggering
        /// construction.
        /// </summary>
        private static bool isSqlConnectorInitialised = false;

        public static SqlConnector SqlConn
        {
            get
            {
                if (con == null)
                {
                    // Constructing runs GetConnectionString, which may show dialogs or exit the
                    // process, so the first read of SqlConn can block on user input.
                    con = new SqlConnector();
                    isSqlConnectorInitialised = true;
                }
                return con;
            }
        }

        public static bool IsSqlConnectorInitialised
        {
            get
            {
                return isSqlConnectorInitialised;
            }
        }

        /// <summary>
        /// Internal, so code in the same assembly can create extra instances besides the singleton,
        /// each with its own memoryTimer.
        /// </summary>
        internal SqlConnector()
        {
            connectionString = GetConnectionString();
        }

        /// <summary>
        /// Sql connection string 
        /// </summary>
        private SqlConnStringBuilder connectionString;

        /// <summary>
        /// Property to read the current sql connection string.
        /// This property should be used only to read the 
        /// sql setting and not for overwriting the settings
        /// </summary>
        public SqlConnStringBuilder ConnectionString
        {
            get
            {
                // Returns a Clone of the stored builder, in line with the read-only use stated
                // above.
                return (SqlConnStringBuilder)connectionString.Clone();
            }
        }

        /// <summary>
        /// Retrievs the connection string from
        /// the data base and if everything works fine
        /// writes to the propery ConnectionString
        /// </summary>
        public void UpdateConnectionString()
        {
            // If the lookup fails and the user chooses to continue, this stores whatever
            // GetConnectionString had reached, which may be null.
            connectionString = GetConnectionString();
        }

        /// <summary>
        /// Returns the connection string. If it can not be determined,
        /// the user is asked whether to continue
        /// </summary>
        /// <returns></returns>
        private SqlConnStringBuilder GetConnectionString()
        {
            SqlConnStringBuilder ret = null;
            try
            {
                DBConnection.SwissAddOnDB.GeneralConf genConf = new DBConnection.SwissAddOnDB.GeneralConf();
                // Uses an empty where clause, and below only the first returned record is used as
                // the configuration.
                System.Collections.Generic.List<DI.IDTO> list = genConf.DAO.GetByWhereClause("");
                if (list.Count > 0)
                {
                    genConf = (DBConnection.SwissAddOnDB.GeneralConf)list[0];
                }
                else
                {
                    // With no stored configuration, a blank record is saved so later lookups find
                    // one; its empty server makes the test below fail and leads to the dialog.
                    genConf = new DBConnection.SwissAddOnDB.GeneralConf();
                    genConf.ConnectionString = new SqlConnStringBuilder();
                    genConf.ConnectionString.Database = "";
                    genConf.ConnectionString.Password = "";
                    genConf.ConnectionString.Server = "";
                    genConf.ConnectionString.UserID = "";
                    genConf.ConnectionString.Authentication = false;
                    genConf.Save();
                }

                bool ok = false;
                ret = genConf.ConnectionString;
                if (!string.IsNullOrEmpty(ret.Server))
                {
                    // A stored non-empty server is replaced by the company's server, while an
                    // empty one stays empty.
                    ret.Server = B1Connector.GetB1Connector().Company.Server;
                }
                // The database always comes from the current company, whatever was stored.
                ret.Database = B1Connector.GetB1Connector().Company.CompanyDB;

                // check connection
                ok = TestConnection(ret);
                if (!ok)
                {
                    // non existing settings, get the current DB and other
                    // and fill into the sql datbase
                    Debug.WriteMessage("Sql connection string is not valid. Server: " + genConf.ConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                    DefineCon dc = new DefineCon();
                    // Five attemts for defining a valid sql connection string
                    for (int i = 0; i < 5 && !ok; ++i)
                    {
                        // Don't show the connector when this is an OnDemand Instance
                        // This prevents the annoying Define ConnectionString window
                        if (Global.IsB1OnDemand == false)
                        {
                            dc.ShowDialog();
                            if (dc.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                ret = dc.ConnectionString;
                                if (TestConnection(ret))
                                {
                                    ok = true;
                                    genConf.ConnectionString = ret;
                                    Debug.WriteMessage("New sql connection string settings. Server: " + genConf.ConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                                    
genConf.Save();
                                }
                            }
                        }
                        else
                        {
                            // When no dialog is shown, the dialog's current ConnectionString is
                            // tested directly.
                            ret = dc.ConnectionString;
                            if (TestConnection(ret))
                            {
                                ok = true;
                                genConf.ConnectionString = ret;
                                Debug.WriteMessage("New sql connection string settings. Server: " + genConf.ConnectionString.Server.ToLower(), Debug.DebugLevel.Always);
                                genConf.Save();
                            }
                        }
                    }                    
                }

                // Test again
                if (!ok)
                {
                    if (!TestConnection(ret))
                        throw new ConnectionException("Could not create connection, contact your partner to get support!");
                }

                if (genConf.EnableMemoryOptimization)
                {
                    // timer settings
                    Int32 memorySizeMB = genConf.MemorySize;
                    Int32 memoryRefreshTime = genConf.MemoryRefresh;

                    // The timer is created only once per instance, so UpdateConnectionString adds
                    // no second timer, and later changes to MemorySize or MemoryRefresh are not
                    // applied to it.
                    if (memoryTimer == null)
                    {
                        memoryTimer = new System.Timers.Timer();
                        // MemoryRefresh is taken as seconds, so 60 gives an interval of 60000 ms.
                        memoryTimer.Interval = memoryRefreshTime * 1000;
                        memoryTimer.Elapsed += new System.Timers.ElapsedEventHandler(
                            delegate(object param, System.Timers.ElapsedEventArgs args)
                            {
                                // The delegate captures memorySizeMB as it was read during this
                                // call.
                                memoryTimer_Elapsed(memorySizeMB);
                            });
                        memoryTimer.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteMessage("Error GetConnectionString(): " + ex, Debug.DebugLevel.Exception);
                // Button2 ("No") ends the process with exit code 1; "Yes" continues and returns
                // ret, which may be null or untested.
                if (UI.Dialogs.MessageBox.Show(
                "Could not get or save the sql connection string. It is possibly that zenterel may not working correctly. Would you like to continue?",
                "Yes", "No", UI.Dialogs.MessageBox.Buttons.Button1) == UI.Dialogs.MessageBox.Buttons.Button2)
                    Environment.Exit(1);

            }

            return ret;
        }

        void memoryTimer_Elapsed(Int32 memorySizeMB)
        {
            var proc = System.Diagnostics.Process.GetCurrentProcess();
            // Converts megabytes to bytes with 1048576 per MB, so 512 gives 536870912.
            proc.MaxWorkingSet = new IntPtr(memorySizeMB * 1048576);
        }

        /// <summary>
        /// Try an connect to the sql server and return a bool value if succecssfull
        /// or not.
        /// </summary>
        /// <param name="sql">Connection string information</param>
        /// <returns>Success or not</returns>
        private bool TestConnection(SqlConnStringBuilder sql)
        {
            SqlConnection conn = null;
            try
            {
                // A missing server or database fails without opening a connection or showing a
                // message.
                if (string.IsNullOrEmpty(sql.Server) || string.IsNullOrEmpty(sql.Database))
                {
                    return false;
                }
                else
                {
                    // Forces the server to the company server on the passed builder itself, so the
                    // caller's object changes too.
                    if (sql.Server != B1Connector.GetB1Connector().Company.Server)
                    {
                        sql.Server = B1Connector.GetB1Connector().Company.Server;
                    }
                }

                // Use the sqlconnection builder for connecting
                conn = new SqlConnection(sql.ConnectionString);
                // Open connection
                conn.Open();
            }
            catch (SqlException ex)
            {
                Debug.WriteMessage("SQL test connection - open failed: " + ex, Debug.DebugLevel.Exception);
                // Only SQL errors show a message to the user; any other exception is just logged.
                UI.Dialogs.MessageBox.Show("Can not connect to the database." + "\n\n" + ex.Message, "OK");
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteMessage("SQL test connection: " + ex, Debug.DebugLevel.Exception);
                return false;
            }
            finally
            {
                // Errors from Close are ignored so they cannot change the result.
                try
                {
                    if (conn != null)
                        conn.Close();
                }
                catch { }
            }
            // Reached only when Open succeeded; the finally block has already closed the
            // connection.
            return true;
        }
    }
}
