/*
 * Forwards IDataTable calls to a live SAP UI data table. Values come back as text, with null read
 * as an empty string. Columns and Rows build new wrappers on each access, and the unique id cannot
 * be changed.
 */
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataTableSAP : IDataTable
    {
        protected SAPbouiCOM.DataTable sapDataTable = null;

        public DataTableSAP(SAPbouiCOM.DataTable sapDataTable)
        {
            this.sapDataTable = sapDataTable;
        }

        /// <summary>
        /// Exposes the wrapped SAP table to other wrappers, such as CopyFrom on another instance.
        /// </summary>
        internal virtual SAPbouiCOM.DataTable SAPObject
        {
            get
            {
                return sapDataTable;
            }
        }
        public void Clear()
        {
            sapDataTable.Clear();
        }

        public DataTable.DataColumns Columns
        {
            get 
            {
                // The dictionary argument is null here; columns are reached through
                // DataColumnsSAP.
                return new DataTable.DataColumns(null,new DataColumnsSAP(sapDataTable));
            }
        }

        public void CopyFrom(DataTable dataTable)
        {
            // The source must also be SAP-backed: a table whose InternalDataTable is some other
            // IDataTable fails the cast with InvalidCastException.
            sapDataTable.CopyFrom(((DataTableSAP)dataTable.InternalDataTable).sapDataTable);
        }

        public void ExecuteQuery(string query)
        {
            sapDataTable.ExecuteQuery(query);
        }

        public string GetAsXml()
        {
            return sapDataTable.GetAsXML();
        }

        public string GetValue(string columnUniqueId, int dataTableRowIndex)
        {
            object val = sapDataTable.GetValue(columnUniqueId, dataTableRowIndex);
            if (val != null)
                return val.ToString();
            else
                return "";
        }

        public string GetValue(int columnIndex, int dataTableRowIndex)
        {
            object val = sapDataTable.GetValue(columnIndex, dataTableRowIndex);
            if (val != null)
                return val.ToString();
            else
                return "";
        }

        public void LoadFromXml(string xml)
        {
            sapDataTable.LoadFromXML(xml);
        }

        public DataTable.DataRows Rows
        {
            get 
            {
                return new DataTable.DataRows(new DataRowsSAP(sapDataTable));
            }
        }

        public void SetValue(string columnUniqueId, int dataTableRowIndex, string value)
        {
            sapDataTable.SetValue(columnUniqueId, dataTableRowIndex,value);
        }

        public string UniqueID
        {
            get 
            {
                return sapDataTable.UniqueID;
            }
            set 
            {
                // Renaming is refused; the getter reports the id that SAP holds.
                throw new OperationNotAllowedException("Invalid operation on a loaded data table."); 
            }
        }
    }    
}
