/*
 * Creates and removes user tables and user fields in an SAP Business One company through the DI
 * API, and adds or updates rows in user tables. Each public method passes a lambda over its
 * private Unsafe counterpart to BelreLio.Security.ExecuteRefcountSafe. The Unsafe bodies take
 * business objects from the shared B1Connector company, copy in the arguments (trimming names to
 * length limits) and call Add, Update or Remove. Those calls run in a loop that sleeps TT_timeout
 * and retries when the call throws. A return of -1120 raises RefCountExeption, and any other
 * non-zero return raises a plain Exception. Most paths then free the COM object with
 * ComObjects.FinalRelease and force garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SAPbobsCOM;
using BelreLio.DBConnection;
using BelreLio.Messaging;
using BelreLio.Utils;

namespace BelreLio.DI
{
    class TableAccessor
    {
        /// <summary>
        /// Milliseconds to sleep before each Add, Update or Remove attempt, including each retry
        /// after an exception; as an unset static int it starts at 0.
        /// </summary>
        static int TT_timeout;

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL string literal, e.g. a'b
        /// becomes a''b; null is returned as null, and concatenation then inserts nothing.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles closing brackets so the value can sit inside a [...] quoted identifier, e.g. x]y
        /// becomes x]]y; null is returned as null.
        /// </summary>
        private static string EscapeIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        public static void CreateUserTable(string tableName, string description, BoUTBTableType tableType)
        {
            BelreLio.Security.ExecuteRefcountSafe(() => CreateUserTableUnsafe(tableName, description, tableType));
        }

        /// <summary>
        /// If a table with this name already exists, it is left unchanged and only a debug line is
        /// written; otherwise a new table is added with the name and description trimmed to 20
        /// characters each.
        /// </summary>
        private static void CreateUserTableUnsafe(string tableName, string description, BoUTBTableType tableType)
        {
            UserTablesMD oUT = null;
            oUT = (UserTablesMD)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.oUserTables);
            if (oUT.GetByKey(tableName))
            {
                Debug.WriteMessage("Table not added - Table already exists!", Debug.DebugLevel.Debug);
            }
            else
            {
                // Drops the lookup object and forces a collection before fetching a fresh one, so
                // Add runs on an object that GetByKey never positioned.
                oUT = null;
                System.GC.Collect();
                oUT = (UserTablesMD)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.oUserTables);
                // For example, a 22-character name keeps only its first 20 characters, and that
                // trimmed name is what appears in the error messages below.
                if (tableName.Length > 20)
                {
                    tableName = tableName.Substring(0, 20);
                }

                oUT.TableName = tableName;

                if (description.Length > 20)
                {
                    description = description.Substring(0, 20);
                }

                oUT.TableDescription = description;
                oUT.TableType = tableType;
                int res = 0;

                bool retry = true;
                // Retries only when Add throws, and has no attempt limit: it keeps sleeping and
                // retrying for as long as Add keeps throwing. Any returned code, including a
                // failure code, ends the loop.
                while (retry)
                {
                    try
                    {
                        Thread.Sleep(TT_timeout);
                        res = oUT.Add();
                        retry = false;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteMessage("Error on add UserTable: " + ex.Message,Debug.DebugLevel.Exception);
                        retry = true;
                    }
                }

                // -1120 is reported as RefCountExeption; any other non-zero code is logged and
                // then raised by the next check as a plain Exception with the company's last error
                // text.
                if (res == -1120)
                {
                    throw new RefCountExeption("Table " + tableName + " not possible to create: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
                }
                else if (res != 0)
                {
                    Debug.WriteMessage("@@@@@@@@@@@@@@" + res + " @@@@@@@", Debug.DebugLevel.Debug);
                }
                if (res != 0)
                {
                    throw new Exception("Table " + tableName + " not possible to create: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
                }
            }

            // Reached both when the table already existed and after a successful Add; the wait for
            // finalizers runs before the collection so released wrappers are finalized first.
            ComObjects.FinalRelease(oUT);
            oUT = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        public static void addField(string fieldName, string description, BoFieldTypes type, int editSize, BoYesNoEnum mandatory, string defaultValue, string linkedTable, 
            Dictionary<string, string> validValues, BoFldSubTypes subType, string tableName)
        {
            BelreLio.Security.ExecuteRefcountSafe(() => addFieldUnsafe(fieldName, description, type, editSize, mandatory, defaultValue, linkedTable, validValues, subType, tableName));
        }

        private static void addFieldUnsafe(string fieldName, string description, BoFieldTypes type, int editSize, BoYesNoEnum mandatory, string defaultValue, string linkedTable, 
            Dictionary<string, string> validValues, BoFldSubTypes subType, string tableName)
        {
            Recordset oRS;
            oRS = (Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
            // Looks up the field's alias in CUFD under the user-table id, which is the table name
            // prefixed with @; both values are quote-escaped for the string literals.
            string query = "SELECT [AliasID] FROM [CUFD] WHERE [TableID] = '@" + EscapeLiteral(tableName) + "' AND [AliasID] = '" + EscapeLiteral(fieldName) + "'";

            if (Global.DbType == Global.DATABASE.HANA)
                query = Utils.Hana.ConvertSqlQuery2HanaQuery(query);

            oRS.DoQuery(query);
            // An empty alias means no such field exists; any other value means the field is
            // already there, and the method returns without changing anything.
            String resultValue = (string)oRS.Fields.Item("ALIASID").Value;
            // The recordset is released before the metadata object is created, so the two COM
            // objects are not held at the same time.
            ComObjects.FinalRelease(oRS);
            oRS = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();
            if (resultValue != "")
                return;

            UserFieldsMD oUserFieldMD = (UserFieldsMD)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.oUserFields);
            // Length limits applied here: table name 20, field name 18, description 30 characters;
            // longer values keep their leading characters.
            if (tableName.Length > 20)
            {
                tableName = tableName.Substring(0, 20);
            }

            oUserFieldMD.TableName = tableName;

            if (fieldName.Length > 18)
            {
                fieldName = fieldName.Substring(0, 18);
            }

            oUserFieldMD.Name = fieldName;

            if (description.Length > 30)
            {
                description = description.Substring( 0, 30);
            }
            oUserFieldMD.Description = description;

            oUserFieldMD.Type = type;
            oUserFieldMD.EditSize = editSize;
            oUserFieldMD.Mandatory = mandatory;

            // The default value is cut to editSize, e.g. editSize 10 turns ABCDEFGHIJKL into
            // ABCDEFGHIJ. A negative editSize makes Substring throw ArgumentOutOfRangeException,
            // and null defaults pass through untouched.
            if (defaultValue != null && defaultValue.Length > editSize)
            {
                defaultValue = defaultValue.Substring(0, editSize);
            }
            oUserFieldMD.DefaultValue = defaultValue;
            oUserFieldMD.SubType = subType;

            //set validValues if exists
            if (validValues != null)
            {
                // Each dictionary key becomes a valid value and its dictionary value becomes the
                // description, in the dictionary's enumeration order.
                foreach (string value in validValues.Keys)
                {

                    oUserFieldMD.ValidValues.Value = value;
                    oUserFieldMD.ValidValues.Description = validValues[value];
                    oUserFieldMD.ValidValues.Add();
                }
            }
            // set linked table if exists
            if (linkedTable != null)
            {
                oUserFieldMD.LinkedTable = linkedTable;
            }

            int res = 0;

            bool retry = true;
            // Same retry loop as for table creation: repeated only while Add throws, with no
            // limit.
            while (retry)
            {
                try
                {
                    Thread.Sleep(TT_timeout);
                    res = oUserFieldMD.Add();
                    retry = false;
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error on add Field (" + fieldName + "): " + ex.Message, Debug.DebugLevel.Exception);
                    retry = true;
                }
            }

            if (res != 0)
            {
                Debug.WriteMessage("@@@@@@@@@@@@@@" + res + " @@@@@@@", Debug.DebugLevel.Debug);
            }
            // The error code is placed in front of the message in both failure cases; only -1120
            // produces RefCountExeption.
            if (res == -1120)
            {
                throw new RefCountExeption(B1Connector.GetB1Connector().Company.GetLastErrorCode() + ": UserField " + fieldName + " on Table " + tableName + " is not possible to create or already exists: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else if (res != 0)
            {
                throw new Exception(B1Connector.GetB1Connector().Company.GetLastErrorCode() + ": UserField " + fieldName + " on Table " + tableName + " is not possible to create or already exists: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else
            {
                Debug.WriteMessage(string.Format("Field added: TableName({0}) FieldName({1}) Description ({2}) Type({3}) EditSize({4}) linkedTable({5})",
                    tableName, fieldName, description, type.ToString(), editSize, linkedTable),
                Debug.DebugLevel.Debug);

                // The metadata object is released only on the success path; both failure paths
                // leave through the throws above.
                ComObjects.FinalRelease(oUserFieldMD);
                oUserFieldMD = null;
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        public static void removeTable(string tableName)
        {
            BelreLio.Security.ExecuteRefcountSafe(() => removeTableUnsafe(tableName));
        }

        private static void removeTableUnsafe(string tableName)
        {
            Debug.WriteMessage("Remove Table: tableName(" + tableName + ")", Debug.DebugLevel.Debug);
            UserTablesMD oUT = null;
            oUT = (UserTablesMD)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.oUserTables);
            // A table that cannot be found is logged at debug level and treated as already
            // removed, with no exception.
            if (!oUT.GetByKey(tableName))
            {
                Debug.WriteMessage("Error: could not remove table not found : Table " + tableName + " not found: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription(),Debug.DebugLevel.Debug);
                return;
            }

            int res = 0;

            bool retry = true;
            while (retry)
            {
                try
                {
                    Thread.Sleep(TT_timeout);
                    res = oUT.Remove();
                    retry = false;
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error on removeTable: " + ex.Message, Debug.DebugLevel.Exception);
                    retry = true;
                }
            }
            // For codes other than 0 and -1120, the object is released before the Exception is
            // thrown; for -1120 the RefCountExeption is thrown without that release.
            if (res == -1120)
            {
                throw new RefCountExeption("UserTable " + tableName + " not possible to remove: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else if (res != 0)
            {
                ComObjects.FinalRelease(oUT);
                oUT = null;
                GC.WaitForPendingFinalizers();
                GC.Collect();
                throw new Exception("UserTable " + tableName + " not possible to remove: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else
            {
                Debug.WriteMessage("Table removed: tableName(" + tableName + ")", Debug.DebugLevel.Debug);
            }

            ComObjects.FinalRelease(oUT);
            oUT = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        public static String addData(Dictionary<string, object> hTable, string tableName)
        {
            // res starts as the empty string and is set inside the lambda; the caller gets
            // whatever it holds after ExecuteRefcountSafe returns.
            string res = "";
            BelreLio.Security.ExecuteRefcountSafe(() => res = addDataUnsafe(hTable, tableName));
            return res;
        }

        private static String addDataUnsafe(Dictionary<string, object> hTable, string tableName)
        {
            // The new Code is MAX(Code)+1 as eight zero-padded digits, e.g. MAX 00000041 gives
            // 00000042, and an empty table gives 00000001. Fixed-width padding keeps string MAX in
            // step with numeric order.
            String query = @"SELECT MAX([Code]) AS MAX FROM [@" + EscapeIdentifier(tableName) + "]";
            String code = "";

            bool Intransaction = false;

            // If reading InTransaction throws, the failure is logged and the company is treated as
            // not being in a transaction.
            try
            {
               Intransaction = B1Connector.GetB1Connector().Company.InTransaction;
            }
            catch (Exception ex)
            {
                Debug.WriteMessage("Check - InTransaction failed: " + ex, Debug.DebugLevel.Exception);
            }

            // The separate SQL connector is used only when it is initialised and the company is
            // not inside a transaction; otherwise the query goes through a DI recordset.
            if (SqlConnector.IsSqlConnectorInitialised == true 
                 && Intransaction == false)
            {
                // In this branch the query is always converted with ConvertSqlQuery2HanaQuery,
                // whatever Global.DbType is.
                using (System.Data.Common.DbDataReader dr = SQL.ExecuteReader(Utils.Hana.ConvertSqlQuery2HanaQuery(query)))
                {
                    // An aggregate MAX returns one row even for an empty table, so Read's result
                    // is not checked; a database null converts to an empty string and selects the
                    // first code. A non-numeric MAX makes int.Parse throw out of the method.
                    dr.Read();
                    code = dr["MAX"].ToString() != "" ? (int.Parse(dr["MAX"].ToString()) + 1).ToString().PadLeft(8, '0') : "1".PadLeft(8, '0');
                }
            }
            else
            {
                var oRS = (Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
                try
                {
                    if (Global.DbType == Global.DATABASE.HANA)
                        query = Utils.Hana.ConvertSqlQuery2HanaQuery(query);

                    oRS.DoQuery(query);

                    // A parse or query failure here is only logged, so code stays empty and the
                    // row is added with an empty Code and Name.
                    code = (string)oRS.Fields.Item("MAX").Value != "" ? (int.Parse((string)oRS.Fields.Item("MAX").Value) + 1).ToString().PadLeft(8, '0') : "1".PadLeft(8, '0');
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Can not increase DTO code value: " + ex, Debug.DebugLevel.Exception);
                }
                finally
                {
                    ComObjects.FinalRelease(oRS);
                    oRS = null;
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }

            // UserTables.Item takes the name without the @ prefix; Code and Name are both set to
            // the generated key.
            UserTable oUserTable = B1Connector.GetB1Connector().Company.UserTables.Item(tableName);
            oUserTable.Code = code;
            oUserTable.Name = code;

            if (hTable != null)
            {
                // Each key addresses the field U_ plus the key. The raw object is tried first,
                // then its string form; if that also fails (including a null value, which makes
                // ToString throw), the error is logged and rethrown.
                foreach (KeyValuePair<string, object> entry in hTable)
                {
                    try
                    {
                        oUserTable.UserFields.Fields.Item("U_" + entry.Key).Value = entry.Value;
                    }
                    catch (Exception)
                    {
                        try { oUserTable.UserFields.Fields.Item("U_" + entry.Key).Value = entry.Value.ToString(); }
                        catch (Exception e2)
                        {
                            Debug.WriteMessage("Add DTO data - field " + entry.Key + ": " + e2, Debug.DebugLevel.Exception);
                            throw e2;
                        }
                    }
                }
            }

            int res = 0;

            bool retry = true;
            while (retry)
            {
                try
                {
                    System.DateTime before = System.DateTime.Now;
                    Thread.Sleep(TT_timeout);
                    TimeSpan sesTime = System.DateTime.Now - before;

                    // Add is retried only when it throws, with no limit, as in the other loops.
                    res = oUserTable.Add();
                    retry = false;
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error on addDataUnsafe" + ex.Message, Debug.DebugLevel.Exception);
                    retry = true;
                }
            }
            if (res == -1120)
            {
                throw new RefCountExeption("Data in Table " + tableName + " not added: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription() + " " + B1Connector.GetB1Connector().Company.GetLastErrorCode());
            }
            else if (res != 0)
            {
                throw new Exception("Data in Table " + tableName + " not added: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription() + " " + B1Connector.GetB1Connector().Company.GetLastErrorCode());
            }

            ComObjects.FinalRelease(oUserTable);
            oUserTable = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Returns the key the company reports for the newly added object, not the locally
            // computed code.
            return B1Connector.GetB1Connector().Company.GetNewObjectKey();
        }

        public static String updateData(String code,Dictionary<string, object> hTable, string tableName)
        {
            string res = "";
            BelreLio.Security.ExecuteRefcountSafe(() => res = updateDataUnsafe(code, hTable, tableName));
            return res;
        }

        private static String updateDataUnsafe(String code, Dictionary<string, object> hTable, string tableName)
        {
            // Positions the user-table object on the row with this Code, then overwrites only the
            // fields named in hTable.
            UserTable oUserTable = B1Connector.GetB1Connector().Company.UserTables.Item(tableName);
            oUserTable.GetByKey(code);

            if (hTable != null)
            {
                foreach (KeyValuePair<string, object> entry in hTable)
                {
                    // Same fallback as when adding rows, but a failure of the string form is not
                    // logged here; it propagates out of the method.
                    try { oUserTable.UserFields.Fields.Item("U_" + entry.Key).Value = entry.Value; }
                    catch (Exception)
                    {
                        oUserTable.UserFields.Fields.Item("U_" + entry.Key).Value = entry.Value.ToString();
                    }
                }
            }

            int res1 = 0;

            bool retry = true;
            while (retry)
            {
                try
                {
                    Thread.Sleep(TT_timeout);
                    res1 = oUserTable.Update();
                    retry = false;
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error on userTable update: " + ex.Message, Debug.DebugLevel.Exception);
                    retry = true;
                }
            }

            // -1120 raises RefCountExeption and other non-zero codes a plain Exception; on success
            // the given code is returned unchanged.
            if (res1 == -1120)
            {
                throw new RefCountExeption("Data in Table " + tableName + " not added: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription() + " " + B1Connector.GetB1Connector().Company.GetLastErrorCode());

            }
            else if (res1 != 0)
            {
                throw new Exception("Data in Table " + tableName + " not added: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription() + " " + B1Connector.GetB1Connector().Company.GetLastErrorCode());

            }

            ComObjects.FinalRelease(oUserTable);
            oUserTable = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();

            return code;
        }

        public static void removeField(string fieldName, string tableName)
        {
            // Defaults to a user table, whose CUFD id and metadata key carry the @ prefix.
            removeField(fieldName, tableName, false);
        }

        public static void removeField(string fieldName, string tableName, bool isSystem)
        {
            BelreLio.Security.ExecuteRefcountSafe(() => removeFieldUnsafe(fieldName, tableName, isSystem));
        }

        private static void removeFieldUnsafe(string fieldName, string tableName, bool isSystem)
        {
            //Query to get the ID_Field on CUFD
            Recordset oRS;
            oRS = (Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
            // Callers pass the bare field name, as CUFD stores it (without U_).
            oRS.DoQuery("SELECT FIELDID FROM CUFD WHERE TABLEID = '" + EscapeLiteral(isSystem ? tableName : "@" + tableName) + "' AND ALIASID = '" + EscapeLiteral(fieldName) + "'");
            // With no row, FIELDID reads 0, which can be another field's ID: there is nothing to remove.
            bool found = !oRS.EoF;
            int resultValue = (int)oRS.Fields.Item("FIELDID").Value;
            ComObjects.FinalRelease(oRS);
            oRS = null;
            GC.WaitForPendingFinalizers();
            GC.Collect();
            if (!found) return;

            UserFieldsMD tempUserField = (UserFieldsMD)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.oUserFields);            

            // The same prefix rule as in the lookup: system tables keep their bare name, and user
            // tables get @.
            if (isSystem==false)
            {
                tableName = "@" + tableName;
            }

            // The metadata object is located by table id and the numeric FIELDID found above.
            tempUserField.GetByKey(tableName, resultValue);

            int res = 0;

            bool retry = true;
            while (retry)
            {
                try
                {
                    Thread.Sleep(TT_timeout);
                    res = tempUserField.Remove();
                    retry = false;
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error on userFieldRemove: " + ex.Message, Debug.DebugLevel.Exception);
                    retry = true;
                }
            }

            if (res != 0)
            {
                Debug.WriteMessage("@@@@@@@@@@@@@@" + res + " @@@@@@@", Debug.DebugLevel.Debug);
            }
            // -1120 raises RefCountExeption and other non-zero codes a plain Exception; on success
            // the removed field's name and id are logged.
            if (res == -1120)
            {
                throw new RefCountExeption("UserField " + fieldName + " not possible to remove: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else if (res != 0)
            {
                throw new Exception("UserField " + fieldName + " not possible to remove: " + B1Connector.GetB1Connector().Company.GetLastErrorDescription());
            }
            else
            {
                Debug.WriteMessage(string.Format("Field removed: FieldName({0}) FieldID({1})",
                    fieldName, resultValue),
                Debug.DebugLevel.Debug);
            }

            // On success the reference is only dropped and a collection forced; FinalRelease is
            // not called on this object.
            tempUserField = null;
            GC.Collect();
        }
    }
}
