/*
 * Holds a grid column's display settings together with its type-specific view. The Type setter
 * builds each view with this column as belongsTo, so style properties read or written through a
 * view go to this column's fields and both see one state. Setting Type replaces the view with a
 * new TextEdit, CheckBox, ComboBox or PictureBox wrapper, and the constructor sets TextEdit so a
 * top-level column starts with one. Cells, UniqueID, Value and Type act on this instance's own
 * DataColumn and fields instead of going through belongsTo.
 */
using System;
using System.Data;
using System.Drawing;
using BelreLio.UI;
using BelreLio.UI.Exceptions;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components {
    internal class GridColumnWeb : IGridColumn {
        protected bool affectsFormMode=true;
        /// <summary>
        /// Null for a top-level column; set on type-specific views, whose style properties then
        /// read and write the owner's fields.
        /// </summary>
        protected GridColumnWeb belongsTo;
        /// <summary>
        /// Color.Empty stands for no explicit color.
        /// </summary>
        protected Color backgroundColor=Color.Empty;
        protected System.Data.DataColumn dataColumn;
        protected string description="";
        protected bool editable=true;
        protected int fontsize=-1;
        protected bool sortable=false;
        protected GridColumn.FontStyles fontStyle;
        protected Color foregroundColor=Color.Empty;
        protected bool rightJustified;
        protected GridColumn.Types type;
        /// <summary>
        /// Current type-specific view. Each Type assignment replaces it, so views obtained earlier
        /// stay alive with belongsTo still pointing here.
        /// </summary>
        protected GridColumn specificGridColumn;
        protected bool visible=true;
        /// <summary>
        /// Width stays 60 and autoWidth stays true until Width is assigned.
        /// </summary>
        protected int width=60;
        protected bool autoWidth=true;
        protected Form form;
        protected Grid grid;

        public GridColumnWeb(GridColumnWeb belongsTo, System.Data.DataColumn dataColumn, Form form, Grid grid) {
            this.belongsTo=belongsTo;
            this.dataColumn=dataColumn;
            this.form=form;
            this.grid=grid;
            // Runs the virtual Type setter. In the subclasses shown the override is empty, so only
            // a top-level column builds a TextEdit view here.
            this.Type=GridColumn.Types.TextEdit;
        }

        public void ClickOnTitle(GridColumn.ClickTypes clickType) {
            this.ClickOnTitle(clickType, GridColumn.Modifier.None);
        }

        public void ClickOnTitle() {
            this.ClickOnTitle(GridColumn.ClickTypes.Regular);
        }

        public void ClickOnTitle(GridColumn.ClickTypes clickType, GridColumn.Modifier modifierMask) {
            SAPbouiCOM.BoEventTypes eventType = SAPbouiCOM.BoEventTypes.et_CLICK;
            // Only Double maps to a double click; every other click type sends a plain click.
            if(clickType==GridColumn.ClickTypes.Double)eventType=SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK;
            // Sends row -1 where cell clicks send their row index, which marks the event as being
            // on the title.
            ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(
                this.form.Type,
                this.form.UniqueID,
                this.grid.UniqueID,
                this.dataColumn.ColumnName,
                -1,
                eventType,
                false,
                this.form.Mode,
                true
            );
        }

        public void Sort(GridColumn.Sorting sortBy) {
        }

        internal bool AutoWidth {
            get {
                // Same routing as every style property here: the owner's field when belongsTo is
                // set, otherwise this instance's own field.
                if(belongsTo==null)return this.autoWidth;
                else return belongsTo.autoWidth;
            } set {
                if(belongsTo!=null)belongsTo.autoWidth=value;
                else this.autoWidth=value;
            }
        }

        public bool AffectsFormMode {
            get {
                if(belongsTo==null)return this.affectsFormMode;
                else return belongsTo.affectsFormMode;
            } set {
                if(belongsTo!=null)this.belongsTo.affectsFormMode=value;
                else this.affectsFormMode=value;
            }
        }

        public Color BackgroundColor {
            get {
                if(belongsTo==null)return this.backgroundColor;
                else return belongsTo.backgroundColor;
            } set {
                if(belongsTo!=null)this.belongsTo.backgroundColor=value;
                else this.backgroundColor=value;
            }
        }

        public GridColumn.GridCells Cells {
            get {
                // Builds generic cells over this column's data on every read, whatever the column
                // type.
                return new GridColumn.GridCells(new GridCellsWeb(this.dataColumn,this.form,this.grid));
            }
        }

        public string  Description {
            get {
                if(belongsTo==null)return this.description;
                else return belongsTo.description;
            } set {
                if(belongsTo!=null)this.belongsTo.description=value;
                else this.description=value;
            }
        }

        public bool Editable {
            get {
                if(belongsTo==null)return this.editable;
                else return belongsTo.editable;
            } set {
                if(belongsTo!=null)this.belongsTo.editable=value;
                else this.editable=value;
            }
        }

        public bool Sortable {
            get {
                if(belongsTo==null)return this.sortable;
                else return this.belongsTo.sortable;
            }
            set {
                if(belongsTo!=null)this.belongsTo.sortable=value;
                else this.sortable=value;
            }
        }
        
        public int FontSize {
            get {
                if(belongsTo==null)return this.fontsize;
                else return belongsTo.fontsize;
            } set {
                if(belongsTo!=null)this.belongsTo.fontsize=value;
                else this.fontsize=value;
            }
        }

        public GridColumn.FontStyles FontStyle {
            get {
                if(belongsTo==null)return this.fontStyle;
                else return belongsTo.fontStyle;
            } set {
                if(belongsTo!=null)this.belongsTo.fontStyle=value;
                else this.fontStyle=value;
            }
        }

        public Color ForegroundColor {
            get {
                if(belongsTo==null)return this.foregroundColor;
                else return belongsTo.foregroundColor;
            } set {
                if(belongsTo!=null)this.belongsTo.foregroundColor=value;
                else this.foregroundColor=value;
            }
        }

        public bool RightJustified {
            get {
                if(belongsTo==null)return this.rightJustified;
                else return belongsTo.rightJustified;
            } set {
                if(belongsTo!=null)this.belongsTo.rightJustified=value;
                else this.rightJustified=value;
            }
        }

        /// <summary>
        /// The column name is also the column identifier sent with click events, and the setter
        /// always throws.
        /// </summary>
        public string UniqueID {
            get {
                return this.dataColumn.ColumnName;
            }
            set {
                throw new OperationNotAllowedException("Invalid operation on a loaded grid colum.");
            }
        }

        /// <summary>
        /// Reads and writes the DataColumn's caption. Every view of this column shares the same
        /// DataColumn, so they all see the change.
        /// </summary>
        public string Value {
            get {
                return this.dataColumn.Caption;
            }
            set {
                this.dataColumn.Caption=value;
            }
        }

        public bool Visible {
            get {
                if(belongsTo==null)return this.visible;
                else return belongsTo.visible;
            } set {
                if(belongsTo!=null)this.belongsTo.visible=value;
                else this.visible=value;
            }
        }

        public int Width {
            get {
                if(belongsTo==null)return this.width;
                else return belongsTo.width;
            } set {
                // Any assignment turns automatic width off on the owning column. For example,
                // Width = 120 leaves width 120 and AutoWidth false, and setting AutoWidth true
                // again keeps the stored 120.
                if(belongsTo!=null)this.belongsTo.autoWidth=false;
                else this.autoWidth=false;
                if(belongsTo!=null)this.belongsTo.width=value;
                else this.width=value;
            }
        }

        public virtual GridColumn.Types Type {
            get {
                return this.type;
            }
            set {
                this.type=value;
                // Switches on the field just assigned; a type outside these four cases leaves the
                // previous view in place.
                switch(type) {
                    case GridColumn.Types.TextEdit: this.specificGridColumn=new TextEditGridColumn(this.grid,new TextEditGridColumnWeb(this,this.dataColumn,this.form,this.grid)); break;
                    case GridColumn.Types.CheckBox: this.specificGridColumn=new CheckBoxGridColumn(this.grid,new CheckBoxGridColumnWeb(this,this.dataColumn,this.form,this.grid)); break;
                    case GridColumn.Types.ComboBox: this.specificGridColumn=new ComboBoxGridColumn(this.grid,new ComboBoxGridColumnWeb(this,this.dataColumn,this.form,this.grid)); break;
                    case GridColumn.Types.PictureBox: this.specificGridColumn=new PictureBoxGridColumn(this.grid,new PictureBoxGridColumnWeb(this,this.dataColumn,this.form,this.grid)); break;
                }
                // Runs after the field and view have been replaced, so when it throws, the new
                // type and view are already stored.
                if(this.dataColumn.ColumnName=="RowsHeader"&&value!=GridColumn.Types.TextEdit)throw new OperationNotAllowedException("Can not set the type of the RowsHeader column");
            }
        }

        /// <summary>
        /// Virtual so the typed views can return their own field. On a top-level column belongsTo
        /// is null and this returns the view built by Type.
        /// </summary>
        public virtual GridColumn SpecificGridColumn {
            get {
                if(belongsTo==null)return this.specificGridColumn;
                else return belongsTo.specificGridColumn;
            }
        }
    }
}
