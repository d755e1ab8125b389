using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// This class provides an object-oriented representation of a system data source object in SAP.
    /// </summary>
    /// <remarks>
    /// No documentation available as to how this component works,<b> consider things to be wrong! (if you are able to figure out something better then you are welcome to make corrections here)</b>
    /// </remarks>
    public class SystemDatasource : Component, IUnique
    {
        /// <summary>
        /// Provides information about a single field in a DBDataSource.
        /// </summary>
        /// <remarks>
        /// No documentation available as to how this class works,<b> consider things to be wrong! (if you are able to figure out something better then you are welcome to make corrections here)</b>
        /// </remarks>
        public class Field
        {
            /// <summary>
            /// The field types that a field can have.
            /// </summary>
            /// <remarks>
            /// No documentation available as to how this enumerator-type works,<b> consider things to be wrong! (if you are able to figure out something better then you are welcome to make corrections here)</b>
            /// </remarks>
            public enum FieldsType
            {
                /// <summary>
                /// Field type not defined.
                /// </summary>
                NotDefined = 0,
                /// <summary>
                /// Alphanumeric type.
                /// </summary>
                AlphaNumeric = 1,
                /// <summary>
                /// Integer type.
                /// </summary>
                Integer = 2,
                /// <summary>
                /// Float number type.
                /// </summary>
                Float = 5,
                /// <summary>
                /// Text type.
                /// </summary>
                Text = 3,
                /// <summary>
                /// Date type.
                /// </summary>
                Date = 4
            }

            /// <summary>
            /// The wrapper holds the SAP field and reads every property from it on demand, so
            /// values reflect the field at the time of the call.
            /// </summary>
            private SAPbouiCOM.Field @field;

            internal Field(SAPbouiCOM.Field @field)
            {
                this.@field = @field;
            }

            /// <summary>
            /// Represents the field name of a field in the DBDataSource.
            /// </summary>
            public string Name
            {
                get { return @field.Name; }
            }

            /// <summary>
            /// Represents the field size of a field in the DBDataSource.
            /// </summary>
            public int Size
            {
                get { return @field.Size; }
            }

            /// <summary>
            /// Represents the field type of a field in the DBDataSource.
            /// </summary>
            public FieldsType FieldType
            {
                // The SAP type code is cast without a range check. The enum values follow those
                // codes, so Float is 5 and Text is 3 despite their order above. An unknown code
                // yields an unnamed enum value.
                get { return (FieldsType) @field.Type; }
            }
        }

        private static Random rnd = new Random();

        /// <summary>
        /// Captured from the form when the wrapper is built and never refreshed; Query uses it to
        /// refuse system forms.
        /// </summary>
        private bool isSystemForm;

        /// <summary>
        /// Null until connected. Every member that talks to SAP checks this first and throws
        /// OperationNotAllowedException while it is null.
        /// </summary>
        private SAPbouiCOM.DBDataSource sapSystemDatasource;

        /// <summary>
        /// Holds the table name only while unconnected; once connected, UniqueID reads the name
        /// from SAP instead.
        /// </summary>
        private string tableName = "";

        /// <summary>
        /// Primarily intended to be called using CreateNew.
        /// </summary>
        protected SystemDatasource()
        {
        }

        /// <summary>
        /// Creates a new instance that is not connected to a SAP component yet.
        /// </summary>
        /// <returns>A component that is not connected with SAP and has an uninitialized UID property.</returns>
        public static SystemDatasource CreateNew()
        {
            // The result is unconnected: the table name comes from UniqueID and the SAP object is
            // not set.
            return new SystemDatasource();
        }


        /// <summary>
        /// Create a new SystemDatabase component that is connected to an existing database in SAP.
        /// </summary>
        /// <param name="tableName">The table name specifying the table in the database to connect with.</param>
        /// <returns>A SystemDatabase  component that is connected to the SAP component with the specified id.</returns>
        /// <exception cref="CouldNotCreateObjectException">Thrown if a data source with the specified table name doesn't exist.</exception>
        public static SystemDatasource GetFromUID(Form form, string tableName)
        {
            // The form's system flag is copied first so Query can refuse system forms later.
            SystemDatasource ret = new SystemDatasource();
            ret.isSystemForm = form.IsSystem;
            // Looks the form up in the running client by its UID, then the data source by table
            // name among that form's DB data sources.
            ret.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).DataSources.DBDataSources.Item(tableName);
            // A null result from the lookup is turned into CouldNotCreateObjectException naming
            // the table.
            if (ret.sapSystemDatasource == null)
            {
                throw new CouldNotCreateObjectException("SystemDatasource table name " + tableName + " not found");
            }
            return ret;
        }

        internal static SystemDatasource GetFromSAPObject(Form form, SAPbouiCOM.DBDataSource source)
        {
            // Unlike GetFromUID, the source is taken as given and not checked for null.
            SystemDatasource ret = new SystemDatasource();
            ret.isSystemForm = form.IsSystem;
            ret.SAPObject = source;
            return ret;
        }

        /// <summary>
        /// Deletes all the existing record in the data source.
        /// </summary>
        public void Clear()
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not clear the data source if it isn't created in SAP.");
            }
            sapSystemDatasource.Clear();
        }

        /// <summary>
        /// Returns data from a particular record and field according to their indices. Works for system and regular datasources alike.
        /// </summary>
        /// <param name="index">If System: a long nimber (0,1,...), else: The given field index. </param>
        /// <param name="recordNumber">Record number, 0 based.</param>
        /// <returns>Requested value</returns>
        public string GetValue(int index, int recordNumber)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not get a value if the data source isn't created in SAP.");
            }
            // The int overload selects the field by position; the string overload below selects it
            // by its field ID.
            return sapSystemDatasource.GetValue(index, recordNumber);
        }

        /// <summary>
        /// Returns data from a particular record and field according to their internal IDs.
        /// </summary>
        /// <param name="index">If System: a long nimber (0,1,...), else: The given field internal ID. Internal ID are usually like TableName_int.</param>
        /// <param name="recordNumber">Record number, 0 based.</param>
        /// <returns>Requested value</returns>
        public string GetValue(string index, int recordNumber)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not get a value if the data source isn't created in SAP.");
            }
            return sapSystemDatasource.GetValue(index, recordNumber);
        }

        /// <summary>
        /// Inserts a new record at the position specified.
        /// </summary>
        /// <param name="recordNumber">Record position to insert at, 0 based.</param>
        public void InsertRecord(int recordNumber)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not insert the record if the data source isn't created in SAP.");
            }
            sapSystemDatasource.InsertRecord(recordNumber);
        }

        /// <summary>
        /// Checks whether a query may be executed on the data source. Queries on data sources of system forms are not allowed.
        /// </summary>
        public void Query()
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not execute a query if the data source isn't created in SAP.");
            }
            // This applies even when the data source is connected; the flag was fixed when the
            // wrapper was built.
            if (isSystemForm)
            {
                throw new OperationNotAllowedException("Queries on system data sources from systems forms are not allowed.");
            }
        }

        /// <summary>
        /// Removes the record specified.
        /// </summary>
        /// <param name="recordNumber">Position of record to remove, 0 based.</param>
        public void RemoveRecord(int recordNumber)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not remove the record if the data source isn't created in SAP.");
            }
            sapSystemDatasource.RemoveRecord(recordNumber);
        }

        /// <summary>
        /// Sets the specified values in the Data Source. Works for system and regular datasources alike.
        /// </summary>
        /// <param name="index">If System: a long nimber (0,1,...), else: The given field index. </param>
        /// <param name="recordNumber">Record number, 0 based.</param>
        /// <param name="value">Value to set.</param>
        public void SetValue(int index, int recordNumber, string value)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not set a value if the data source isn't created in SAP.");
            }
            sapSystemDatasource.SetValue(index, recordNumber, value);
        }

        /// <summary>
        /// Sets the specified values in the Data Source.
        /// </summary>
        /// <param name="index">If System: a long nimber (0,1,...), else: The given field internal ID. Internal ID are usually like TableName_int.</param>
        /// <param name="recordNumber">Record number, 0 based.</param>
        /// <param name="value">Value to set.</param>
        public void SetValue(string index, int recordNumber, string value)
        {
            if (sapSystemDatasource == null)
            {
                throw new OperationNotAllowedException("Can not set a value if the data source isn't created in SAP.");
            }
            sapSystemDatasource.SetValue(index, recordNumber, value);
        }

        /// <summary>
        /// Assigning this property is what connects the wrapper; until then every guarded member
        /// throws.
        /// </summary>
        internal SAPbouiCOM.DBDataSource SAPObject { get { return sapSystemDatasource; } set { sapSystemDatasource = value; } }

        /// <summary>
        /// Represents the table name of the DBDataSource.
        /// </summary>
        public string UniqueID
        {
            // Before connection the stored name is returned, or an empty string if none was set;
            // afterwards the SAP table name wins.
            get { return sapSystemDatasource == null ? tableName : sapSystemDatasource.TableName; }
            set
            {
                // The name is writable only while unconnected, since afterwards it belongs to the
                // SAP object.
                if (sapSystemDatasource == null)
                {
                    tableName = value;
                }
                else
                {
                    throw new OperationNotAllowedException("Can not set the table name if the data source is already created in SAP.");
                }
            }
        }


        /// <summary>
        /// Provides access to a collection of SystemDatasource.Field objects describing the properties of the SystemDatasource's fields.
        /// </summary>
        public List<Field> Fields
        {
            get
            {
                if (sapSystemDatasource == null)
                {
                    throw new OperationNotAllowedException("Can not get the fields if the data source isn't created in SAP.");
                }
                // A new list of new wrappers is built on every read, so adding to or removing from
                // it does not change the SAP data source.
                List<Field> ret = new List<Field>();
                foreach (SAPbouiCOM.Field f in sapSystemDatasource.Fields)
                {
                    ret.Add(new Field(f));
                }
                return ret;
            }
        }


        /// <summary>
        /// Gets or sets the external data source query results offset position.
        /// </summary>
        public int Offset
        {
            get
            {
                if (sapSystemDatasource == null)
                {
                    throw new OperationNotAllowedException("Can not get the offset if the data source isn't created in SAP.");
                }
                return sapSystemDatasource.Offset;
            }
            set
            {
                if (sapSystemDatasource == null)
                {
                    throw new OperationNotAllowedException("Can not get the offset if the data source isn't created in SAP.");
                }
                // The value is passed straight to SAP; no range check is made here.
                sapSystemDatasource.Offset = value;
            }
        }

        /// <summary>
        /// Read-only property. Returns the external data source query results size.
        /// </summary>
        public int Size
        {
            get
            {
                if (sapSystemDatasource == null)
                {
                    throw new OperationNotAllowedException("Can not get the size if the data source isn't created in SAP.");
                }
                // There is no setter, and the value comes from SAP on each read.
                return sapSystemDatasource.Size;
            }
        }

      
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            // This layout names the element datasource and stores the table name under tablename.
            XmlNode cell = xdoc.CreateElement("datasource");
            parentNode.AppendChild(cell);

            XmlAttribute xatt = xdoc.CreateAttribute("tablename");
            xatt.Value = UniqueID;
            cell.Attributes.Append(xatt);
        }

        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            XmlDocument xdoc = parentNode.OwnerDocument;
            // The framework layout uses its own element name and stores the table name under uid,
            // so each format must be read with its own attribute names.
            XmlNode cell = xdoc.CreateElement("systemdatasource");
            parentNode.AppendChild(cell);

            XmlAttribute xatt = xdoc.CreateAttribute("uid");
            xatt.Value = UniqueID;
            cell.Attributes.Append(xatt);
        }
    }
}
