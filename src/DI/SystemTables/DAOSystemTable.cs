/*
 * Provides the base data-access object for a system table described by attributes on its DTO type.
 * The constructor takes the table name from the Tablename attribute or the DTO's class name, then
 * probes the table with a one-row query and throws DAOExeption if that fails. GetFields reads
 * properties marked ToPersist and their attributes into Field descriptions once. TableExists,
 * CreateTable and RemoveTable use that list to probe, add or remove the non-system columns through
 * TableAccessor. Subclasses provide Save, Load and GetByWhereClause; DefaultDAOSystemTable leaves
 * the first two empty and returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data.Common;

using BelreLio.Messaging;



namespace BelreLio.DI.SystemTables
{
    public abstract class DAOSystemTable : IDAO
    {

        /// <summary>
        /// Its type drives both the table name and the field list; the DTO setter casts, so any
        /// value that is not an IDTOSystemTable throws.
        /// </summary>
        private IDTOSystemTable dto;
        private string tablename;
        /// <summary>
        /// Null until the first call to GetFields; after that it is reused for every table
        /// operation.
        /// </summary>
        private List<Field> fields;
        private PropertyInfo[] propertyInfos = null;


        public abstract void Save();
        public abstract void Load();
        public abstract List<IDTO> GetByWhereClause(string whereString);

        /// <summary>
        /// Defaults to true; while false, TableExists reports true without querying.
        /// </summary>
        private bool checkTableExists = true;
        public DAOSystemTable(IDTOSystemTable dto)
        {
            this.dto = dto;
            Type dto_Type = dto.GetType();
            object[] attr = Attribute.GetCustomAttributes(dto_Type, typeof(Tablename), true);
            if (attr.Length > 0)
            {
                tablename = ((Tablename)attr[0]).Value;
            }
            else
            {
                // Without the attribute, the full type name is cut after its last dot, so
                // "Ns.MyTable" becomes "MyTable".
                tablename = dto.GetType().ToString();
                try
                {
                    tablename = tablename.Substring(tablename.LastIndexOf('.') + 1);
                }
                catch
                {

                }
            }
            try
            {
                // Any failure of this probe, including a connection error, is reported as a
                // missing or non-system table.
                String query = "SELECT TOP 1 * FROM " + tablename;
                using (DbDataReader RecDataRec = B1Connector.GetB1Connector().ExecuteReader(query))
                {
                    RecDataRec.Read();
                }

             
            }
            catch
            {
                throw new DAOExeption("Table does not exist or is no SystemTable");
            }

        }



        private void GetFields()
        {
            // Built only once per instance; later calls reuse the cached list.
            if (fields != null) return;
            fields = new List<Field>();

            Type dto_Type = dto.GetType();
            propertyInfos = dto_Type.GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

            foreach (PropertyInfo p in propertyInfos)
            {
                if (IsToPersist(p))
                {
                    Field field = new Field();

                    object[] attr = Attribute.GetCustomAttributes(p, typeof(FieldType), true);
                    if (attr.Length > 0)
                    {
                        field.FieldType = ((FieldType)attr[0]).Value;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(DefaultValue), true);
                    if (attr.Length > 0)
                    {
                        field.DefaultValue = ((DefaultValue)attr[0]).Value;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(Description), true);
                    if (attr.Length > 0)
                    {
                        field.Description = ((Description)attr[0]).Value;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(Size), true);
                    if (attr.Length > 0)
                    {
                        field.Size = ((Size)attr[0]).Value;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(SubType), true);
                    if (attr.Length > 0)
                    {
                        field.SubType = ((SubType)attr[0]).Value;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(Mandatory), true);
                    if (attr.Length > 0)
                    {
                        field.Mandatory = ((Mandatory)attr[0]).Value;
                    }

                    // The attribute's presence alone marks a system field, which TableExists,
                    // CreateActualTable and RemoveTable all skip.
                    attr = Attribute.GetCustomAttributes(p, typeof(SystemField), true);
                    if (attr.Length > 0)
                    {
                        field.SystemField = true;
                    }

                    attr = Attribute.GetCustomAttributes(p, typeof(LinkedTable), true);
                    if (attr.Length > 0)
                    {
                        field.LinkedTable = ((LinkedTable)attr[0]).Value;
                    }

                    // Every ValidValue attribute on the property is added, not just the first.
                    attr = Attribute.GetCustomAttributes(p, typeof(ValidValue), true);
                    foreach (object o in attr)
                    {
                        ValidValue vv = (ValidValue)o;
                        field.addValidValue(vv.Key, vv.Value);
                    }


                    // The name stays without the "U_" prefix; TableExists adds that prefix when it
                    // builds the query.
                    attr = Attribute.GetCustomAttributes(p, typeof(FieldName), true);
                    if (attr.Length > 0)
                    {
                        field.FieldName = ((FieldName)attr[0]).Value;
                    }
                    else
                    {
                        field.FieldName = p.Name;
                    }

                    fields.Add(field);
                }
            }

        }

        public bool CheckTableExists
        {
            get
            {
                return checkTableExists;
            }
            set
            {
                checkTableExists = value;
            }
        }


        private bool IsToPersist(PropertyInfo p)
        {
            object[] attr = Attribute.GetCustomAttributes(p, typeof(ToPersist), true);
            return (attr.Length > 0);
        }

        public bool TableExists()
        {

            if (!checkTableExists)
            {
                return true;
            }
            try
            {
                GetFields();
                // Lists each non-system field, for example fields B and C give SELECT TOP 1
                // "U_B","U_C" FROM the table, and the Substring drops the trailing comma.
                string fielString = "SELECT TOP 1 ";
                if (fields.Count == 0)
                {
                    fielString += " 1 ";
                }
                else
                {
                    foreach (Field fi in fields)
                    {
                        if (!fi.SystemField)
                        {
                            fielString = fielString + "\"U_" + fi.FieldName + "\",";
                        }
                    }
                    fielString = fielString.Substring(0, fielString.Length - 1);
                }


                string query = fielString + " FROM " + tablename;


                Debug.WriteMessage(query, Debug.DebugLevel.Debug);


                // This is done to test if the table or the underlying fields are existing or not
                try
                {
                    // The reader is disposed without being read; opening it without error is what
                    // shows that the columns exist.
                    using (DbDataReader checkReader = B1Connector.GetB1Connector().ExecuteReader(query))
                    {
                    }
                }
                catch
                {
                    // If the direct query fails, the same query is tried through a DI API
                    // recordset. A failure there reaches the outer catch, which returns false.
                    SAPbobsCOM.Recordset rs = null;
                    try
                    {
                        rs = (SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                        rs.DoQuery(query);
                    }
                    finally
                    {
                        // Releases the COM recordset and forces a collection so its handle is
                        // freed even when DoQuery throws.
                        ComObjects.FinalRelease(rs);
                        rs = null;
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }

                }
            }
            catch
            {
                return false;
            }
            return true;


        }

        public virtual List<IDTO> Search(List<string> fieldsToSearch)
        {

            return Search(fieldsToSearch.ToArray());
        }

        public virtual List<IDTO> Search(string[] fieldsToSearch)
        {
            // The field list is ignored; the result is everything GetByWhereClause returns for an
            // empty clause.
            return GetByWhereClause("");
        }

        public void CreateTable()
        {
            // temporarily enforce the check
            bool checkTemp = checkTableExists;
            // Forces a real probe even while checks are turned off, then puts the previous setting
            // back.
            checkTableExists = true;
            if (!TableExists())
            {
                CreateActualTable();
            }
            checkTableExists = checkTemp;
        }

        private void CreateActualTable()
        {
            GetFields();

            foreach (Field field in fields)
            {
                if (!field.SystemField)
                {
                    // Fields are added one at a time, and a failure is only logged, so a run can
                    // leave some fields created and others not.
                    try
                    {
                        TableAccessor.addField(field.FieldName, field.Description, field.FieldType,
                                               field.Size, field.Mandatory, field.DefaultValue,
                                               field.LinkedTable, field.ValidValues, field.SubType, tablename);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteMessage("exeption: " + ex.Message, Debug.DebugLevel.Exception);
                    }
                }
            }
        }

        public void RemoveTable()
        {
            GetFields();

            foreach (Field field in fields)
            {
                if (!field.SystemField)
                {
                    try
                    {
                        // Same per-field handling as creation: errors are logged and the remaining
                        // fields are still processed.
                        TableAccessor.removeField(field.FieldName, tablename, true);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteMessage("exeption: " + ex.Message, Debug.DebugLevel.Exception);
                    }
                }
            }
        }

        public IDTO DTO
        {
            get
            {
                return dto;
            }
            set
            {
                dto = (IDTOSystemTable)value;
            }
        }

        public virtual IDTO MoveFirst()
        {
            // Navigation is unsupported unless a subclass overrides these methods.
            throw new NotImplementedException("Not implemented method!");
        }

        public virtual IDTO MoveLast()
        {
            throw new NotImplementedException("Not implemented method!");
        }

        public virtual IDTO MovePrevious()
        {
            throw new NotImplementedException("Not implemented method!");
        }

        public virtual IDTO MoveNext()
        {
            throw new NotImplementedException("Not implemented method!");
        }


    }

    /// <summary>
    /// Gives system tables a DAO with nothing to load or save: Save and Load do nothing, and every
    /// query returns an empty list.
    /// </summary>
    public class DefaultDAOSystemTable : DAOSystemTable
    {
        public DefaultDAOSystemTable(DTOSystemTable dto)
            : base(dto)
        {
        }
        public override void Save()
        {
        }
        public override void Load()
        {
        }
        public override List<IDTO> GetByWhereClause(string whereString)
        {

            return new List<IDTO>();

        }
    }
}
