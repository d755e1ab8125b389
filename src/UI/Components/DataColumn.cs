namespace BelreLio.UI.Components
{
    /// <summary>
    /// A column of a data table: its unique id, type, maximum length and cells. Every call goes to
    /// the internal column.
    /// </summary>
    public class DataColumn
    {
        /// <summary>
        /// Wraps the client's column; null gives a column of an unloaded table.
        /// </summary>
        internal DataColumn(SAPbouiCOM.DataColumn sapDataColumn)
        {
            internalDataColumn = Global.Factories.DataColumn_GetInternal(sapDataColumn, null);
        }

        internal DataColumn(IDataColumn internalDataColumn)
        {
            this.internalDataColumn = internalDataColumn;
        }

        #region factory methods

        /// <summary>
        /// Creates a new column, to be added to a table with DataTable.Columns.Add.
        /// </summary>
        public static DataColumn CreateNew()
        {
            return Global.Factories.DataColumn_CreateNew();
        }

        public static DataColumn CreateNew(string uniqueID)
        {
            return Global.Factories.DataColumn_CreateNew(uniqueID);
        }

        /// <summary>
        /// Gets the column with this unique id from a data table.
        /// </summary>
        public static DataColumn GetFromUID(DataTable dt, string colUniqueId)
        {
            return Global.Factories.DataColumn_GetFromUID(dt, colUniqueId);
        }

        internal static DataColumn GetFromSAPObject(SAPbouiCOM.DataColumn sapDataColumn)
        {
            return Global.Factories.DataColumn_GetFromSAPObject(sapDataColumn);
        }

        #endregion

        #region properties

        /// <summary>
        /// One cell per row of the table.
        /// </summary>
        public DataCells Cells
        {
            get { return internalDataColumn.Cells; }
        }

        public int MaxLength
        {
            get { return internalDataColumn.MaxLength; }
            set { internalDataColumn.MaxLength = value; }
        }

        public DataColumnTypes Type
        {
            get { return internalDataColumn.Type; }
            set { internalDataColumn.Type = value; }
        }

        public string UniqueID
        {
            get { return internalDataColumn.UniqueID; }
            set { internalDataColumn.UniqueID = value; }
        }

        #endregion

        #region private members

        private IDataColumn internalDataColumn;

        #endregion

        #region nested classes

        /// <summary>
        /// The cells of a column, indexed by the row of the table.
        /// </summary>
        public class DataCells
        {
            private IDataCells internalCells;

            internal DataCells(IDataCells internalCells)
            {
                this.internalCells = internalCells;
            }

            public DataCell this[int cellIndex]
            {
                get { return internalCells[cellIndex]; }
            }

            public int Count
            {
                get { return internalCells.Count; }
            }
        }

        /// <summary>
        /// One cell; its value is read and written as a string.
        /// </summary>
        public class DataCell
        {
            private IDataCell internalCell;

            internal DataCell(IDataCell internalCell)
            {
                this.internalCell = internalCell;
            }

            public string Value
            {
                get { return internalCell.Value; }
                set { internalCell.Value = value; }
            }
        }

        /// <summary>
        /// The types a column can hold. The numbers are those of the client's field types, since
        /// the SAP columns cast between the two.
        /// </summary>
        public enum DataColumnTypes
        {
            NotDefined = 0,
            AlphaNumeric = 1,
            Integer = 2,
            Text = 3,
            Date = 4,
            Float = 5
        }

        #endregion
    }
}
