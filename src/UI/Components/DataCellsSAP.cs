/*
 * Wraps the cells of one SAP data column; each index access builds fresh DataCellSAP and DataCell
 * wrappers around the SAP cell.
 */
using SAPbouiCOM;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataCellsSAP : IDataCells
    {
        protected SAPbouiCOM.DataCells cell;
        
        public DataCellsSAP(SAPbouiCOM.DataColumn item)
        {
            cell = item.Cells;
        }
        


        public DataColumn.DataCell this[int cellIndex]
        {
            get { return new DataColumn.DataCell(new DataCellSAP(cell.Item(cellIndex))); }
        }

        public int Count
        {
            get { return cell.Count; }
        }
    }
}
