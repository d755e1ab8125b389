/*
 * Backs an IDataTable with an in-memory System.Data table. ExecuteQuery runs SQL through a SAP
 * Business One DI API recordset and copies every field into string columns. After that, columns,
 * rows and values are all served from memory through the Web column, row and cell wrappers. XML
 * output is delegated to the owning DataTable; copying and loading from XML throw.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Data;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class DataTableWeb : IDataTable 
    {
        protected string uniqueId;
        protected BelreLio.UI.Components.DataTable dt;
        protected DataTable.DataColumns dcols;
        protected DataTable.DataRows drows;
        /// <summary>
        /// Created with the wrapper and kept for its lifetime; ExecuteQuery refills this same
        /// instance instead of replacing it, so MemoryDataTable stays valid across queries.
        /// </summary>
        protected System.Data.DataTable memoryDataTable = new System.Data.DataTable();

        public DataTableWeb(BelreLio.UI.Components.DataTable dt)
        {
            this.dt = dt;
            dcols = new DataTable.DataColumns(null,new DataColumnsWeb(memoryDataTable));
            drows = new DataTable.DataRows(new DataRowsWeb(memoryDataTable));
        }

        public System.Data.DataTable MemoryDataTable{
            get
            {
                return memoryDataTable;
            }
        }

        public void Clear()
        {
           // Clear removes rows only; the columns stay.
           memoryDataTable.Clear();
        }

        public DataTable.DataColumns Columns
        {
            get { return dcols; }
        }

        public void CopyFrom(DataTable dataTable)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ExecuteQuery(string query)
        {

            // Rows and columns are both dropped so the schema follows the new result set.
            memoryDataTable.Clear();
            memoryDataTable.Columns.Clear();

            
            Recordset rs = (Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(BoObjectTypes.BoRecordset);
            rs.DoQuery(query);



            for (int i = 0; i < rs.Fields.Count; i++)
            {
                // Column names come from the result fields, in result order.
                memoryDataTable.Columns.Add(rs.Fields.Item(i).Name, typeof(string));
            }


            // Populate the memory datatable.
            rs.MoveFirst();
            while (rs.EoF == false)
            {
                System.Data.DataRow dr = memoryDataTable.NewRow();
                for (int j = 0; j < rs.Fields.Count; j++)
                {
                    // Dates are written as an eight-digit year, month, day string; every other
                    // value uses its ToString text.
                    if (rs.Fields.Item(j).Type == BoFieldTypes.db_Date)
                    {
                        DateTime dateVal = (DateTime)rs.Fields.Item(j).Value;
                        dr[j] = dateVal.ToString("yyyyMMdd");
                    }
                    else
                    {
                        dr[j] = rs.Fields.Item(j).Value.ToString();
                    }
                }
                memoryDataTable.Rows.Add(dr);
                rs.MoveNext();
            }

            // Fresh column and row wrappers replace the old ones, so no column cache built over
            // the previous schema is reused.
            dcols = new DataTable.DataColumns(null, new DataColumnsWeb(memoryDataTable));
            drows = new DataTable.DataRows(new DataRowsWeb(memoryDataTable));
        }
        
        public string GetAsXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-16", null));
            XmlNode node = doc.CreateElement("datable");
            doc.AppendChild(node);
            
            // Same document frame as in DataTableMemory.GetAsXml; the owning DataTable fills the
            // datable root.
            dt.ToXml(node,doc);
            return doc.OuterXml;
        }
        
        public string GetValue(string columnUniqueId, int dataTableRowIndex)
        {
            // Goes through the column and cell wrappers rather than reading the System.Data table
            // directly.
            return Columns[columnUniqueId].Cells[dataTableRowIndex].Value;            
        }
        
        public string GetValue(int columnIndex, int dataTableRowIndex)
        {
            return Columns[columnIndex].Cells[dataTableRowIndex].Value;
        }
        
        public void LoadFromXml(string xml)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public DataTable.DataRows Rows
        {
            get { return drows; }
        }
        
        public void SetValue(string columnUniqueId, int dataTableRowIndex, string value)
        {
            Columns[columnUniqueId].Cells[dataTableRowIndex].Value = value;
        }
        
        public string UniqueID
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }

    }
}
