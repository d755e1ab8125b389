/*
 * Adapts a SAP UI grid and its selected rows to the library's grid interfaces. GridSAP reads and
 * writes cell values through the grid's data table, and it creates one on the form when the grid
 * has none. It converts grid row indexes to data table row indexes first. Grid columns are served
 * from columnsCache, which GetSingleColumn and GetAllColumns fill and UpdateCache refreshes. Rows
 * and SelectedRows build new wrappers on each access. SelectedGridRowsSAP forwards to the SAP
 * selected-row collection and rewraps failures from Add.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class GridSAP : IGrid
    {
        protected SAPbouiCOM.Grid sapGrid;
        /// <summary>
        /// The owning Grid, passed into every GridColumnSAP together with its form.
        /// </summary>
        protected Grid grid;
        protected CacheList<string, GridColumn> columnsCache;

        public GridSAP(Grid grid, SAPbouiCOM.Grid sapGrid)
        {
            this.grid = grid;
            this.sapGrid = sapGrid;

            columnsCache = new CacheList<string, GridColumn>
            (
                (CacheList<string, GridColumn>.SingleValue) GetSingleColumn,
                (CacheList<string, GridColumn>.ValueList) GetAllColumns
            ); 
        }

        public void AutoResizeColumns()
        {
            sapGrid.AutoResizeColumns();
        }

        public int GetDataTableRowIndex(int gridRowIndex)
        {
            return sapGrid.GetDataTableRowIndex(gridRowIndex);
        }

        private GridColumn GetSingleColumn(string columnUniqueId)
        {
            return new GridColumn(grid, new GridColumnSAP(grid.Form, grid, sapGrid, sapGrid.Columns.Item(columnUniqueId)));

        }

        private Dictionary<string, GridColumn> GetAllColumns()
        {
            Dictionary<string, GridColumn> newColumns = new Dictionary<string, GridColumn>();
            for (int i = 0; i < sapGrid.Columns.Count; i++)
            {
                SAPbouiCOM.GridColumn column = sapGrid.Columns.Item(i);

                // Keyed by the SAP column UniqueID; Dictionary.Add would throw if two columns
                // shared one.
                newColumns.Add(column.UniqueID, new GridColumn(grid, new GridColumnSAP(grid.Form, grid, sapGrid, column)));
            }

            return newColumns;            
        }

        public SAPbouiCOM.Grid SAPObject
        {
            get { return sapGrid ; }
        }

        public void UpdateCache()
        {
            columnsCache.UpdateCache();
        }

        protected void AddDataTable()
        {
            // The new data table is added to the owning form's data sources under the grid's own
            // unique id and then bound to the grid.
            sapGrid.DataTable = B1Connector.GetB1Connector().Application.Forms.Item(grid.FormUniqueId).DataSources.DataTables.Add(grid.UniqueID);
        }

        public string GetValue(string columnUniqueId, int gridRowIndex)
        {
            // The same check guards GetValue, SetValue, ExecuteQuery and the DataTable getter, so
            // any of them may add the table first.
            if (sapGrid.DataTable == null)
            {
                AddDataTable();
            }

            // SAP first maps the grid row to its data table row, since the two numberings can
            // differ; a null value reads as an empty string.
            object val = sapGrid.DataTable.GetValue(columnUniqueId, GetDataTableRowIndex(gridRowIndex));
            if (val == null)
                return string.Empty;
            else
                return val.ToString();
        }

        public void SetValue(string columnUniqueId, int gridRowIndex, string value)
        {
            if (sapGrid.DataTable == null)
            {
                AddDataTable();
            }

            sapGrid.DataTable.SetValue(columnUniqueId, GetDataTableRowIndex(gridRowIndex), value);
        }

        public void ExecuteQuery(string query)
        {
            if (sapGrid.DataTable == null)
            {
                AddDataTable();
            }

            sapGrid.DataTable.ExecuteQuery(query);
        }

        public DataTable DataTable
        {
            get
            {
                if (sapGrid.DataTable == null)
                {
                    AddDataTable();
                }
                return DataTable.GetFromSAPObject(sapGrid.DataTable);
            }
            set
            {
                // Binds the SAP data table object that the given wrapper exposes.
                sapGrid.DataTable = value.SAPObject;
            }
        }

        public int CollapseLevel
        {
            get
            {
                return sapGrid.CollapseLevel;
            }
            set
            {
                sapGrid.CollapseLevel = value;
            }
        }
        
        public Grid.SelectionModes SelectionMode
        {
            get
            {
                return (Grid.SelectionModes)sapGrid.SelectionMode;
            }
            set
            {
                // NotSupported is sent to SAP as None; every other mode is cast by number to
                // BoMatrixSelect, so the two enums must share numbering.
                if (value == Grid.SelectionModes.NotSupported)
                {
                    value = Grid.SelectionModes.None;
                }
                sapGrid.SelectionMode = (BoMatrixSelect)value;
            }
        }

        public int RowHeadersWidth
        {
            get
            {
                return sapGrid.RowHeaders.Width;
            }
            set
            {
                sapGrid.RowHeaders.Width = value;
            }        
        }
       
        public CacheList<string, GridColumn> Columns
        {
            get
            {
                return columnsCache;
            }
        }        

        public Grid.GridRows Rows
        {
            get
            {
                return new Grid.GridRows(new GridRowsSAP(sapGrid));                
            }
        }

        public Grid.SelectedGridRows SelectedRows
        {
            get
            {
                return new Grid.SelectedGridRows(new SelectedGridRowsSAP(sapGrid));                
            }
        }
    }

    class SelectedGridRowsSAP : ISelectedGridRows
    {
        protected SAPbouiCOM.SelectedRows selectedRows;

        internal SelectedGridRowsSAP(SAPbouiCOM.Grid item)
        {
            // Takes the selected-row collection once, at construction, from the grid's rows.
            this.selectedRows = item.Rows.SelectedRows;
        }

        public void Add(int rowIndex)
        {
            try
            {
                selectedRows.Add(rowIndex);
            }
            catch (Exception e)
            {
                // Any SAP error is rethrown as OperationNotAllowedException with the same message;
                // Remove and the other members let SAP errors through unchanged.
                throw new BelreLio.UI.Exceptions.OperationNotAllowedException(e.Message);
            }
        }

        public void Add(int rowIndex, int rowCount)
        {
            try
            {
                // Selects rowCount rows starting at rowIndex in one SAP call.
                selectedRows.AddRange(rowIndex, rowCount);
            }
            catch (Exception e)
            {
                throw new BelreLio.UI.Exceptions.OperationNotAllowedException(e.Message);
            }
        }

        public void Remove(int rowIndex)
        {
            selectedRows.Remove(rowIndex);
        }

        public int RowIndex(int index, Grid.SelectedGridRows.OrderTypes orderType)
        {
            // index is a position in the selection list, read in the given order; OrderTypes is
            // cast by number to BoOrderType.
            return selectedRows.Item(index, (BoOrderType)orderType);
        }

        public int RowIndex(int index)
        {
            // Without an order type, positions follow selection order.
            return selectedRows.Item(index, BoOrderType.ot_SelectionOrder);
        }

        public void Clear()
        {
            selectedRows.Clear();
        }

        public int Count
        {
            get
            {
                return selectedRows.Count;
            }
        }
    }
}
