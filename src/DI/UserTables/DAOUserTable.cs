/*
 * Maps a DTO class onto an SAP Business One user table by reflection: class attributes give the
 * table name and description, and properties marked ToPersist give the column definitions. Those
 * column definitions are gathered once per DTO type into a static cache, which also builds the
 * column list used by every full-record SELECT. Save, Load, Search and GetByWhereClause first
 * check that the table can be queried, creating the table and its fields through TableAccessor
 * when it cannot. Rows are read either with a DbDataReader from B1Connector or with a SAPbobsCOM
 * Recordset, depending on connector state and the company's transaction. Read values are turned
 * back into property values through per-type converters held in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Data.Common;
using System.Reflection;
using System.Data;

using SAPbobsCOM;

using BelreLio.Messaging;
using BelreLio.DBConnection;
using BelreLio.Utils;
using BelreLio.DI.UserTables;

namespace BelreLio.DI.UserTables
{
    /// <summary>
    /// DAOUserTable provides a databaseconnection and query and saving functions to an User Table in SAP.
    /// </summary>
    public class DAOUserTable : IDAO
    {
        /// <summary>
        /// The static field initializers run before this body, so the converters dictionary exists
        /// when the defaults are registered, and every instance finds them in place.
        /// </summary>
        static DAOUserTable()
        {
            LoadDefaultConverters();
        }

        /// <summary>
        /// Creates DAO for a User Table in database.
        /// </summary>
        /// <param name="dto">Objekt containing the data.</param>
        public DAOUserTable(IDTOUserTable dto)
        {
            this.dto = dto;
            Type t = dto.GetType();
            // Only the first Tablename attribute found is used, including one inherited from a
            // base class.
            object[] atts = Attribute.GetCustomAttributes(t, typeof(Tablename), true);
            if (atts.Length > 0) tablename = ((Tablename)atts[0]).Value;
            else
            {
                // Fallback is the type name without its namespace: for "A.B.Orders" the text after
                // the last '.' gives "Orders". With no '.' present LastIndexOf is -1, so
                // Substring(0) keeps the whole name.
                tablename = dto.GetType().ToString();
                try { tablename = tablename.Substring(tablename.LastIndexOf('.') + 1); }
                catch { }
            }
            // Without a Description attribute the table description repeats the table name.
            atts = Attribute.GetCustomAttributes(t, typeof(Description), true);
            if (atts.Length > 0) tabledesc = ((Description)atts[0]).Value;
            else tabledesc = tablename;
        }

        /// <summary>
        /// Shared by all instances and keyed by the exact property type. A property whose type has
        /// no entry cannot be read back from the database.
        /// </summary>
        private static Dictionary<Type, IDBconverter> converters = new Dictionary<Type, IDBconverter>();

        /// <summary>
        /// Add own converter.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="conv"></param>
        public static void AddConverter(Type type, IDBconverter conv)
        {
            // Dictionary.Add throws when the type already has a converter, so a default converter
            // cannot be replaced through this method.
            converters.Add(type, conv);
        }

        /// <summary>
        /// Gets the field name used in the database for the property given.
        /// </summary>
        /// <param name="pInfo"></param>
        /// <returns></returns>
        internal string GetFieldnameFromProperty(PropertyInfo pInfo)
        {
            // The property name is the default. A FieldName attribute overrides it. The database
            // column is this name prefixed with "U_".
            string fieldname = pInfo.Name;
            object[] att = Attribute.GetCustomAttributes(pInfo, typeof(FieldName), true);
            if (att.Length > 0)
            {
                fieldname = ((FieldName)att[0]).Value;
            }
            return fieldname;
        }

        /// <summary>
        /// When false, TableExists answers true without touching the database, so no table or field
        /// creation happens.
        /// </summary>
        private bool checkTableExists = true;
        /// <summary>
        /// Define if table should be checked and created if not existing.
        /// </summary>
        public bool CheckTableExists
        {
            get { return checkTableExists; }
            set { checkTableExists = value; }
        }


        /// <summary>
        /// Defines wheter a table exists yet or not.
        /// </summary>
        /// <returns></returns>
        public bool TableExists()
        {
            // Skips the probe query entirely when checking is switched off.
            if (!checkTableExists)
            {
                return true;
            }

            // Fills cacheInfo, whose DefaultQuery is needed for the probe below.
            GetFields();

            try
            {
                // The probe selects every persisted column, so a missing column fails just like a
                // missing table. CreateActualTable then tries to add the fields. TOP 1 keeps the
                // read small.
                System.String query = "SELECT TOP 1 [Code], [Name]";
                query = query + cacheInfo.DefaultQuery;
                // User tables are addressed as "@" plus the upper-cased table name.
                query = query + " FROM [@" + tablename.ToUpper() + "]";

                // If reading InTransaction throws, the error is logged and the company is treated
                // as not in a transaction.
                bool inTrans = false;
                try { inTrans = B1Connector.GetB1Connector().Company.InTransaction; }
                catch(Exception e) { Debug.WriteMessage("Check - InTransaction failed: " + e, Debug.DebugLevel.Exception); }
                // The reader path is used only when the SQL connector is initialised and no
                // company transaction is open. Otherwise the query goes through a COM Recordset.
                if (BelreLio.DBConnection.SqlConnector.IsSqlConnectorInitialised && !inTrans)
                {
                    if (Global.DbType == Global.DATABASE.HANA)
                    {
                        query = Hana.ConvertSqlQuery2HanaQuery(query);
                    }

                    // The reader is opened and disposed without reading: success of the query
                    // alone is the answer.
                    using (System.Data.Common.DbDataReader res = BelreLio.B1Connector.GetB1Connector().ExecuteReader(query))
                    {
                        //do nothing but proof if data base exists
                    }
                }
                else
                {
                    SAPbobsCOM.Recordset res = null;
                    try
                    {
                        if (Global.DbType == Global.DATABASE.HANA)
                        {
                            query = Hana.ConvertSqlQuery2HanaQuery(query);
                        }

                        res = (SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
                        res.DoQuery(query);
                    }
                    finally
                    {
                        // Runs even when DoQuery throws, releasing the recordset and then forcing
                        // pending finalizers and a collection.
                        ComObjects.FinalRelease(res);
                        res = null;
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception counts as "table does not exist", including a missing column or a
                // failed connection.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save DTO to external data source. It is checked if database exist and tries to save Fields.
        /// </summary>
        public void Save()
        {
            // Table and fields are created before writing, so a first Save on a new DTO type sets
            // up the table.
            if (!TableExists())
            {
                CreateActualTable();
            }

            GetFields();
            //Get the data from the object Fields to db-entries
            Dictionary<string, object> fieldentries = new Dictionary<string, object>();
            foreach (PropertyInfo p in cacheInfo.PropertyInfos)
            {
                string fieldname = GetFieldnameFromProperty(p);

                if (cacheInfo.IsToPersist.ContainsKey(p.Name))
                {
                    object val = p.GetValue(dto, null);
                    // Null values and default(DateTime) (0001-01-01) are written as empty strings
                    // instead of their values.
                    if (val == null || (val is DateTime && ((DateTime)val) == new DateTime()))
                    {
                        fieldentries.Add(fieldname, "");
                    }
                    else
                    {
                        fieldentries.Add(fieldname, val);
                    }
                }
            }

            // Add or update values to database
            if (dto.Code == "" || dto.Code == null)
            {
                // An empty or null Code means a new record. The code returned by addData is stored
                // in the DTO, so a later Save updates that row.
                dto.Code = TableAccessor.addData(fieldentries, this.tablename.ToUpper());
            }
            else
            {
                // Only persisted fields are sent. Code itself is the row key and is not in
                // fieldentries.
                TableAccessor.updateData(dto.Code, fieldentries, this.tablename.ToUpper());
            }
        }

        /// <summary>
        /// Fill the DTO with values from the database. Table data does not exist: Create it. Data does not exist -> Exception.
        /// </summary>
        /// <exception cref="DAOExeption">No record found for set Code.</exception>
        public void Load()
        {
            // Loading needs a Code. Without one the same "no item" exception as for a missing row
            // is thrown.
            if (dto.Code == null || dto.Code == "")
            { //nix laden
                throw new DAOExeption("No item in Table " + this.tablename + " where the given Code ='" + dto.Code + "' matches");
            }

            if (!TableExists())
            {
                CreateActualTable();
            }


            GetFields();

            String query = "SELECT [Code], [Name]";
            query = query + cacheInfo.DefaultQuery;
            query = query + " FROM [@" + tablename.ToUpper() + "] ";
            // Single quotes in the code are doubled so the value stays one string literal; for
            // example O'B becomes 'O''B'.
            query = query + " WHERE [Code]='" + dto.Code.Replace("'", "''") + "'";

            if (Global.DbType == Global.DATABASE.HANA)
            {
                query = Hana.ConvertSqlQuery2HanaQuery(query);
            }
            using (System.Data.Common.DbDataReader res = B1Connector.GetB1Connector().ExecuteReader(query))
            {
                // Only the first row is read. No matching row raises DAOExeption.
                if (!res.Read())
                {
                    throw new DAOExeption("No item in Table " + this.tablename + " where the given Code ='" + dto.Code + "' matches");
                }

                foreach (PropertyInfo p in cacheInfo.PropertyInfos)
                {
                    string fieldname = GetFieldnameFromProperty(p);
                    if (cacheInfo.IsToPersist.ContainsKey(p.Name))
                    {
                        // Each column is read as text, parsed by the converter for the property's
                        // type, then passed through Convert.ChangeType before being set.
                        String val = res["U_" + fieldname].ToString();
                        p.SetValue(dto, Convert.ChangeType(FromDBstringToObject(p.PropertyType, val), p.PropertyType), null);
                    }
                }
            }
        }

        /// <summary>
        /// Create the user table for the dto if it does not exist yet.
        /// </summary>
        public void CreateTable()
        {
            // Forces the existence check on even when CheckTableExists is false, then restores the
            // caller's setting.
            bool oldState = checkTableExists;
            checkTableExists = true;
            if (!TableExists())
                CreateActualTable();

            checkTableExists = oldState;
        }

        /// <summary>
        /// Remove existing dto table.
        /// </summary>
        public void RemoveTable()
        {
            TableAccessor.removeTable(this.tablename.ToUpper());
        }

        /// <summary>
        /// Get Data from Database from given Fields. If no fields are given, all Fields are searched.
        /// </summary>
        /// <param name="fieldsToSearch">Array containing the name of field to search for.</param>
        public List<IDTO> Search(String[] fieldsToSearch)
        {
            // A null array stays null, which the list overload reads as "consider every persisted
            // field".
            return Search(fieldsToSearch == null ? null : new List<string>(fieldsToSearch));
        }

        /// <summary>
        /// Get Data from Database from given Fields.
        /// </summary>
        /// <param name="fieldsToSearch">List containing the name of field to search for.</param>
        public List<IDTO> Search(List<string> fieldsToSearch)
        {
            // Builds one LIKE condition per persisted field that has a non-empty value in the
            // template DTO, joined with AND.
            String whereString = "WHERE ";

            GetFields();

            foreach (PropertyInfo p in cacheInfo.PropertyInfos)
            {
                string name = GetFieldnameFromProperty(p);
                if (cacheInfo.IsToPersist.ContainsKey(p.Name))
                {
                    // The filter compares against the database field name (FieldName attribute),
                    // not the property name.
                    if (fieldsToSearch != null && !fieldsToSearch.Exists((s)=> s==name))
                    {
                        continue;
                    }
                    object ob = p.GetValue(dto, null);
                    // Value-type properties always give a non-empty string, e.g. an int 0 yields
                    // "0", so they add a condition whenever they are included.
                    string value = ob == null ? "" : ob.ToString();
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (whereString != "WHERE ") whereString = whereString + " AND ";
                        // '*' becomes the SQL wildcard and quotes are doubled. For a value Ab* on
                        // field Name this adds [U_Name] LIKE 'Ab%'.
                        whereString = whereString + "[U_" + name + "] LIKE '" + value.Replace("*", "%").Replace("'", "''") + "'";
                    }
                }
            }
            // Rows with U_DeletedF equal to 'Y' are excluded whether or not any field condition
            // was added.
            if (whereString == "WHERE ")
            {
                whereString = "WHERE [U_DeletedF]<>'Y'";
            }
            else
            {
                whereString = whereString + " AND [U_DeletedF]<>'Y'";
            }
            return GetByWhereClause(whereString);
        }

        /// <summary>
        /// Search Table for records matching the given where clause
        /// </summary>
        /// <param name="whereString">The where clause appended to the query (e.g. WHERE [U_Field1]='test')</param>
        /// <returns>All items found with the provided query</returns>
        public List<IDTO> GetByWhereClause(String whereString)
        {
            // The caller's whereString is appended as it is, so it must start with WHERE or be
            // empty.
            List<IDTO> result = new List<IDTO>();
            
            if (!this.TableExists())
            {
                CreateActualTable();
            }

            GetFields();
            String query = "SELECT [Code], [Name]";
            query = query + cacheInfo.DefaultQuery;
            query = query + " FROM [@" + tablename.ToUpper() + "] ";

            query = query + whereString;

            bool inTrans = false;
            try { inTrans = B1Connector.GetB1Connector().Company.InTransaction; }
            catch(Exception e) { Debug.WriteMessage("Check - InTransaction failed: " + e, Debug.DebugLevel.Exception); }
            if (BelreLio.DBConnection.SqlConnector.IsSqlConnectorInitialised && !inTrans)
            {
                if (Global.DbType == Global.DATABASE.HANA)
                {
                    query = Hana.ConvertSqlQuery2HanaQuery(query);
                }

                using (System.Data.Common.DbDataReader res = BelreLio.B1Connector.GetB1Connector().ExecuteReader(query))
                {
                    while (res.Read())
                    {
                        // Each row gets a new instance of the DTO's runtime type, created through
                        // its parameterless constructor.
                        IDTOUserTable temp = (IDTOUserTable)Activator.CreateInstance(this.DTO.GetType());
                        foreach (PropertyInfo p in cacheInfo.PropertyInfos)
                        {
                            string fieldname = GetFieldnameFromProperty(p);
                            if (cacheInfo.IsToPersist.ContainsKey(p.Name))
                            {
                                String val = res["U_" + fieldname].ToString();
                                p.SetValue(temp, Convert.ChangeType(FromDBstringToObject(p.PropertyType, val), p.PropertyType), null);
                            }
                        }
                        // Code is filled after the persisted properties, so every returned DTO can
                        // be saved back as an update.
                        temp.Code = res["Code"].ToString();
                        result.Add(temp);
                    }
                }
            }
            else
            {
                // Same mapping as the reader branch, but through a COM Recordset when the SQL
                // connector is not initialised or a transaction is open.
                SAPbobsCOM.Recordset res = (SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
                try
                {
                    try
                    {
                        if (Global.DbType == Global.DATABASE.HANA)
                        {
                            string tempSQlStatement = Hana.ConvertSqlQuery2HanaQuery(query);
                            // After HANA conversion, one quoted multi-word phrase in the converted
                            // text is put back in unquoted form before running the query.
                            tempSQlStatement = tempSQlStatement.Replace("\"Swiss\" \"Layout\" Designer", "Swiss Layout Designer");
                            query = tempSQlStatement;
                        }
                        res.DoQuery(query);

                        // An empty result returns early. The finally block below still releases
                        // the recordset.
                        if (res.RecordCount == 0)
                        {
                            return result;
                        }

                        // Move the result pointer to the first record
                        res.MoveFirst();

                        // Iterates RecordCount times, advancing with MoveNext after each DTO is
                        // built.
                        for (int ri = 0; ri < res.RecordCount; ri++)
                        {
                            IDTOUserTable temp = (IDTOUserTable)Activator.CreateInstance(this.DTO.GetType());
                            foreach (PropertyInfo p in cacheInfo.PropertyInfos)
                            {
                                string fieldname = GetFieldnameFromProperty(p);
                                if (cacheInfo.IsToPersist.ContainsKey(p.Name))
                                {
                                    String val = res.Fields.Item("U_" + fieldname).Value.ToString();
                                    p.SetValue(temp, Convert.ChangeType(FromDBstringToObject(p.PropertyType, val), p.PropertyType), null);
                                }
                            }
                            temp.Code = res.Fields.Item("Code").Value.ToString();
                            result.Add(temp);
                            res.MoveNext();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.WriteMessage("GetByWhereClause failed: " + e, Debug.DebugLevel.Exception);
                        // The failure is logged and rethrown unchanged, so callers still see the
                        // original exception.
                        throw;
                    }
                }
                finally
                {
                    ComObjects.FinalRelease(res);
                    res = null;
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
            return result;
        }

        /// <summary>
        /// Search Table for records matching the given where clause
        /// </summary>
        /// <param name="whereString">The where clause appended to the query (e.g. WHERE [U_Field1]='test')</param>
        /// <returns>A list of indices for all items found with the provided query</returns>
        public LinkedList<string> GetIndicesByWhereClause(String whereString)
        {
            // Returns only Code values, in the order the database delivers them.
            LinkedList<string> result = new LinkedList<string>();
            Type t = this.dto.GetType();
            if (!this.TableExists())
            {
                CreateActualTable();
            }

            // Selects Code alone, so the field cache is not needed here.
            String query = "SELECT [Code]";
            query = query + " FROM [@" + tablename.ToUpper() + "] ";
            query = query + whereString;
            if (Global.DbType == Global.DATABASE.HANA)
            {
                query = Hana.ConvertSqlQuery2HanaQuery(query);
            }

            // The choice of reader here depends only on the SQL connector state. The company
            // transaction is not consulted.
            if (BelreLio.DBConnection.SqlConnector.IsSqlConnectorInitialised)
            {
                using (System.Data.Common.DbDataReader res = BelreLio.B1Connector.GetB1Connector().ExecuteReader(query))
                {
                    while (res.Read())
                    {
                        result.AddLast(res["Code"].ToString());
                    }
                }
            }
            else
            {
                SAPbobsCOM.Recordset res = (SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
                res.DoQuery(query);
                // An empty result returns the empty list straight away.
                if (res.RecordCount == 0)
                {
                    return result;
                }

                // Move the result pointer to the first record
                res.MoveFirst();

                // Reads until EoF instead of counting RecordCount.
                while (!res.EoF)
                {
                    result.AddLast(res.Fields.Item("Code").Value.ToString());
                    res.MoveNext();
                }

                ComObjects.FinalRelease(res);
                res = null;
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            return result;
        }

        /// <summary>
        /// Get first entry in database.
        /// </summary>
        /// <returns>Data.</returns>
        public IDTO MoveFirst()
        {
            // Code is cast to numeric so ordering is by number. With codes "2", "10" and "3", MIN
            // gives 2, where text ordering would give "10". Rows with U_DeletedF 'Y' are skipped.
            String query = "SELECT \"Code\" FROM \"@" + tablename.ToUpper() + "\" " +
                "WHERE CAST(\"Code\" AS Numeric)=(SELECT MIN(CAST(\"Code\" AS NUMERIC)) AS \"Code\" FROM " +
                "\"@" + tablename.ToUpper() + "\" WHERE \"U_DeletedF\" <> 'Y')";

            String n = "";

            using (DbDataReader res = B1Connector.GetB1Connector().ExecuteReader(query))
            {
                if (res.Read())
                {
                    n = (res["Code"].ToString());
                }
                else
                {
                    // Raised when no non-deleted row exists.
                    throw new DAOExeption("No first record found.");
                }
            }

            // The full record is then loaded through GetByWhereClause, which returns a DTO with
            // every persisted field filled.
            List<IDTO> rs = GetByWhereClause("WHERE \"Code\" = '" + n + "'");

            return rs[0];
        }

        /// <summary>
        /// Get last entry in database.
        /// </summary>
        /// <returns>Data.</returns>
        public IDTO MoveLast()
        {
            // Same as MoveFirst but with MAX, so the highest numeric code among non-deleted rows
            // is chosen.
            String query = "SELECT \"Code\" FROM \"@" + tablename.ToUpper() + "\" " +
                "WHERE CAST(\"Code\" AS Numeric)=(SELECT MAX(CAST(\"Code\" AS NUMERIC)) AS \"Code\" FROM " +
                "\"@" + tablename.ToUpper() + "\" WHERE \"U_DeletedF\" <> 'Y')";

            String n = "";
            using (DbDataReader res = B1Connector.GetB1Connector().ExecuteReader(query))
            {
                if (res.Read())
                {
                    n = (res["Code"].ToString());
                }
                else
                {
                    throw new DAOExeption("It is already last record");
                }
            }

            List<IDTO> rs = GetByWhereClause("WHERE \"Code\" = '" + n + "'");

            return rs[0];
        }

        /// <summary>
        /// Inquire the preceding record.
        /// </summary>
        /// <returns>Data. If there is no preceding record, the last record will be returned.</returns>
        public IDTO MovePrevious()
        {
            // Without a current code there is nothing to step back from, so navigation starts at
            // the last record.
            if (String.IsNullOrEmpty(dto.Code))
                return MoveLast();

            // The code is placed unquoted into a numeric comparison below, so only text accepted
            // by IsNumericCode gets that far.
            if (!IsNumericCode(dto.Code))
                return MoveLast();

            String query = "SELECT \"Code\" FROM \"@" + tablename.ToUpper() + "\" " +
                "WHERE CAST(\"Code\" AS Numeric)=(SELECT MAX(CAST(\"Code\" AS NUMERIC)) AS \"Code\" FROM " +
                "\"@" + tablename.ToUpper() + "\" WHERE CAST(\"Code\" AS NUMERIC)<" + dto.Code + " AND \"U_DeletedF\" <> 'Y')";

            String n = "";
            try
            {
                using (DbDataReader res = B1Connector.GetB1Connector().ExecuteReader(query))
                {
                    if (res.Read())
                    {
                        n = (res["Code"].ToString());
                    }
                    else
                    {
                        // Nothing below the current code: wraps around to the last record.
                        return MoveLast();
                    }
                }
            }
            catch (Exception )
            {
                // A query failure also falls back to the last record.
                return MoveLast();
            }
            List<IDTO> rs = GetByWhereClause("WHERE \"Code\" = '" + n + "'");

            return rs[0];
        }

        /// <summary>
        /// Inquire following record.
        /// </summary>
        /// <returns>Data. If there is no following record, the first record is returned.</returns>
        public IDTO MoveNext()
        {
            // Without a current code navigation starts at the first record.
            if (String.IsNullOrEmpty(dto.Code))
                return MoveFirst();

            // Unlike MovePrevious, a non-numeric code raises DAOExeption instead of falling back.
            if (!IsNumericCode(dto.Code))
                throw new DAOExeption("Code '" + dto.Code + "' is not numeric.");

            String query = "SELECT \"Code\" FROM \"@" + tablename.ToUpper() + "\" " +
                "WHERE CAST(\"Code\" AS Numeric)=(SELECT MIN(CAST(\"Code\" AS NUMERIC)) AS \"Code\" FROM " +
                "\"@" + tablename.ToUpper() + "\" WHERE CAST(\"Code\" AS NUMERIC)>" + dto.Code + " AND \"U_DeletedF\" <> 'Y')";

            String n = "";

            using (DbDataReader res = B1Connector.GetB1Connector().ExecuteReader(query))
            {
                if (res.Read())
                {
                    n = (res["Code"].ToString());
                }
                else
                {
                    // Nothing above the current code: wraps around to the first record.
                    return MoveFirst();
                }
            }
            List<IDTO> rs = GetByWhereClause("WHERE \"Code\" = '" + n + "'");

            return rs[0];
        }

        /// <summary>
        /// Parses with the invariant culture, allowing surrounding spaces, a sign and a '.' decimal
        /// point. " -3 " and "12.5" pass; "1,000" and "1e3" do not.
        /// </summary>
        private static bool IsNumericCode(string code)
        {
            decimal number;
            return decimal.TryParse(code,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out number);
        }


        private object FromDBstringToObject(Type t, string from)
        {
            // A missing converter (KeyNotFoundException) and any converter failure are both
            // wrapped in the same "Field converter not defined." exception, with the cause kept as
            // inner exception.
            try { return converters[t].GetObjectFromDBString(from); }
            catch (Exception e) { throw new Exception("Field converter not defined.", e); }
        }


        /// <summary>
        /// Called once from the static constructor. Each converter class registers itself through
        /// its own Add.
        /// </summary>
        private static void LoadDefaultConverters()
        {
            IntConverter.Add();
            DoubleConverter.Add();
            StringConverter.Add();
            LongConverter.Add();
            DateTimeConverter.Add();
        }

        private string tablename;
        private string tabledesc;

        private IDTOUserTable dto;

        /// <summary>
        /// The setter casts, so a value that is not an IDTOUserTable throws InvalidCastException.
        /// An already resolved cacheInfo is kept, so a DTO of the same type is expected.
        /// </summary>
        public IDTO DTO
        {
            get { return dto; }
            set { dto = (IDTOUserTable)value; }
        }

        /// <summary>
        /// Per-type reflection results. IsToPersist is used only as a set of property names (values
        /// are empty), and DefaultQuery holds the column list appended after Code and Name.
        /// </summary>
        private class CacheItem
        {
            public List<Field> Fields { get { return fields; } set { fields = value; } }
            public Dictionary<string, string> IsToPersist { get { return isToPersist; } set { isToPersist = value; } }
            public PropertyInfo[] PropertyInfos { get { return propertyInfos; } set { propertyInfos = value; } }
            public string DefaultQuery { get { return defaultQuery; } set { defaultQuery = value; } }

            public List<Field> fields = new List<Field>();
            public Dictionary<string, string> isToPersist = new Dictionary<string, string>();
            public PropertyInfo[] propertyInfos;
            public string defaultQuery;
        }
        /// <summary>
        /// Resolved lazily by GetFields and kept for the lifetime of this instance.
        /// </summary>
        private CacheItem cacheInfo;
        /// <summary>
        /// Keyed by the DTO type's full name and shared by all instances, so reflection runs once
        /// per type.
        /// </summary>
        private static Dictionary<string, CacheItem> cachedFields = new Dictionary<string, CacheItem>();

        private void GetFields()
        {
            // Later calls on the same instance reuse the already resolved cache.
            if (cacheInfo != null) return;

            Type t = dto.GetType();
            if (cachedFields.ContainsKey(t.FullName))
            {
                cacheInfo = cachedFields[t.FullName];
                return;
            }
            cacheInfo = new CacheItem();

            if (cacheInfo.PropertyInfos == null)
            {
                // Public and non-public instance properties are both examined. Only those marked
                // ToPersist are used.
                cacheInfo.PropertyInfos = t.GetProperties(
                      BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            cacheInfo.DefaultQuery = "";

            foreach (PropertyInfo p in cacheInfo.PropertyInfos)
            {
                if (IsToPersist(p))
                {
                    Field field = new Field();
                    object[] att = Attribute.GetCustomAttributes(p, typeof(FieldType), true);
                    if (att.Length > 0)
                    {
                        field.FieldType = ((FieldType)att[0]).Value;
                    }

                    att = Attribute.GetCustomAttributes(p, typeof(DefaultValue), true);
                    if (att.Length > 0)
                    {
                        field.DefaultValue = ((DefaultValue)att[0]).Value;
                    }
                    att = Attribute.GetCustomAttributes(p, typeof(Description), true);
                    if (att.Length > 0)
                    {
                        field.Description = ((Description)att[0]).Value;
                    }
                    att = Attribute.GetCustomAttributes(p, typeof(Size), true);
                    if (att.Length > 0)
                    {
                        field.Size = ((Size)att[0]).Value;
                    }
                    att = Attribute.GetCustomAttributes(p, typeof(SubType), true);
                    if (att.Length > 0)
                    {
                        field.SubType = ((SubType)att[0]).Value;
                    }
                    att = Attribute.GetCustomAttributes(p, typeof(Mandatory), true);
                    if (att.Length > 0)
                    {
                        field.Mandatory = ((Mandatory)att[0]).Value;
                    }
                    att = Attribute.GetCustomAttributes(p, typeof(LinkedTable), true);
                    if (att.Length > 0)
                    {
                        field.LinkedTable = ((LinkedTable)att[0]).Value;
                    }
                    // Several ValidValue attributes may sit on one property. Each adds a key/value
                    // pair.
                    att = Attribute.GetCustomAttributes(p, typeof(ValidValue), true);
                    if (att.Length > 0)
                    {
                        foreach (object at in att)
                        {
                            ValidValue vv = (ValidValue)at;
                            field.addValidValue(vv.Key, vv.Value);
                        }
                    }
                    field.FieldName = GetFieldnameFromProperty(p);

                    cacheInfo.Fields.Add(field);
                    cacheInfo.IsToPersist.Add(p.Name, "");

                    // For fields Qty and Price the list becomes ",[U_Qty],[U_Price]", which
                    // follows "[Code], [Name]" in the SELECT.
                    cacheInfo.DefaultQuery = cacheInfo.DefaultQuery + ",[U_" + field.FieldName + "]";
                }
            }
            // Stored only after all fields are built, so other instances of this type reuse this
            // cache.
            cachedFields.Add(t.FullName, cacheInfo);
        }

        private bool IsToPersist(PropertyInfo p)
        {
            object[] att1 = Attribute.GetCustomAttributes(p, typeof(ToPersist), true);
            // Persistence is decided only by the presence of the ToPersist marker, inherited
            // attributes included.
            return att1.Length > 0; ;
        }

        private void CreateActualTable()
        {
            // The table is created as a no-object user table under its declared name, before any
            // field is added.
            TableAccessor.CreateUserTable(tablename, tabledesc, BoUTBTableType.bott_NoObject);

            GetFields();

            // A failing field is logged and skipped, so the remaining fields are still attempted.
            // That keeps tables that exist with only some of their fields usable.
            foreach (Field f in cacheInfo.Fields)
            {
                try
                {
                    TableAccessor.addField(f.FieldName,
                                         f.Description,
                                         f.FieldType,
                                         f.Size,
                                         f.Mandatory,
                                         f.DefaultValue,
                                         f.LinkedTable,
                                         f.ValidValues,
                                         f.SubType,
                                         this.tablename);
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("exeption: " + ex.Message, Debug.DebugLevel.Exception);
                }
            }
        }
    }
}
