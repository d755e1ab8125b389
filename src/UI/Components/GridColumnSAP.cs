/*
 * Adapts a client grid column to the program's column interface, forwarding its display, editing
 * and title properties to the client object. Colors pass through a converter, and enum values are
 * cast by number between the two sides. SpecificGridColumn turns this general wrapper into a typed
 * TextEdit, CheckBox, ComboBox or PictureBox column that shares the same form, grid and client
 * objects. Changing Type asks the client to convert the column and then re-reads it from the
 * form's grid item.
 */
using System;
using System.Drawing;
using SAPbouiCOM;

using BelreLio.Utils;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    class GridColumnSAP : IGridColumn
    {
        #region Variables
        /// <summary>
        /// The client column; replaced after a type change, and cast by the typed subclasses to
        /// their specific client column form.
        /// </summary>
        protected SAPbouiCOM.GridColumn sapGridColumn;
        protected SAPbouiCOM.Grid sapGrid;
        /// <summary>
        /// The form and the program-side grid are used to find the client grid item again by its
        /// unique ID after a type change.
        /// </summary>
        protected Form form;
        protected Grid grid;
        #endregion

        #region Constructor
        public GridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn sapGridColumn)
        {
            this.form = form;
            this.grid = grid;
            this.sapGrid = sapGrid;
            this.sapGridColumn = sapGridColumn;
        }
        #endregion

        #region IGridColumn Members

        public void ClickOnTitle(GridColumn.ClickTypes clickType, GridColumn.Modifier modifierMask)
        {
            // Click type and modifier are cast by number, so GridColumn.ClickTypes must share
            // values with the client cell click type.
            sapGridColumn.TitleObject.Click((BoCellClickType)clickType, (int)modifierMask);
        }

        public void ClickOnTitle(GridColumn.ClickTypes clickType)
        {
            sapGridColumn.TitleObject.Click((BoCellClickType)clickType, 0);
        }

        public void ClickOnTitle()
        {
            sapGridColumn.TitleObject.Click(BoCellClickType.ct_Regular, 0);
        }

        virtual public GridColumn.GridCells Cells
        {
            get
            {
                // Returns untyped cells; the typed subclasses hide this with their own Cells.
                return new GridColumn.GridCells(new GridCellsSAP(sapGrid, sapGridColumn));
            }
        }

        virtual public GridColumn SpecificGridColumn
        {
            get
            {
                GridColumn specificGridColumn = null;
                // Picks the typed wrapper from the column's current client type; for example a
                // check box column yields a CheckBoxGridColumn over a CheckBoxGridColumnSAP built
                // from the same objects.
                switch (Type)
                {
                    case GridColumn.Types.TextEdit:
                        specificGridColumn = new TextEditGridColumn(grid, new TextEditGridColumnSAP(form, grid, sapGrid, this.sapGridColumn));
                        break;
                    case GridColumn.Types.CheckBox:
                        specificGridColumn = new CheckBoxGridColumn(grid, new CheckBoxGridColumnSAP(form, grid, sapGrid, this.sapGridColumn));
                        break;
                    case GridColumn.Types.ComboBox:
                        specificGridColumn = new ComboBoxGridColumn(grid, new ComboBoxGridColumnSAP(form, grid, sapGrid, this.sapGridColumn));
                        break;
                    case GridColumn.Types.PictureBox:
                        specificGridColumn = new PictureBoxGridColumn(grid, new PictureBoxGridColumnSAP(form, grid, sapGrid, this.sapGridColumn));
                        break;
                }

                // Any type other than the four handled ones leaves this null, so callers must
                // check the result.
                return specificGridColumn;
            }
        }

        public bool AffectsFormMode
        {
            get
            {
                return sapGridColumn.AffectsFormMode;
            }
            set
            {
                sapGridColumn.AffectsFormMode = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                // Converted through SAPColorConverter on each read and write; nothing is cached
                // here.
                return SAPColorConverter.FromSAPIntRGB(sapGridColumn.BackColor);
            }
            set
            {
                sapGridColumn.BackColor = SAPColorConverter.ToSAPIntRGB(value);
            }
        }

        public string Description
        {
            get
            {
                return sapGridColumn.Description;
            }
            set
            {
                sapGridColumn.Description = value;
            }
        }

        public bool Editable
        {
            get
            {
                return sapGridColumn.Editable;
            }
            set
            {
                sapGridColumn.Editable = value;
            }
        }

        public bool Sortable
        {
            get
            {
                // Sortable, Value and Sort act on the column's title object, not on the column
                // itself.
                return sapGridColumn.TitleObject.Sortable;
            }
            set
            {
                sapGridColumn.TitleObject.Sortable = value;
            }
        }

        public int FontSize
        {
            get
            {
                return sapGridColumn.FontSize;
            }
            set
            {
                sapGridColumn.FontSize = value;
            }
        }

        public Color ForegroundColor
        {
            get
            {
                return SAPColorConverter.FromSAPIntRGB(sapGridColumn.ForeColor);
            }
            set
            {
                sapGridColumn.ForeColor = SAPColorConverter.ToSAPIntRGB(value);
            }
        }

        public bool RightJustified
        {
            get
            {
                return sapGridColumn.RightJustified;
            }
            set
            {
                sapGridColumn.RightJustified = value;
            }
        }

        public GridColumn.FontStyles FontStyle
        {
            get
            {
                // TextStyle is an integer cast directly to and from GridColumn.FontStyles, so
                // their values must agree.
                return (GridColumn.FontStyles)sapGridColumn.TextStyle;
            }
            set
            {
                sapGridColumn.TextStyle = (int)value;
            }
        }

        
        virtual public GridColumn.Types Type
        {
            get
            {
                return (GridColumn.Types) sapGridColumn.Type;
            }
            set
            {
                try
                {
                    sapGridColumn.Type = (BoGridColumnType)value;
                    // Re-reads the column from the form's grid item by its unique ID, so the field
                    // holds the object the client returns after the change, which the typed
                    // wrappers then cast to their specific column form.
                    sapGridColumn = ((SAPbouiCOM.Grid) form.SAPObject.Items.Item(grid.UniqueID).Specific).Columns.Item(this.UniqueID);
                }
                catch (Exception e)
                {
                    // Any failure, from the type change or from the re-read, is rethrown as an
                    // ArgumentException that carries only the message.
                    throw new ArgumentException(e.Message);
                }
            }
        }

        public string UniqueID
        {
            get
            {
                return sapGridColumn.UniqueID;
            }
            set
            {
                // The ID of a loaded column cannot change; every write throws.
                throw new OperationNotAllowedException("Invalid operation on a loaded grid colum.");
            }
        }

        public bool Visible
        {
            get
            {
                return sapGridColumn.Visible;
            }
            set
            {
                sapGridColumn.Visible = value;
            }
        }

        public int Width
        {
            get
            {
                return sapGridColumn.Width;
            }
            set
            {
                sapGridColumn.Width = value;
            }
        }

        public string Value
        {
            get
            {
                // Value here is the column's title caption, not a cell value.
                return sapGridColumn.TitleObject.Caption;
            }
            set
            {
                sapGridColumn.TitleObject.Caption = value;
            }
        }

        public void Sort(GridColumn.Sorting sortBy)
        {
            // Only DESCENDING sorts descending; every other value, an unnamed enum value included,
            // sorts ascending.
            if(sortBy == GridColumn.Sorting.DESCENDING)
                sapGridColumn.TitleObject.Sort(BoGridSortType.gst_Descending);
            else
                sapGridColumn.TitleObject.Sort(BoGridSortType.gst_Ascending);
        }
        #endregion
    }

}
