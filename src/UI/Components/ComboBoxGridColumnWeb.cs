/*
 * Holds combo-box column settings, namely a valid value list and a display type, on top of the
 * style state inherited from GridColumnWeb. These two settings live on this instance and are not
 * routed through belongsTo.
 */
using System;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class ComboBoxGridColumnWeb : GridColumnWeb, IComboBoxGridColumn, IGridColumn {
        /// <summary>
        /// Each instance starts with its own empty list. There is no setter, so callers change its
        /// contents rather than replace it.
        /// </summary>
        protected ValidValues validValues = ValidValues.CreateNew();
        protected ComboBoxGridColumn.DisplayTypes displayType=ComboBoxGridColumn.DisplayTypes.Both;

        public ComboBoxGridColumnWeb(GridColumnWeb belongtsTo, System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(belongtsTo, dataColumn, form, grid) {
        }

        public new ComboBoxGridColumn.ComboBoxGridCells Cells {
            get {
                // Wraps this instance in a new ComboBoxGridColumn on every read, so the cells'
                // valid value lookups reach this column's list.
                return new ComboBoxGridColumn.ComboBoxGridCells(new ComboBoxGridCellsWeb(new ComboBoxGridColumn(this.grid,this),this.dataColumn,this.form,this.grid));
            }
        }

        public ComboBoxGridColumn.DisplayTypes DisplayType {
            get {
                return this.displayType;
            }
            set {
                this.displayType = value;
            }
        }

        public ValidValues ValidValues {
            get { return this.validValues; }
        }

        public override GridColumn.Types Type {
            get {
                return this.type;
            }
            // Left empty because the base constructor assigns Type, and the base setter would
            // build another view that does the same, recursing without end.
            set {
            }
        }

        public override GridColumn SpecificGridColumn {
            get {
                // Returns this instance's own field, which nothing here assigns.
                return this.specificGridColumn;
            }
        }
    }
}
