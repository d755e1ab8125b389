/*
 * Holds a column definition (identifier, type and maximum length) as plain fields with no table
 * behind it, so there are no cells to return.
 */
using System;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataColumnMemory : IDataColumn
    {
        protected int maxLength;
        protected DataColumn.DataColumnTypes type;
        protected string uniquId;

        public DataColumn.DataCells Cells
        {
            // Reading Cells always throws; only the definition fields are usable.
            get { throw new OperationNotAllowedException("Can not get the data cells on an unloaded DataTable."); }
        }

        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
            }
        }

        public DataColumn.DataColumnTypes Type
        {
            get
            {
                return type;
            }
            set
            {
                this.type = value;
            }
        }

        public string UniqueID
        {
            get
            {
                return uniquId;
            }
            set
            {
                this.uniquId = value;
            }
        }
    }
}
