// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): forms, their items and data sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    public class Forms : IEnumerable
    {
        private readonly Application application;
        private readonly List<Form> forms = new List<Form>();
        private Form active;

        internal Forms(Application application)
        {
            this.application = application;
        }

        internal Application Application { get { return application; } }

        public int Count { get { return forms.Count; } }

        /// <summary>The form the user works in: the one selected last.</summary>
        public Form ActiveForm
        {
            get
            {
                if (active == null) throw new InvalidOperationException("No active form");
                return active;
            }
        }

        /// <summary>A form by its unique id or its position.</summary>
        public Form Item(object Index)
        {
            return Lookup.Item(forms, Index, f => f.UniqueID, "Form");
        }

        /// <summary>The form of the given type that was opened as the count-th of its type.</summary>
        public Form GetForm(string Type, int Count)
        {
            Form form = forms.FirstOrDefault(f => f.TypeEx == Type && f.TypeCount == Count);
            if (form == null) throw new ArgumentException("Form - Not found " + Type + " " + Count);
            return form;
        }

        /// <summary>Creates the form that the batch XML of the parameters describes.</summary>
        public Form AddEx(FormCreationParams creationPackage)
        {
            List<Form> added = BatchLoader.Load(application, creationPackage.XmlData);
            if (added.Count == 0) throw new ArgumentException("No form in the creation parameters");
            return added[0];
        }

        public IEnumerator GetEnumerator()
        {
            return forms.ToList().GetEnumerator();
        }

        internal Form Create(string type, string uid, bool visible)
        {
            if (forms.Any(f => f.UniqueID == uid)) throw new ArgumentException("Form - Already exists [" + uid + "]");
            int count = 1;
            while (forms.Any(f => f.TypeEx == type && f.TypeCount == count)) count++;
            Form form = new Form(this, type, uid, count);
            form.Visible = visible;
            forms.Add(form);
            return form;
        }

        /// <summary>Finishes a form's load: it becomes the active form and the load event runs after.</summary>
        internal void Loaded(Form form)
        {
            if (form.Visible) active = form;
            form.IsLoaded = true;
            application.RaiseItemEvent(new ItemEvent(form, BoEventTypes.et_FORM_LOAD, false));
        }

        internal void Select(Form form)
        {
            // a closed form is gone from the client
            if (!forms.Contains(form)) throw new InvalidOperationException("Form - Invalid Form " + form.UniqueID);
            if (active == form) return;
            if (active != null) application.RaiseItemEvent(new ItemEvent(active, BoEventTypes.et_FORM_DEACTIVATE, false));
            active = form;
            application.RaiseItemEvent(new ItemEvent(form, BoEventTypes.et_FORM_ACTIVATE, false));
        }

        internal void Remove(Form form)
        {
            forms.Remove(form);
            if (active == form) active = forms.LastOrDefault(f => f.Visible);
        }
    }

    public class FormCreationParams
    {
        public string XmlData { get; set; } = "";
    }

    public class Form
    {
        private readonly Forms forms;
        private BoFormMode mode = BoFormMode.fm_OK_MODE;
        private int paneLevel;
        private string activeItem = "";
        private int width;
        private int height;

        internal Form(Forms forms, string type, string uid, int typeCount)
        {
            this.forms = forms;
            TypeEx = type;
            UniqueID = uid;
            TypeCount = typeCount;
            Items = new Items(this);
            DataSources = new DataSources(this);
            DataBrowser = new DataBrowser();
            Menu = new Menus(forms.Application, null);
            Title = "";
            DefButton = "";
            State = BoFormStateEnum.fs_Restore;
            SupportedModes = -1;
        }

        internal Application Application { get { return forms.Application; } }

        public string UniqueID { get; private set; }
        public string TypeEx { get; private set; }
        public int TypeCount { get; private set; }
        public string Title { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get { return width; } set { Resize(ref width, value); } }
        public int Height { get { return height; } set { Resize(ref height, value); } }
        public int ClientWidth { get; set; }
        public int ClientHeight { get; set; }
        public bool Visible { get; set; }
        public bool AutoManaged { get; set; }
        public BoFormBorderStyle BorderStyle { get; set; }
        public BoFormStateEnum State { get; set; }
        public int SupportedModes { get; set; }
        public string DefButton { get; set; }
        public bool IsSystem { get; internal set; }
        internal bool IsLoaded { get; set; }
        public bool Modal { get; internal set; }
        public Items Items { get; private set; }
        public DataSources DataSources { get; private set; }
        public DataBrowser DataBrowser { get; private set; }
        public Menus Menu { get; private set; }
        public FormSettings Settings { get; private set; } = new FormSettings();

        /// <summary>How many Freeze(true) calls wait for their Freeze(false).</summary>
        public int FrozenCount { get; private set; }

        public bool Selected { get { return forms.Count > 0 && forms.ActiveForm == this; } }

        public BoFormMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>The pane shown; items outside it are hidden.</summary>
        public int PaneLevel
        {
            get { return paneLevel; }
            set { paneLevel = value; }
        }

        /// <summary>
        /// The item that has the focus. Setting an item that doesn't exist fails; when another item takes
        /// the focus, the old item's lost-focus and the new one's got-focus events run before and after.
        /// </summary>
        public string ActiveItem
        {
            get { return activeItem; }
            set
            {
                if (!Items.Exists(value)) throw new ArgumentException("Item - Invalid item " + value);
                if (value == activeItem) return;
                Item old = activeItem == "" ? null : Items.Item(activeItem);
                Item next = Items.Item(value);
                if (old != null && !old.Raise(BoEventTypes.et_LOST_FOCUS, true)) return;
                if (!next.Raise(BoEventTypes.et_GOT_FOCUS, true)) return;
                activeItem = value;
                if (old != null) old.Raise(BoEventTypes.et_LOST_FOCUS, false);
                next.Raise(BoEventTypes.et_GOT_FOCUS, false);
            }
        }

        /// <summary>Sets the width or height; a loaded form's change runs the resize event before and after.</summary>
        private void Resize(ref int size, int value)
        {
            bool resized = IsLoaded && size != value;
            if (resized && !Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_RESIZE, true))) return;
            size = value;
            if (resized) Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_RESIZE, false));
        }

        public void Freeze(bool newVal)
        {
            FrozenCount = Math.Max(0, FrozenCount + (newVal ? 1 : -1));
        }

        public void Select()
        {
            forms.Select(this);
        }

        public void Update()
        {
        }

        /// <summary>Closes the form as the user would: close and unload events run; a handler can refuse the close before.</summary>
        public void Close()
        {
            if (!Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_CLOSE, true))) return;
            Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_CLOSE, false));
            Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_UNLOAD, true));
            forms.Remove(this);
            Application.RaiseItemEvent(new ItemEvent(this, BoEventTypes.et_FORM_UNLOAD, false));
        }

        /// <summary>The user right-clicks the form.</summary>
        public void RightClick()
        {
            Application.RightClick(this, "");
        }

        /// <summary>
        /// Saves the form's record, as pressing its button "1" does in add or update mode: the form-data
        /// event runs before and after; an updated record leaves the form in OK mode.
        /// </summary>
        internal void SaveRecord()
        {
            BoEventTypes type = mode == BoFormMode.fm_ADD_MODE ? BoEventTypes.et_FORM_DATA_ADD : BoEventTypes.et_FORM_DATA_UPDATE;
            if (mode != BoFormMode.fm_ADD_MODE && mode != BoFormMode.fm_UPDATE_MODE) return;
            foreach (bool before in new[] { true, false })
            {
                if (!RaiseFormData(type, before)) return;
            }
            if (mode == BoFormMode.fm_UPDATE_MODE) mode = BoFormMode.fm_OK_MODE;
        }

        /// <summary>
        /// Shows another record of the form's DB data source, as the record-browsing menu entries do (0 first,
        /// 1 previous, 2 next, 3 last): the data-load event runs before and after; the bound items show the record.
        /// </summary>
        internal void Browse(int entry)
        {
            if (DataSources.DBDataSources.Count == 0) return;
            DBDataSource ds = DataSources.DBDataSources.Item(0);
            int offset = Math.Max(0, Math.Min(ds.Size - 1, new[] { 0, ds.Offset - 1, ds.Offset + 1, ds.Size - 1 }[entry]));
            if (ds.Size == 0 || offset == ds.Offset) return;
            if (!RaiseFormData(BoEventTypes.et_FORM_DATA_LOAD, true)) return;
            ds.Offset = offset;
            RaiseFormData(BoEventTypes.et_FORM_DATA_LOAD, false);
        }

        /// <summary>Raises a form-data event of this form; false when a handler refused it.</summary>
        private bool RaiseFormData(BoEventTypes type, bool before)
        {
            return Application.RaiseFormDataEvent(new BusinessObjectInfo { EventType = type, FormUID = UniqueID, FormTypeEx = TypeEx, BeforeAction = before });
        }

        private readonly Dictionary<string, bool> menuStatus = new Dictionary<string, bool>();

        public void EnableMenu(string MenuUID, bool EnableFlag)
        {
            menuStatus[MenuUID] = EnableFlag;
        }

        public void ResetMenuStatus()
        {
            menuStatus.Clear();
        }

        /// <summary>The form as batch XML of the client, as the load read it.</summary>
        public string GetAsXML()
        {
            return BatchLoader.ToXml(this);
        }
    }

    public class Items : IEnumerable
    {
        private readonly Form form;
        private readonly List<Item> items = new List<Item>();

        internal Items(Form form)
        {
            this.form = form;
        }

        public int Count { get { return items.Count; } }

        public Item Item(object Index)
        {
            return Lookup.Item(items, Index, i => i.UniqueID, "Item");
        }

        internal Item Add(string UniqueID, BoFormItemTypes Type)
        {
            if (Exists(UniqueID)) throw new ArgumentException("Item - Already exists [" + UniqueID + "]");
            Item item = new Item(form, UniqueID, Type);
            items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }

        internal bool Exists(string uid)
        {
            return items.Any(i => i.UniqueID == uid);
        }
    }

    public class Item
    {
        private readonly Form form;

        internal Item(Form form, string uid, BoFormItemTypes type)
        {
            this.form = form;
            UniqueID = uid;
            Type = type;
            Visible = true;
            Enabled = true;
            Description = "";
            LinkTo = "";
            Specific = CreateSpecific();
        }

        internal Form Form { get { return form; } }

        public string UniqueID { get; private set; }
        public BoFormItemTypes Type { get; private set; }
        public object Specific { get; private set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public string Description { get; set; }
        public bool DisplayDesc { get; set; }
        public string LinkTo { get; set; }
        public bool RightJustified { get; set; }
        public bool AffectsFormMode { get; set; }
        public int ForeColor { get; set; } = -1;
        public int BackColor { get; set; } = -1;
        public int TextStyle { get; set; }
        public int FontSize { get; set; }

        private readonly Dictionary<string, BoModeVisualBehavior> autoManaged = new Dictionary<string, BoModeVisualBehavior>();

        /// <summary>Sets how the item behaves (visible, editable) in each form mode of the mask.</summary>
        public void SetAutoManagedAttribute(BoAutoManagedAttr AttribID, int ModesMask, BoModeVisualBehavior Behavior)
        {
            foreach (BoAutoFormMode mode in Enum.GetValues(typeof(BoAutoFormMode)))
            {
                if (mode != BoAutoFormMode.afm_All && (ModesMask == -1 || (ModesMask & (int)mode) != 0)) autoManaged[AttribID + "/" + mode] = Behavior;
            }
        }

        public BoModeVisualBehavior GetAutoManagedAttribute(BoAutoManagedAttr AttribID, BoAutoFormMode Mode)
        {
            BoModeVisualBehavior b;
            return autoManaged.TryGetValue(AttribID + "/" + Mode, out b) ? b : BoModeVisualBehavior.mvb_Default;
        }

        public void Refresh()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Clicks the item as the user would. The click event runs before and after; a button, check box or
        /// option button is also pressed (button "1" saves the record), and a folder selected.
        /// </summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular)
        {
            BoEventTypes type = ClickType == BoCellClickType.ct_Double ? BoEventTypes.et_DOUBLE_CLICK
                : ClickType == BoCellClickType.ct_Linked ? BoEventTypes.et_MATRIX_LINK_PRESSED : BoEventTypes.et_CLICK;
            if (!Raise(type, true)) return;
            form.ActiveItem = UniqueID;
            Raise(type, false);
            if (ClickType != BoCellClickType.ct_Regular) return;
            if (Specific is Folder)
            {
                ((Folder)Specific).Select();
                return;
            }
            bool pressed = Type == BoFormItemTypes.it_BUTTON || Type == BoFormItemTypes.it_CHECK_BOX || Type == BoFormItemTypes.it_OPTION_BUTTON;
            if (pressed && Raise(BoEventTypes.et_ITEM_PRESSED, true))
            {
                if (Specific is CheckBox) ((CheckBox)Specific).Checked = !((CheckBox)Specific).Checked;
                if (Specific is OptionBtn) ((OptionBtn)Specific).Selected = true;
                if (Type == BoFormItemTypes.it_BUTTON && UniqueID == "1") form.SaveRecord();
                Raise(BoEventTypes.et_ITEM_PRESSED, false);
            }
        }

        /// <summary>The user right-clicks the item.</summary>
        public void RightClick()
        {
            form.Application.RightClick(form, UniqueID);
        }

        internal bool Raise(BoEventTypes type, bool before)
        {
            return form.Application.RaiseItemEvent(new ItemEvent(form, type, before) { ItemUID = UniqueID });
        }

        private readonly HashSet<string> typedIn = new HashSet<string>();

        /// <summary>
        /// Types into the item's field, or one of its cells, as the user would: each key's key-down event runs
        /// before and after it; a character is added to the value, a backspace takes the last one off, a tab
        /// leaves the field, which is validated first (changed when typed in since it was last left; refused,
        /// the field is not left). A field typed into takes the focus.
        /// </summary>
        internal void TypeIn(string colUID, int row, string text, Func<string> value, Action<string> setValue)
        {
            if (colUID == "") form.ActiveItem = UniqueID;
            string field = colUID + "/" + row;
            foreach (char key in text)
            {
                if (!RaiseKey(BoEventTypes.et_KEY_DOWN, true, colUID, row, key, false)) continue;
                if (key == '\t')
                {
                    bool changed = typedIn.Contains(field);
                    if (!RaiseKey(BoEventTypes.et_VALIDATE, true, colUID, row, 0, changed)) continue;
                    typedIn.Remove(field);
                    RaiseKey(BoEventTypes.et_VALIDATE, false, colUID, row, 0, changed);
                }
                else
                {
                    string v = value();
                    setValue(key == '\b' ? v.Substring(0, Math.Max(0, v.Length - 1)) : v + key);
                    typedIn.Add(field);
                }
                RaiseKey(BoEventTypes.et_KEY_DOWN, false, colUID, row, key, false);
            }
        }

        private bool RaiseKey(BoEventTypes type, bool before, string colUID, int row, int charPressed, bool itemChanged)
        {
            return form.Application.RaiseItemEvent(new ItemEvent(form, type, before) { ItemUID = UniqueID, ColUID = colUID, Row = row, CharPressed = charPressed, ItemChanged = itemChanged });
        }

        private object CreateSpecific()
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT: return new EditText(this);
                case BoFormItemTypes.it_STATIC: return new StaticText();
                case BoFormItemTypes.it_BUTTON: return new Button();
                case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(this);
                case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(this);
                case BoFormItemTypes.it_OPTION_BUTTON: return new OptionBtn(this);
                case BoFormItemTypes.it_FOLDER: return new Folder(this);
                case BoFormItemTypes.it_LINKED_BUTTON: return new LinkedButton();
                case BoFormItemTypes.it_PICTURE: return new PictureBox(this);
                case BoFormItemTypes.it_ACTIVE_X: return new ActiveX();
                case BoFormItemTypes.it_PANE_COMBO_BOX: return new PaneComboBox(this);
                case BoFormItemTypes.it_GRID: return new Grid(this);
                case BoFormItemTypes.it_MATRIX: return new Matrix(this);
                default: return null;
            }
        }
    }

    public class DataSources
    {
        internal DataSources(Form form)
        {
            UserDataSources = new UserDataSources();
            DBDataSources = new DBDataSources(form);
            DataTables = new DataTables(form);
        }

        public UserDataSources UserDataSources { get; private set; }
        public DBDataSources DBDataSources { get; private set; }
        public DataTables DataTables { get; private set; }
    }

    /// <summary>The user's settings of a form: which matrix or grid they apply to.</summary>
    public class FormSettings
    {
        public string MatrixUID { get; set; } = "";
        public bool Enabled { get; set; }
    }

    public class DataBrowser
    {
        public string BrowseBy { get; set; } = "";
    }
}
