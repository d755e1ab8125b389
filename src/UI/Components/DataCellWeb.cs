/*
 * Exposes one System.Data cell, addressed by a row and column pair, as an IDataCell string value.
 */
using System.Data;

namespace BelreLio.UI.Components
{
    internal class DataCellWeb : IDataCell
    {

        protected System.Data.DataColumn memoryDataColumn;
        protected System.Data.DataRow memoryDataRow;
        
        public DataCellWeb(System.Data.DataRow memoryDataRow, System.Data.DataColumn memoryDataColumn)
        {
            this.memoryDataRow = memoryDataRow;
            this.memoryDataColumn = memoryDataColumn;
        }
        #region IDataCell Members

        public string Value
        {
            get
            {
                // A cell that was never set in a row made by NewRow holds DBNull, which converts
                // to an empty string.
                return memoryDataRow[memoryDataColumn].ToString();
            }
            set
            {
                memoryDataRow[memoryDataColumn]=value;
            }
        }

        #endregion
    }
}
