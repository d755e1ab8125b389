/*
 * Provides two grid back ends behind IGrid: GridWeb keeps results in an in-memory System.Data
 * table and builds its columns from it, while GridMemory only stores settings and throws
 * OperationNotAllowedException for queries, values, columns and rows. In GridWeb a query runs
 * through ExecuteQuery into the data table, reapplies the collapse level as a default view sort,
 * rebuilds the column list and refreshes the column cache. The data table is created on first need
 * and registered with the owning form.
 */
using System.Collections.Generic;
using System.Data;

using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    internal class GridWeb : IGrid
    {
        /// <summary>
        /// Program-level data table; set it through DataTable so memoryDataTable stays in step with
        /// it.
        /// </summary>
        protected DataTable dataTable;
        /// <summary>
        /// Number of leading columns to group by; kept even before any table exists and applied
        /// once one is set.
        /// </summary>
        protected int collapseLevel;
        protected System.Data.DataTable memoryDataTable;
        protected Grid grid;
        /// <summary>
        /// Column lookup cache fed by GetSingleColumn and GetAllColumns, both reading columnsList.
        /// </summary>
        protected CacheList<string, GridColumn> columnsCache;
        protected GridRowsWeb rows;
        protected int rowHeaderWidth = 22;
        /// <summary>
        /// Shared with the rows object so IsSelected and SelectedRows see the same selection.
        /// </summary>
        protected SelectedGridRowsWeb selectedRows = new SelectedGridRowsWeb();

        /// <summary>
        /// Column wrappers keyed by column name, plus the row header entry; rebuilt by
        /// CreateColumns after every query.
        /// </summary>
        private Dictionary<string, GridColumn> columnsList = new Dictionary<string, GridColumn>();

        #region Constructor
        public GridWeb(Grid grid)
        {
            this.grid = grid;
            this.columnsCache = new CacheList<string, GridColumn>(
                new CacheList<string, GridColumn>.SingleValue(GetSingleColumn),
                new CacheList<string, GridColumn>.ValueList(GetAllColumns));
            
            this.rows = new GridRowsWeb(this, selectedRows);
        }
        #endregion

        #region IGrid Members

        public void AutoResizeColumns()
        {
            // Columns.Values goes through the cache; each column must wrap a GridColumnWeb or the
            // cast throws.
            foreach (GridColumn col in this.Columns.Values)
            {
                ((GridColumnWeb)col.InternalColumn).AutoWidth = true;
            }
        }

        protected void AddDataTable()
        {
            // Named after the grid's unique ID; assigning DataTable also captures its memory table
            // and reapplies the collapse level.
            this.DataTable = Components.DataTable.CreateNew(grid.UniqueID);
            // Registers the new table with the form found by the grid's form ID.
            Form.GetFormFromUID(grid.FormUniqueId).AddDataTable(this.dataTable);
        }

        protected void CreateColumns()
        {
            // Cleared first so a repeated query does not hit duplicate keys on Add.
            columnsList.Clear();

            //
            // Create the row header column and add it to the list.
            //
            System.Data.DataTable dt = new System.Data.DataTable();
            // A one-row, one-column scratch table supplies the header column, captioned "#", with
            // no link to the query data.
            System.Data.DataColumn dataCol = dt.Columns.Add(
                "RowsHeader",
                typeof(string));
            dataCol.Table.Rows.Add(new string[] { "" });
            dataCol.Caption = "#";
            // Keyed "RowsHeader", so a query column with that same name would make the later Add
            // throw.
            columnsList.Add("RowsHeader", new GridColumn(this.grid, new GridColumnWeb(null, dataCol, grid.Form, grid)));

            //
            // Add all columns.
            //
            foreach (System.Data.DataColumn dataColumn in this.memoryDataTable.Columns)
            {
                columnsList.Add(dataColumn.ColumnName,
                    new GridColumn(this.grid, new GridColumnWeb(null, dataColumn, grid.Form, grid)));
            }
        }


        public void ExecuteQuery(string query)
        {
            // Creates and registers the data table on the first query.
            if (this.dataTable == null)
            {
                this.AddDataTable();
            }

            this.dataTable.ExecuteQuery(query);
            // Reassigning the stored level reruns the sort setup in the CollapseLevel setter.
            this.CollapseLevel = this.collapseLevel;
            // Columns are rebuilt after the query so they match the result's columns.
            CreateColumns();
            // Columns looked up one by one before this query would otherwise stay cached.
            this.columnsCache.UpdateCache();
        }

        public int GetDataTableRowIndex(int gridRowIndex)
        {
            // Grid and data table row indexes are the same here; GetValue and SetValue rely on
            // this.
            return gridRowIndex;
        }

        public string GetValue(string columnUniqueId, int gridRowIndex)
        {
            return this.dataTable.GetValue(columnUniqueId, GetDataTableRowIndex(gridRowIndex));
        }

        public void SetValue(string columnUniqueId, int gridRowIndex, string value)
        {
            this.dataTable.SetValue(columnUniqueId, GetDataTableRowIndex(gridRowIndex), value);
        }

        #endregion

        #region Function to get column's single or list
        private GridColumn GetSingleColumn(string columnUniqueId)
        {
            // A missing ID throws KeyNotFoundException from the dictionary.
            return columnsList[columnUniqueId];
        }

        private Dictionary<string, GridColumn> GetAllColumns()
        {
            return columnsList;
        }
        #endregion

        #region IGrid Members

        public void UpdateCache()
        {
            this.columnsCache.UpdateCache();
        }

        public int CollapseLevel
        {
            get
            {
                return this.collapseLevel;
            }
            set
            {
                this.collapseLevel = value;

                // Without a table only the level is stored; it is applied when DataTable is set.
                if (this.memoryDataTable != null)
                {
                    // Clears any earlier sort so lowering the level also drops the extra sort
                    // columns.
                    this.memoryDataTable.DefaultView.Sort = "";
                    //
                    // Apply sorting for group by CollapseLevel
                    //
                    for (int i = 0; i < this.collapseLevel && i < this.memoryDataTable.Columns.Count; i++)
                    {
                        // Builds a comma list of the first collapseLevel column names, capped at
                        // the column count; for example level 2 over columns A, B, C gives the
                        // sort "A,B", and level 0 leaves it empty.
                        if (i == 0)
                        {
                            this.memoryDataTable.DefaultView.Sort = this.memoryDataTable.Columns[i].ColumnName;
                        }
                        else
                        {
                            this.memoryDataTable.DefaultView.Sort =
                                this.memoryDataTable.DefaultView.Sort + "," +
                                this.memoryDataTable.Columns[i].ColumnName;
                        }
                    }
                }
            }
        }

        public CacheList<string, GridColumn> Columns
        {
            get
            {
                return this.columnsCache;
            }
        }


        public DataTable DataTable
        {
            get
            {
                if (this.dataTable == null)
                {
                    this.AddDataTable();
                }
                return this.dataTable;
            }
            set
            {
                this.dataTable = value;
                this.memoryDataTable = ((DataTableWeb)this.dataTable.InternalDataTable).MemoryDataTable;
                // Self-assignment reruns the setter so the stored collapse level is applied to the
                // new table's view.
                this.CollapseLevel = CollapseLevel;
            }
        }

        public int RowHeadersWidth
        {
            get
            {
                return this.rowHeaderWidth;
            }
            set
            {
                this.rowHeaderWidth = value;
            }
        }

        public Grid.SelectedGridRows SelectedRows
        {
            get
            {
                return new Grid.SelectedGridRows(selectedRows);
            }
        }

        public Grid.SelectionModes SelectionMode
        {
            get
            {
                // Always reports single selection, and the setter ignores any value.
                return Grid.SelectionModes.Single;
            }
            set
            {

            }
        }

        public Grid.GridRows Rows
        {
            get
            {
                // A new wrapper on each read around the one rows object made in the constructor.
                return new Grid.GridRows(this.rows);
            }
        }

        #endregion
    }

    /// <summary>
    /// Keeps settings only; any call that needs a loaded grid throws OperationNotAllowedException.
    /// </summary>
    internal class GridMemory : IGrid
    {
        #region Variables
        protected Grid.SelectionModes selectionMode;
        protected int collapseLevel;
        protected DataTable dataTable;
        protected int rowHeadersWidth = 22;
        #endregion

        #region IGrid Members

        public void AutoResizeColumns()
        {
            throw new OperationNotAllowedException("AutoResizeColumns is allowed on a loaded grid only.");
        }

        public int GetDataTableRowIndex(int gridRowIndex)
        {
            throw new OperationNotAllowedException("GetDataTableRowIndex is allowed on a loaded grid only.");
        }

        /// <summary>
        /// Does nothing, since there is no column cache to refresh.
        /// </summary>
        public void UpdateCache()
        {
        }

        public string GetValue(string columnUniqueId, int gridRowIndex)
        {
            throw new OperationNotAllowedException("GetValue is allowed on a loaded grid only.");
        }

        public void SetValue(string columnUniqueId, int gridRowIndex, string value)
        {
            throw new OperationNotAllowedException("SetValue is allowed on a loaded grid only.");
        }

        public void ExecuteQuery(string query)
        {
            throw new OperationNotAllowedException("ExecuteQuery is allowed on a loaded grid only.");
        }

        public DataTable DataTable
        {
            get
            {
                return dataTable;
            }
            set
            {
                dataTable = value;
            }
        }

        public int CollapseLevel
        {
            get
            {
                return collapseLevel;
            }
            set
            {
                collapseLevel = value;
            }
        }

        public Grid.SelectionModes SelectionMode
        {
            get
            {
                return selectionMode;
            }
            set
            {
                // NotSupported is stored as None, so reading back never gives NotSupported.
                if (value == Grid.SelectionModes.NotSupported)
                {
                    value = Grid.SelectionModes.None;
                }
                selectionMode = value;
            }
        }

        public int RowHeadersWidth
        {
            get
            {
                return rowHeadersWidth;
            }
            set
            {
                rowHeadersWidth = value;
            }
        }

        public CacheList<string, GridColumn> Columns
        {
            get
            {
                throw new OperationNotAllowedException("Columns is not allowed on an unloaded grid.");
            }
        }

        public Grid.GridRows Rows
        {
            get
            {
                throw new OperationNotAllowedException("Rows is not allowed on an unloaded grid.");
            }
        }

        public Grid.SelectedGridRows SelectedRows
        {
            get
            {
                throw new OperationNotAllowedException("SelectedRows is not allowed on an unloaded grid.");
            }
        }

        #endregion

    }

}
