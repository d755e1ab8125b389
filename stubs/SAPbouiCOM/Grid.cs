// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the grid, which shows a data table,
// and the matrix, which shows rows of cells bound to data sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    /// <summary>Numbers as the framework's ComboBoxGridColumn.DisplayTypes.</summary>
    public enum BoComboDisplayType
    {
        cdt_Value = 0,
        cdt_Description = 1,
        cdt_both = 2
    }

    public class Grid
    {
        private readonly Item item;
        private readonly Dictionary<string, GridColumn> columns = new Dictionary<string, GridColumn>();
        private DataTable dataTable;

        internal Grid(Item item)
        {
            this.item = item;
            Rows = new GridRows(this);
            RowHeaders = new RowHeaders();
            RowsHeader = new GridColumn(this, "RowsHeader");
        }

        internal Item Item { get { return item; } }

        /// <summary>The column of the row headers, which is not one of the table's.</summary>
        internal GridColumn RowsHeader { get; private set; }

        /// <summary>The table shown; the grid's columns are its columns.</summary>
        public DataTable DataTable
        {
            get { return dataTable; }
            set
            {
                dataTable = value;
                columns.Clear();
                Rows.SelectedRows.Clear();
            }
        }

        public GridColumns Columns { get { return new GridColumns(this, ColumnList()); } }
        public GridRows Rows { get; private set; }
        public RowHeaders RowHeaders { get; private set; }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;
        public int CollapseLevel { get; set; }

        /// <summary>The data table row that a grid row shows.</summary>
        public int GetDataTableRowIndex(int RowIndex)
        {
            // In this stub, grid rows map to data table rows one to one, and the result is -1 only
            // past the end. In the UI API, a grid grouped through CollapseLevel also has group
            // rows, which give -1, and the table rows under them move to other grid rows.
            return RowIndex < Rows.Count ? RowIndex : -1;
        }

        public void AutoResizeColumns()
        {
            // In this stub, the width comes from the caption length only, at 10 per character, and
            // a column never shrinks. For example, the caption "Name" gives 40, so the default
            // width of 80 stays. The UI API fits columns to their contents.
            foreach (GridColumn c in ColumnList()) c.Width = Math.Max(c.Width, 10 * Math.Max(c.TitleObject.Caption.Length, 1));
        }

        internal int RowCount { get { return dataTable == null ? 0 : dataTable.Data.Rows.Count; } }

        private List<GridColumn> ColumnList()
        {
            if (dataTable == null) return new List<GridColumn>();
            foreach (System.Data.DataColumn c in dataTable.Data.Columns)
            {
                if (!columns.ContainsKey(c.ColumnName)) columns[c.ColumnName] = new GridColumn(this, c.ColumnName);
            }
            return dataTable.Data.Columns.Cast<System.Data.DataColumn>().Select(c => columns[c.ColumnName]).ToList();
        }
    }

    public class RowHeaders
    {
        public int Width { get; set; } = 20;
    }

    public class GridColumns : IEnumerable
    {
        private readonly Grid grid;
        private readonly List<GridColumn> columns;

        internal GridColumns(Grid grid, List<GridColumn> columns)
        {
            this.grid = grid;
            this.columns = columns;
        }

        public int Count { get { return columns.Count; } }

        public GridColumn Item(object Index)
        {
            return Index as string == "RowsHeader" ? grid.RowsHeader : Lookup.Item(columns, Index, c => c.UniqueID, "Column");
        }

        public IEnumerator GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    public interface EditTextColumn
    {
        string ChooseFromListUID { get; set; }
        string ChooseFromListAlias { get; set; }
        string LinkedObjectType { get; set; }
        void PressLink(int RowIndex);
    }

    public interface ComboBoxColumn
    {
        BoComboDisplayType DisplayType { get; set; }
        ValidValues ValidValues { get; }
        ValidValue GetSelectedValue(int RowIndex);
        void SetSelectedValue(int RowIndex, ValidValue ValidValue);
    }

    public interface CheckBoxColumn
    {
        bool IsChecked(int RowIndex);
        void Check(int RowIndex, bool Value);
    }

    /// <summary>A grid column; its Type says which of the column kinds it is used as.</summary>
    public class GridColumn : EditTextColumn, ComboBoxColumn, CheckBoxColumn
    {
        private readonly Grid grid;

        internal GridColumn(Grid grid, string uid)
        {
            this.grid = grid;
            UniqueID = uid;
            TitleObject = new ColumnTitle(this, uid);
            ValidValues = new ValidValues();
            Width = 80;
        }

        public string UniqueID { get; private set; }
        public BoGridColumnType Type { get; set; } = BoGridColumnType.gct_EditText;
        public ColumnTitle TitleObject { get; private set; }
        public string Description { get; set; } = "";
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public bool RightJustified { get; set; }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; } = -1;
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public string LinkedObjectType { get; set; } = "";
        public BoComboDisplayType DisplayType { get; set; }
        public ValidValues ValidValues { get; private set; }

        /// <summary>Clicks a cell as the user would: the click event runs before and after; a click on a row's header selects the row.</summary>
        public void Click(int RowIndex, bool DoubleClick = false, int Modifiers = 0)
        {
            BoEventTypes type = DoubleClick ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            if (!Raise(type, true, RowIndex, Modifiers)) return;
            if (this == grid.RowsHeader && !DoubleClick && grid.SelectionMode != BoMatrixSelect.ms_None)
            {
                grid.Rows.SelectedRows.Clear();
                grid.Rows.SelectedRows.Add(RowIndex);
            }
            Raise(type, false, RowIndex, Modifiers);
        }

        /// <summary>Types into a cell as the user would: key by key, a tab leaves it (validated).</summary>
        public void TypeIn(int RowIndex, string Text)
        {
            int r = grid.GetDataTableRowIndex(RowIndex);
            grid.Item.TypeIn(UniqueID, RowIndex, Text, () => Convert.ToString(grid.DataTable.GetValue(UniqueID, r)), v => grid.DataTable.SetValue(UniqueID, r, v));
        }

        public void PressLink(int RowIndex)
        {
            // In this stub, only the link-pressed events are raised. In the UI API, pressing the
            // link also opens the form of the linked object.
            if (Raise(BoEventTypes.et_MATRIX_LINK_PRESSED, true, RowIndex, 0)) Raise(BoEventTypes.et_MATRIX_LINK_PRESSED, false, RowIndex, 0);
        }

        public ValidValue GetSelectedValue(int RowIndex)
        {
            return ValidValues.Find(Convert.ToString(grid.DataTable.GetValue(UniqueID, grid.GetDataTableRowIndex(RowIndex))));
        }

        public void SetSelectedValue(int RowIndex, ValidValue ValidValue)
        {
            grid.DataTable.SetValue(UniqueID, grid.GetDataTableRowIndex(RowIndex), ValidValue.Value);
        }

        public bool IsChecked(int RowIndex)
        {
            return Convert.ToString(grid.DataTable.GetValue(UniqueID, grid.GetDataTableRowIndex(RowIndex))) == "Y";
        }

        public void Check(int RowIndex, bool Value)
        {
            grid.DataTable.SetValue(UniqueID, grid.GetDataTableRowIndex(RowIndex), Value ? "Y" : "N");
        }

        internal bool Raise(BoEventTypes type, bool before, int row, int modifiers)
        {
            var e = new ItemEvent(grid.Item.Form, type, before) { ItemUID = grid.Item.UniqueID, ColUID = UniqueID, Row = row, Modifiers = (BoModifiersEnum)modifiers };
            return grid.Item.Form.Application.RaiseItemEvent(e);
        }

        /// <summary>Sorts the grid's table by this column.</summary>
        internal void Sort(bool ascending)
        {
            System.Data.DataView view = grid.DataTable.Data.DefaultView;
            view.Sort = "[" + UniqueID + "]" + (ascending ? " ASC" : " DESC");
            System.Data.DataTable sorted = view.ToTable();
            grid.DataTable.Data.Rows.Clear();
            foreach (System.Data.DataRow r in sorted.Rows) grid.DataTable.Data.ImportRow(r);
        }
    }

    /// <summary>The title of a grid or matrix column.</summary>
    public class ColumnTitle
    {
        private readonly GridColumn column;

        internal ColumnTitle(GridColumn column, string caption)
        {
            this.column = column;
            Caption = caption;
        }

        public string Caption { get; set; }
        public bool Sortable { get; set; }

        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular, int Modifiers = 0)
        {
            if (column == null) return;
            BoEventTypes type = ClickType == BoCellClickType.ct_Double ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            if (!column.Raise(type, true, -1, Modifiers)) return;
            column.Raise(type, false, -1, Modifiers);
            // a regular click also presses the title (row -1), on which a grid is sorted
            if (ClickType == BoCellClickType.ct_Regular && column.Raise(BoEventTypes.et_ITEM_PRESSED, true, -1, Modifiers)) column.Raise(BoEventTypes.et_ITEM_PRESSED, false, -1, Modifiers);
        }

        public void Sort(BoGridSortType SortType)
        {
            if (column != null) column.Sort(SortType == BoGridSortType.gst_Ascending);
        }
    }

    public class GridRows
    {
        private readonly Grid grid;
        private readonly HashSet<int> expanded = new HashSet<int>();

        internal GridRows(Grid grid)
        {
            this.grid = grid;
            SelectedRows = new SelectedRows(this);
        }

        public int Count { get { return grid.RowCount; } }
        public SelectedRows SelectedRows { get; private set; }

        public bool IsSelected(int RowIndex) { return SelectedRows.Contains(RowIndex); }
        /// <summary>
        /// These answers are fixed in this stub: IsLeaf ignores the row, and GetParent always gives
        /// -1. In the UI API, a grid grouped through CollapseLevel has real parent and leaf rows.
        /// </summary>
        public bool IsLeaf(int RowIndex) { return grid.CollapseLevel == 0; }
        public bool IsExpanded(int RowIndex) { return expanded.Contains(RowIndex); }
        public int GetParent(int RowIndex) { return -1; }
        public void Expand(int RowIndex) { expanded.Add(RowIndex); }
        public void Collapse(int RowIndex) { expanded.Remove(RowIndex); }
        public void ExpandAll() { for (int i = 0; i < Count; i++) expanded.Add(i); }
        public void CollapseAll() { expanded.Clear(); }
    }

    public class SelectedRows
    {
        private readonly GridRows rows;
        private readonly List<int> selected = new List<int>();

        internal SelectedRows(GridRows rows)
        {
            this.rows = rows;
        }

        public int Count { get { return selected.Count; } }

        /// <summary>The n-th selected row, in selection order or in row order.</summary>
        public int Item(object Index, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            List<int> list = OrderType == BoOrderType.ot_RowOrder ? selected.OrderBy(r => r).ToList() : selected;
            return list[Convert.ToInt32(Index)];
        }

        public void Add(int RowIndex)
        {
            if (RowIndex < 0 || RowIndex >= rows.Count) throw new ArgumentOutOfRangeException("RowIndex");
            if (!selected.Contains(RowIndex)) selected.Add(RowIndex);
        }

        public void AddRange(int StartRowIndex, int RowCount)
        {
            for (int i = StartRowIndex; i < StartRowIndex + RowCount; i++) Add(i);
        }

        public void Remove(int RowIndex)
        {
            selected.Remove(RowIndex);
        }

        public void Clear()
        {
            selected.Clear();
        }

        internal bool Contains(int row)
        {
            return selected.Contains(row);
        }
    }
}
