/*
 * Checkbox-specific column view that GridColumnWeb creates when its Type is set; style properties
 * resolve through the owning column passed as belongsTo.
 */
using System;
using System.Data;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class CheckBoxGridColumnWeb : GridColumnWeb, ICheckBoxGridColumn, IGridColumn {
        public CheckBoxGridColumnWeb(GridColumnWeb belongsTo, System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(belongsTo, dataColumn, form, grid) {
        }

        public new CheckBoxGridColumn.CheckBoxGridCells Cells {
            get {
                // A new cells wrapper is built on each read; it holds only the column, form and
                // grid.
                return new CheckBoxGridColumn.CheckBoxGridCells(new CheckBoxGridCellsWeb(this.dataColumn,this.form,this.grid));
            }
        }

        public override GridColumn.Types Type {
            get {
                return this.type;
            }
            // Left empty because the base constructor assigns Type; the base setter would build
            // another type-specific view whose constructor assigns Type again, recursing without
            // end.
            set {
            }
        }

        public override GridColumn SpecificGridColumn {
            get {
                // Returns this instance's own field, which nothing in this class assigns, instead
                // of the owning column's view.
                return this.specificGridColumn;
            }
        }
    }
}
