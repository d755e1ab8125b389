/*
 * Stands for a data table that is defined but not bound to any backing store. It only remembers a
 * unique id and a query string, and it renders XML through the owning DataTable. Reads, writes,
 * copying and clearing throw OperationNotAllowedException, while Rows and LoadFromXml throw a
 * plain Exception.
 */
using System;
using System.Collections.Generic;
using BelreLio.UI.Exceptions;
using System.Xml;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataTableMemory : IDataTable 
    {
        protected string query;
        protected string uniqueId;
        protected BelreLio.UI.Components.DataTable dataTable;
        public DataTableMemory(DataTable dataTable)
        {
            // The owning table, used only by GetAsXml.
            this.dataTable = dataTable;
        }

        public void Clear()
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }

        public DataTable.DataColumns Columns
        {
            get 
            {
                // Each access builds a new empty dictionary, so columns added through one returned
                // collection are not visible through the next access.
                Dictionary<string, DataColumn> list = new Dictionary<string,DataColumn>();
                
                return new DataTable.DataColumns(list,new DataColumnsMemory(list));
            }
        }

        public void CopyFrom(DataTable dataTable)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }
        
        public void ExecuteQuery(string query)
        {
            // The query is only stored here for GetQuery, not run.
            this.query = query;
        }
        
        public string GetQuery()
        {
            return this.query;
        }
        
        public string GetAsXml()
        {
            
            XmlDocument doc = new XmlDocument();
            // The document gets a utf-16 declaration and a root element named datable, which the
            // owning DataTable's ToXml fills; OuterXml then returns the whole text.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-16", null));
            XmlNode node = doc.CreateElement("datable");
            doc.AppendChild(node);
            
            dataTable.ToXml(node,doc);
            return doc.OuterXml;
        }
        
        public string GetValue(string columnUniqueId, int dataTableRowIndex)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }
        
        public string GetValue(int columnIndex, int dataTableRowIndex)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }
        
        public void LoadFromXml(string xml)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public DataTable.DataRows Rows
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        
        public void SetValue(string columnUniqueId, int dataTableRowIndex, string value)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }
        
        public string UniqueID
        {
            get { return this.uniqueId; }
            set { this.uniqueId = value; }
        }
    }
}
