/*
 * Presents a live SAP UI data column through IDataColumn in read-only form: the getters read the
 * SAP object and every setter throws OperationNotAllowedException, so a loaded column's name, type
 * and length cannot be changed through this wrapper.
 */
using System;
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataColumnSAP : IDataColumn
    {
        protected SAPbouiCOM.DataColumn sapDataColumn;

        public DataColumnSAP(SAPbouiCOM.DataColumn sapDataColumn)
        {
            this.sapDataColumn = sapDataColumn;
        }
        public DataColumn.DataCells Cells
        {
            get 
            {
                // A new cells wrapper is built over the SAP column on each access.
                return new DataColumn.DataCells(new DataCellsSAP(sapDataColumn));
            }
        }

        public int MaxLength
        {
            get
            {
                return this.sapDataColumn.MaxLength;
            }
            set
            {
                throw new OperationNotAllowedException("Invalid operation on a loaded data column.");
            }
        }

        public DataColumn.DataColumnTypes Type
        {
            get
            {
                // The SAP field type is cast by number, so DataColumnTypes values must match
                // BoFieldsType.
                return (DataColumn.DataColumnTypes)this.sapDataColumn.Type;
            }
            set
            {
                throw new OperationNotAllowedException("Invalid operation on a loaded data column.");
            }
        }

        public string UniqueID
        {
            get
            {
                return this.sapDataColumn.Name;
            }
            set
            {
                throw new OperationNotAllowedException("Invalid operation on a loaded data column.");
            }
        }
    }
}
