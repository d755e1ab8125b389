// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the specific objects of the items
// (Item.Specific) and their data binding. A bound control reads and writes its data source; an unbound
// one keeps its own value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public enum BoScrollBars
    {
        sb_None = 0,
        sb_Vertical = 2
    }

    /// <summary>A control's binding to a user data source (no table) or to a field of a DB data source.</summary>
    public class DataBind
    {
        private readonly Item item;

        internal DataBind(Item item)
        {
            this.item = item;
        }

        public bool DataBound { get; private set; }
        public string Alias { get; private set; } = "";
        public string TableName { get; private set; } = "";

        public void SetBound(bool Bound, string Alias, string TableName)
        {
            DataBound = Bound;
            this.Alias = Alias ?? "";
            this.TableName = TableName ?? "";
        }

        /// <summary>The bound value, or null when unbound.</summary>
        internal string Value
        {
            get
            {
                if (!DataBound) return null;
                if (TableName == "") return item.Form.DataSources.UserDataSources.Item(Alias).ValueEx;
                DBDataSource ds = item.Form.DataSources.DBDataSources.Item(TableName);
                return ds.Size == 0 ? "" : ds.GetValue(Alias, ds.Offset);
            }
            set
            {
                if (TableName == "") item.Form.DataSources.UserDataSources.Item(Alias).ValueEx = value;
                else
                {
                    DBDataSource ds = item.Form.DataSources.DBDataSources.Item(TableName);
                    if (ds.Size == 0) ds.InsertRecord(0);
                    ds.SetValue(Alias, ds.Offset, value);
                }
            }
        }
    }

    /// <summary>A value held by a control, by its data source or, in a matrix, by its cell.</summary>
    public abstract class BindableControl
    {
        private readonly Item item;
        private string ownValue = "";

        internal BindableControl(Item item)
        {
            this.item = item;
            DataBind = new DataBind(item);
        }

        internal Item Item { get { return item; } }

        public DataBind DataBind { get; private set; }

        /// <summary>The matrix cell the control edits, if it is a cell's control.</summary>
        internal Cell Cell { get; set; }

        /// <summary>Raises an item event of the control; a cell's control raises it with the cell's column and row.</summary>
        internal bool Raise(BoEventTypes type, bool before)
        {
            return Cell != null ? Cell.Raise(type, before, 0) : item.Raise(type, before);
        }

        internal string BoundValue
        {
            get { return Cell != null ? Cell.Value : DataBind.DataBound ? DataBind.Value : ownValue; }
            set
            {
                if (Cell != null) Cell.Value = value;
                else if (DataBind.DataBound) DataBind.Value = value;
                else ownValue = value ?? "";
            }
        }
    }

    public class EditText : BindableControl
    {
        internal EditText(Item item) : base(item)
        {
        }

        public string Value
        {
            get { return BoundValue; }
            set { BoundValue = value; }
        }

        public string String
        {
            get { return BoundValue; }
            set { BoundValue = value; }
        }

        /// <summary>Types into the field as the user would: key by key, a tab leaves it (validated).</summary>
        public void TypeIn(string Text)
        {
            if (Cell != null) Cell.TypeIn(Text);
            else Item.TypeIn("", -1, Text, () => BoundValue, v => BoundValue = v);
        }

        /// <summary>Whether the field has the focus; setting true moves the focus to it.</summary>
        public bool Active
        {
            get { return Item.Form.ActiveItem == Item.UniqueID; }
            set { if (value) Item.Form.ActiveItem = Item.UniqueID; }
        }

        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public bool SuppressZeros { get; set; }
        public int TabOrder { get; set; }
        public BoScrollBars ScrollBars { get; set; }
    }

    public class StaticText
    {
        public string Caption { get; set; } = "";
    }

    public class Button
    {
        public string Caption { get; set; } = "";
        public string Image { get; set; } = "";
        public BoButtonTypes Type { get; set; }
        public string ChooseFromListUID { get; set; } = "";
    }

    public enum BoButtonTypes
    {
        bt_Caption = 0,
        bt_Image = 1
    }

    public class ComboBox : BindableControl
    {
        internal ComboBox(Item item) : this(item, new ValidValues())
        {
        }

        internal ComboBox(Item item, ValidValues validValues) : base(item)
        {
            ValidValues = validValues;
        }

        public ValidValues ValidValues { get; private set; }
        public int TabOrder { get; set; }

        public bool Active
        {
            get { return Item.Form.ActiveItem == Item.UniqueID; }
            set { if (value) Item.Form.ActiveItem = Item.UniqueID; }
        }

        /// <summary>The valid value that matches the current value, or null.</summary>
        public ValidValue Selected
        {
            get { return ValidValues.Find(BoundValue); }
        }

        /// <summary>Selects a valid value as the user would: the combo-select event runs before and after.</summary>
        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index)
        {
            ValidValue v = ValidValues.Find(Index, SearchKey);
            if (!Raise(BoEventTypes.et_COMBO_SELECT, true)) return;
            BoundValue = v.Value;
            Raise(BoEventTypes.et_COMBO_SELECT, false);
        }

        /// <summary>Selects a valid value without raising events.</summary>
        public void SelectExclusive(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index)
        {
            BoundValue = ValidValues.Find(Index, SearchKey).Value;
        }
    }

    public class PaneComboBox : ComboBox
    {
        internal PaneComboBox(Item item) : base(item)
        {
        }
    }

    /// <summary>Checked while its value is ValOn.</summary>
    public class CheckBox : BindableControl
    {
        internal CheckBox(Item item) : base(item)
        {
            BoundValue = ValOff;
        }

        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";

        public bool Checked
        {
            get { return BoundValue == ValOn; }
            set { BoundValue = value ? ValOn : ValOff; }
        }
    }

    /// <summary>Option buttons grouped with each other: selecting one gives the group its ValOn.</summary>
    public class OptionBtn : BindableControl
    {
        private readonly List<OptionBtn> group;

        internal OptionBtn(Item item) : base(item)
        {
            group = new List<OptionBtn> { this };
        }

        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "1";
        public string ValOff { get; set; } = "0";
        private bool selected;

        public bool Selected
        {
            get { return DataBind.DataBound ? BoundValue == ValOn : selected; }
            set
            {
                if (!value) { selected = false; return; }
                foreach (OptionBtn other in group) other.selected = false;
                selected = true;
                if (DataBind.DataBound) BoundValue = ValOn;
            }
        }

        public void GroupWith(string UID)
        {
            OptionBtn other = (OptionBtn)Item.Form.Items.Item(UID).Specific;
            List<OptionBtn> all = group.Union(other.group).ToList();
            foreach (OptionBtn b in all)
            {
                b.group.Clear();
                b.group.AddRange(all);
            }
        }
    }

    /// <summary>A folder tab; selecting it deselects the others of its group and presses it.</summary>
    public class Folder : BindableControl
    {
        private readonly List<Folder> group;
        private bool selected;

        internal Folder(Item item) : base(item)
        {
            group = new List<Folder> { this };
        }

        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "";
        public string ValOff { get; set; } = "";
        public bool Selected { get { return selected; } }

        /// <summary>The pane the folder shows, from the batch XML.</summary>
        internal int Pane { get; set; }

        public void Select()
        {
            if (!Item.Raise(BoEventTypes.et_ITEM_PRESSED, true)) return;
            foreach (Folder f in group) f.selected = false;
            selected = true;
            if (Pane > 0) Item.Form.PaneLevel = Pane;
            if (DataBind.DataBound) BoundValue = ValOn;
            Item.Raise(BoEventTypes.et_ITEM_PRESSED, false);
        }

        public void GroupWith(string UID)
        {
            Folder other = (Folder)Item.Form.Items.Item(UID).Specific;
            List<Folder> all = group.Union(other.group).ToList();
            foreach (Folder f in all)
            {
                f.group.Clear();
                f.group.AddRange(all);
            }
        }
    }

    public class LinkedButton
    {
        public BoLinkedObject LinkedObject { get; set; } = BoLinkedObject.lf_None;
        public string LinkedObjectType { get; set; } = "";
    }

    public class PictureBox : BindableControl
    {
        internal PictureBox(Item item) : base(item)
        {
        }

        public string Picture
        {
            get { return BoundValue; }
            set { BoundValue = value; }
        }
    }

    /// <summary>An ActiveX control; no ActiveX classes exist outside the client, so it has no object.</summary>
    public class ActiveX
    {
        public string ClassID { get; set; } = "";
        public object Object { get { return null; } }
    }

    public class ValidValues
    {
        private readonly List<ValidValue> values = new List<ValidValue>();

        public int Count { get { return values.Count; } }

        public void Add(string Value, string Description)
        {
            if (values.Any(v => v.Value == Value)) throw new ArgumentException("Valid value already exists: " + Value);
            values.Add(new ValidValue { Value = Value, Description = Description });
        }

        public ValidValue Item(object Index)
        {
            return Find(Index, Index is string ? BoSearchKey.psk_ByValue : BoSearchKey.psk_Index);
        }

        public void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index)
        {
            values.Remove(Find(Index, SearchKey));
        }

        /// <summary>Fills the values with the document series of an object type, which the stand-in company doesn't have.</summary>
        public void LoadSeries(string ObjectType, BoSeriesMode Mode)
        {
        }

        internal ValidValue Find(string value)
        {
            return values.FirstOrDefault(v => v.Value == value);
        }

        internal ValidValue Find(object index, BoSearchKey key)
        {
            ValidValue found = key == BoSearchKey.psk_Index ? values.ElementAtOrDefault(Convert.ToInt32(index))
                : values.FirstOrDefault(v => (key == BoSearchKey.psk_ByValue ? v.Value : v.Description) == Convert.ToString(index));
            if (found == null) throw new ArgumentException("Valid value not found: " + index);
            return found;
        }
    }

    public class ValidValue
    {
        public string Value { get; internal set; }
        public string Description { get; internal set; }
    }
}
