/*
 * Base wrapper for one grid cell, backed by a DataRow and DataColumn of the grid's table. Value
 * reads and writes the row directly as a string. Click raises simulated click or double-click
 * events through the shared item event dispatcher, identifying the cell by form, grid UniqueID,
 * column name and row index.
 */
using System;
using BelreLio.UI;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components {
    internal class GridCellWeb : IGridCell {
        protected System.Data.DataColumn dataColumn;
        protected System.Data.DataRow dataRow;
        protected Form form;
        protected Grid grid;
        /// <summary>
        /// Row position sent with events; it is stored at construction and not recomputed if the
        /// row moves.
        /// </summary>
        protected int rowIndex;

        public GridCellWeb(System.Data.DataColumn dataColumn, System.Data.DataRow dataRow, int rowIndex, Form form, Grid grid) {
            this.dataColumn = dataColumn;
            this.dataRow = dataRow;
            this.rowIndex = rowIndex;
            this.form = form;
            this.grid = grid;
        }

        public void Click() {
            Click(false, GridColumn.Modifier.None);
        }

        public void Click(bool doubleClick) {
            Click(doubleClick, GridColumn.Modifier.None);
        }

        public void Click(bool doubleClick, GridColumn.Modifier modifierMask) {
            SAPbouiCOM.BoEventTypes eventType = SAPbouiCOM.BoEventTypes.et_CLICK;
            // The flag can only produce a click or a double click.
            if(doubleClick)eventType=SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK;
            ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(
                this.form.Type,
                this.form.UniqueID,
                this.grid.UniqueID,
                this.dataColumn.ColumnName,
                rowIndex,
                eventType,
                false,
                this.form.Mode,
                true
            );
        }

        /// <summary>
        /// Virtual so the checkbox cell can override it; the other typed cells hide it with new
        /// instead.
        /// </summary>
        public virtual string Value {
            get {
                // DBNull reads as an empty string.
                return dataRow[this.dataColumn].ToString();
            }
            set {
                this.dataRow[this.dataColumn] = value;
            }
        }
    }
}
