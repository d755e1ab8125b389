/*
 * Picture-box column view created by GridColumnWeb's Type setter; style properties resolve through
 * the owning column passed as belongsTo.
 */
using System;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class PictureBoxGridColumnWeb : GridColumnWeb, IPictureBoxGridColumn, IGridColumn {
        public PictureBoxGridColumnWeb(GridColumnWeb belongtsTo, System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(belongtsTo, dataColumn, form, grid) {
        }

        public new PictureBoxGridColumn.PictureBoxGridCells Cells {
            get {
                // Builds a new cells wrapper on every read.
                return new PictureBoxGridColumn.PictureBoxGridCells(new PictureBoxGridCellsWeb(this.dataColumn, this.form, this.grid));
            }
        }

        public override GridColumn.Types Type {
            get {
                return this.type;
            }
            // Empty because the base constructor assigns Type; running the base setter would build
            // another view that does the same, recursing without end.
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
