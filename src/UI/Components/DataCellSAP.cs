/*
 * Adapts a SAP UI data table cell to IDataCell, reading its value as text and writing strings back
 * to it.
 */
using SAPbouiCOM;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataCellSAP : IDataCell
    {
        protected SAPbouiCOM.DataCell cell;

        internal DataCellSAP(SAPbouiCOM.DataCell item)
        {
            this.cell = item;
        }
        public string Value
        {
            get
            {
                return this.cell.Value.ToString();
            }
            set
            {
                this.cell.Value = value;
            }
        }
    }
}
