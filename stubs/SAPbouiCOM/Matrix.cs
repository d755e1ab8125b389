// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the matrix. Its rows are the records of
// the DB data source its columns are bound to; a column bound nowhere keeps its cells' values itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public interface IMatrix
    {
        Columns Columns { get; }
    }

    public class Matrix : IMatrix
    {
        private readonly Item item;
        private readonly List<int> selected = new List<int>();

        internal Matrix(Item item)
        {
            this.item = item;
            Columns = new Columns();
        }

        public Columns Columns { get; private set; }

        /// <summary>The records of the bound DB data source.</summary>
        public int RowCount
        {
            get
            {
                Column bound = Columns.List.FirstOrDefault(c => c.DataBind.DataBound && c.DataBind.TableName != "");
                return bound == null ? 0 : item.Form.DataSources.DBDataSources.Item(bound.DataBind.TableName).Size;
            }
        }

        /// <summary>The next selected row (1-based) after the given one, or the first for 0; -1 when there is none.</summary>
        public int GetNextSelectedRow(int RowNumber = 0, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            List<int> rows = OrderType == BoOrderType.ot_RowOrder ? selected.OrderBy(r => r).ToList() : selected;
            int next = rows.IndexOf(RowNumber) + 1;
            return next < rows.Count ? rows[next] : -1;
        }

        /// <summary>A click on a row's cell selects that row.</summary>
        internal void Select(int row)
        {
            selected.Clear();
            selected.Add(row);
        }

        internal Column AddColumn(string uid, BoFormItemTypes type)
        {
            var column = new Column(item, uid, type);
            Columns.List.Add(column);
            return column;
        }
    }

    public class Columns
    {
        internal readonly List<Column> List = new List<Column>();

        public int Count { get { return List.Count; } }

        public Column Item(object Index)
        {
            return Lookup.Item(List, Index, c => c.UniqueID, "Column");
        }
    }

    public class Column
    {
        private readonly Item item;
        private readonly Dictionary<int, string> values = new Dictionary<int, string>();

        internal Column(Item item, string uid, BoFormItemTypes type)
        {
            this.item = item;
            UniqueID = uid;
            Type = type;
            DataBind = new DataBind(item);
            ValidValues = new ValidValues();
            TitleObject = new ColumnTitle(null, uid);
            ExtendedObject = type == BoFormItemTypes.it_LINKED_BUTTON ? new LinkedButton() : null;
        }

        public string UniqueID { get; private set; }
        public BoFormItemTypes Type { get; private set; }
        public DataBind DataBind { get; private set; }
        public ValidValues ValidValues { get; private set; }
        public ColumnTitle TitleObject { get; private set; }
        public object ExtendedObject { get; private set; }
        public string Description { get; set; } = "";
        public bool DisplayDesc { get; set; }
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 80;
        public bool AffectsFormMode { get; set; } = true;
        public bool RightJustified { get; set; }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; } = -1;
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";

        public Cells Cells { get { return new Cells(this, ((Matrix)item.Specific).RowCount); } }

        internal Item Owner { get { return item; } }

        /// <summary>The value of a row (1-based): the bound record's field, or the column's own.</summary>
        internal string this[int row]
        {
            get
            {
                if (DataBind.DataBound && DataBind.TableName != "") return item.Form.DataSources.DBDataSources.Item(DataBind.TableName).GetValue(DataBind.Alias, row - 1);
                string v;
                return values.TryGetValue(row, out v) ? v : "";
            }
            set
            {
                if (DataBind.DataBound && DataBind.TableName != "") item.Form.DataSources.DBDataSources.Item(DataBind.TableName).SetValue(DataBind.Alias, row - 1, value);
                else values[row] = value ?? "";
            }
        }
    }

    public class Cells
    {
        private readonly Column column;
        private readonly int count;

        internal Cells(Column column, int count)
        {
            this.column = column;
            this.count = count;
        }

        public int Count { get { return count; } }

        /// <summary>A cell by its row, 1-based.</summary>
        public Cell Item(object Index)
        {
            int row = Convert.ToInt32(Index);
            if (row < 1 || row > count) throw new ArgumentOutOfRangeException("Index");
            return new Cell(column, row);
        }
    }

    public class Cell
    {
        private readonly Column column;
        private readonly int row;

        internal Cell(Column column, int row)
        {
            this.column = column;
            this.row = row;
        }

        internal string Value
        {
            get { return column[row]; }
            set { column[row] = value; }
        }

        /// <summary>The control that edits the cell, of the column's kind.</summary>
        public object Specific
        {
            get
            {
                BindableControl control;
                switch (column.Type)
                {
                    case BoFormItemTypes.it_CHECK_BOX: control = new CheckBox(column.Owner) { ValOn = column.ValOn, ValOff = column.ValOff }; break;
                    case BoFormItemTypes.it_COMBO_BOX: control = new ComboBox(column.Owner, column.ValidValues); break;
                    default: control = new EditText(column.Owner); break;
                }
                control.Cell = this;
                return control;
            }
        }

        /// <summary>Types into the cell as the user would: key by key, a tab leaves it (validated).</summary>
        public void TypeIn(string Text)
        {
            column.Owner.TypeIn(column.UniqueID, row, Text, () => Value, v => Value = v);
        }

        /// <summary>Clicks the cell as the user would: the click event runs before and after.</summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular, int Modifiers = 0)
        {
            BoEventTypes type = ClickType == BoCellClickType.ct_Double ? BoEventTypes.et_DOUBLE_CLICK
                : ClickType == BoCellClickType.ct_Linked ? BoEventTypes.et_MATRIX_LINK_PRESSED : BoEventTypes.et_CLICK;
            ((Matrix)column.Owner.Specific).Select(row);
            foreach (bool before in new[] { true, false })
            {
                if (!Raise(type, before, Modifiers)) return;
            }
        }

        /// <summary>Raises an item event of the cell: with its column and row.</summary>
        internal bool Raise(BoEventTypes type, bool before, int modifiers)
        {
            Form form = column.Owner.Form;
            return form.Application.RaiseItemEvent(new ItemEvent(form, type, before) { ItemUID = column.Owner.UniqueID, ColUID = column.UniqueID, Row = row, Modifiers = (BoModifiersEnum)modifiers });
        }
    }
}
