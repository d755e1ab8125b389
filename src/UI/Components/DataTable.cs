using System.Collections.Generic;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// A table of data held by a form, filled by a query or cell by cell. Every call goes to the
    /// internal table, which the SAPObject setter replaces with the client's table.
    /// </summary>
    public class DataTable
    {
        /// <summary>
        /// Starts as the table the factory gives for no client table: an unloaded table in SAP
        /// mode, an in-memory table in web mode.
        /// </summary>
        internal DataTable()
        {
            internalDataTable = Global.Factories.DataTable_GetInternal(null, this);
        }

        internal DataTable(SAPbouiCOM.DataTable sapDataTable)
        {
            internalDataTable = Global.Factories.DataTable_GetInternal(sapDataTable, this);
        }

        #region factory methods

        /// <summary>
        /// Creates a new data table, to be added to a form with Form.AddDataTable.
        /// </summary>
        public static DataTable CreateNew()
        {
            return Global.Factories.DataTable_CreateNew();
        }

        public static DataTable CreateNew(string uniqueId)
        {
            return Global.Factories.DataTable_CreateNew(uniqueId);
        }

        /// <summary>
        /// Gets the data table with this unique id from a form.
        /// </summary>
        public static DataTable GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.DataTable_GetFromUID(form, uniqueId);
        }

        internal static DataTable GetFromSAPObject(SAPbouiCOM.DataTable source)
        {
            return Global.Factories.DataTable_GetFromSAPObject(source);
        }

        #endregion

        #region methods

        /// <summary>
        /// Clears the table.
        /// </summary>
        public void Clear()
        {
            internalDataTable.Clear();
        }

        /// <summary>
        /// Copies the columns and rows of another data table into this one.
        /// </summary>
        public void CopyFrom(DataTable dataTable)
        {
            internalDataTable.CopyFrom(dataTable);
        }

        /// <summary>
        /// Fills the table with the result of the query. On an unloaded table the query is kept
        /// and handed to the client with the form.
        /// </summary>
        public void ExecuteQuery(string query)
        {
            internalDataTable.ExecuteQuery(query);
        }

        public string GetAsXml()
        {
            return internalDataTable.GetAsXml();
        }

        public string GetValue(string columnUniqueId, int dataTableRowIndex)
        {
            return internalDataTable.GetValue(columnUniqueId, dataTableRowIndex);
        }

        public string GetValue(int columnIndex, int dataTableRowIndex)
        {
            return internalDataTable.GetValue(columnIndex, dataTableRowIndex);
        }

        public void LoadFromXml(string xml)
        {
            internalDataTable.LoadFromXml(xml);
        }

        public void SetValue(string columnUniqueId, int dataTableRowIndex, string value)
        {
            internalDataTable.SetValue(columnUniqueId, dataTableRowIndex, value);
        }

        #endregion

        #region properties

        internal IDataTable InternalDataTable
        {
            get { return internalDataTable; }
        }

        /// <summary>
        /// The getter casts to DataTableSAP, so it throws InvalidCastException for any other
        /// internal table.
        /// </summary>
        internal SAPbouiCOM.DataTable SAPObject
        {
            get { return ((DataTableSAP)internalDataTable).SAPObject; }
            set
            {
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                // The query and columns of the unloaded table reach the client through ToXml; they
                // are not copied here.
                internalDataTable = Global.Factories.DataTable_GetInternal(value, this);
            }
        }

        public DataColumns Columns
        {
            get { return internalDataTable.Columns; }
        }

        public DataRows Rows
        {
            get { return internalDataTable.Rows; }
        }

        public string UniqueID
        {
            get { return internalDataTable.UniqueID; }
            set { internalDataTable.UniqueID = value; }
        }

        #endregion

        #region xml serialization

        /// <summary>
        /// Writes one "datatable" element with the uid, the query an unloaded table was given and
        /// its columns, with the column type as the number of DataColumnTypes.
        /// </summary>
        internal void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = xdoc.CreateElement("datatable");
            parentNode.AppendChild(node);

            XmlAttribute xatt = xdoc.CreateAttribute("uid");
            xatt.Value = UniqueID;
            node.Attributes.Append(xatt);

            if (internalDataTable is DataTableMemory && ((DataTableMemory)internalDataTable).GetQuery() != null)
            {
                XmlNode queryNode = xdoc.CreateElement("query");
                queryNode.InnerText = ((DataTableMemory)internalDataTable).GetQuery();
                node.AppendChild(queryNode);
            }

            XmlNode columnsNode = xdoc.CreateElement("columns");
            node.AppendChild(columnsNode);
            foreach (KeyValuePair<string, DataColumn> col in Columns)
            {
                XmlNode colNode = xdoc.CreateElement("column");
                columnsNode.AppendChild(colNode);

                xatt = xdoc.CreateAttribute("uid");
                xatt.Value = col.Value.UniqueID;
                colNode.Attributes.Append(xatt);

                xatt = xdoc.CreateAttribute("type");
                xatt.Value = ((int)col.Value.Type).ToString();
                colNode.Attributes.Append(xatt);

                xatt = xdoc.CreateAttribute("maxlength");
                xatt.Value = col.Value.MaxLength.ToString();
                colNode.Attributes.Append(xatt);
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Unloaded (DataTableMemory), client (DataTableSAP) or web (DataTableWeb) table.
        /// </summary>
        private IDataTable internalDataTable;

        #endregion

        #region nested classes

        /// <summary>
        /// The columns of a data table, by unique id or by index.
        /// </summary>
        public class DataColumns
        {
            private IDataColumns internalColumns;

            /// <summary>
            /// dataColumnList is the store of an unloaded table, which internalColumns already
            /// works on; loaded tables pass null.
            /// </summary>
            internal DataColumns(Dictionary<string, DataColumn> dataColumnList, IDataColumns internalColumns)
            {
                this.internalColumns = internalColumns;
            }

            /// <summary>
            /// Adds a column with the unique id, type and length of col.
            /// </summary>
            public void Add(DataColumn col)
            {
                internalColumns.Add(col);
            }

            /// <summary>
            /// Adds a column with the default maximum length of 254.
            /// </summary>
            public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType)
            {
                internalColumns.Add(dataColumnUniqueId, columnType);
            }

            public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType, int maxDataLength)
            {
                internalColumns.Add(dataColumnUniqueId, columnType, maxDataLength);
            }

            /// <summary>
            /// Lets foreach work without IEnumerable. Call UpdateCache first to see columns added
            /// or removed since the last enumeration.
            /// </summary>
            public IEnumerator<KeyValuePair<string, DataColumn>> GetEnumerator()
            {
                return internalColumns.GetEnumerator();
            }

            public void Remove(string columnUniqueId)
            {
                internalColumns.Remove(columnUniqueId);
            }

            public void Remove(int columnIndex)
            {
                internalColumns.Remove(columnIndex);
            }

            public DataColumn this[int columnIndex]
            {
                get { return internalColumns[columnIndex]; }
            }

            public DataColumn this[string columnUniqueId]
            {
                get { return internalColumns[columnUniqueId]; }
            }

            public void UpdateCache()
            {
                internalColumns.UpdateCache();
            }
        }

        /// <summary>
        /// The rows of a data table.
        /// </summary>
        public class DataRows
        {
            private IDataRows internalRows;

            internal DataRows(IDataRows internalRows)
            {
                this.internalRows = internalRows;
            }

            public void Add()
            {
                internalRows.Add();
            }

            public void Add(int rowIndex)
            {
                internalRows.Add(rowIndex);
            }

            public void Clear()
            {
                internalRows.Clear();
            }

            public void Remove(int rowIndex)
            {
                internalRows.Remove(rowIndex);
            }

            public int Count
            {
                get { return internalRows.Count; }
            }

            /// <summary>
            /// The row the table points at.
            /// </summary>
            public int CurrentRow
            {
                get { return internalRows.CurrentRow; }
                set { internalRows.CurrentRow = value; }
            }
        }

        #endregion
    }
}
