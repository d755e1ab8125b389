/*
 * Text-edit column view that adds a choose-from-list alias and id and a link object type. All
 * three are stored on this instance only and are not routed through belongsTo, unlike the
 * inherited style properties.
 */
using System;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class TextEditGridColumnWeb : GridColumnWeb, ITextEditGridColumn, IGridColumn {
        /// <summary>
        /// All three settings start as empty strings and are plain stored values, with no
        /// validation.
        /// </summary>
        protected string chooseFromListAlias="";
        protected string chooseFromListUID="";
        protected string linkObjectType="";

        public TextEditGridColumnWeb(GridColumnWeb belongsTo, System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(belongsTo, dataColumn, form, grid) {
        }

        public new TextEditGridColumn.TextEditGridCells Cells {
            get {
                // Builds a new typed cells wrapper on every read.
                return new TextEditGridColumn.TextEditGridCells(new TextEditGridCellsWeb(this.dataColumn,this.form,this.grid));
            }
        }

        public string ChooseFromListAlias {
            get {
                return this.chooseFromListAlias;
            }
            set {
                this.chooseFromListAlias = value;
            }
        }

        public string ChooseFromListUID {
            get {
                return this.chooseFromListUID;
            }
            set {
                this.chooseFromListUID = value;
            }
        }

        public string LinkObjectType {
            get {
                return this.linkObjectType;
            }
            set {
                this.linkObjectType = value;
            }
        }

        public override GridColumn.Types Type {
            get {
                return this.type;
            }
            // Empty because the base constructor assigns Type; using the base setter would
            // construct a new view whose constructor assigns Type again, recursing without end.
            set {
            }
        }

        public override GridColumn SpecificGridColumn {
            get {
                // Returns this instance's own field, which nothing in this class assigns, not the
                // owner's view.
                return this.specificGridColumn;
            }
        }
    }
}
