using System.Drawing;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Settings holder for an item that is not in the client yet. Every setting is only stored,
    /// until the form is loaded and the item is bound to its client item.
    /// </summary>
    class ItemMemory : IItem
    {
        protected bool affectsFormMode = true;
        /// <summary>
        /// The same starting values as the web item, for example a 65 by 19 size and a font size
        /// of -1.
        /// </summary>
        protected Color backgroundColor = Color.Empty;
        protected string description = "";
        protected bool displayDesc;
        protected bool enabled = true;
        protected int fontSize = -1;
        protected Color foregroundColor = Color.Empty;
        protected Item.FontStyles fontStyle;
        protected Form form;
        protected int fromPane;
        protected int height = 19;
        protected int left;
        protected string linkTo = "";
        protected bool rightJustified;
        protected int top;
        protected int toPane;
        protected string uniqueID;
        protected bool visible = true;
        protected int width = 65;
        protected Item.ItemType type;

        /// <summary>
        /// An unloaded item can not be clicked.
        /// </summary>
        public void Click(Item.ClickType clickType)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        /// <summary>
        /// Nothing to refresh or update, since the fields are this item's only state.
        /// </summary>
        public void Refresh()
        {
        }

        public void Update()
        {
        }

        public void SetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, int formModeMask,
            Item.AutoManagedFormModeBehavior behavior)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        public Item.AutoManagedFormModeBehavior GetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr,
            Item.AutoManagedFormMode mode)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        public Form Form
        {
            get { return form; }
            set { form = value; }
        }

        public bool AffectsFormMode
        {
            get { return affectsFormMode; }
            set { affectsFormMode = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool DisplayDesc
        {
            get { return displayDesc; }
            set { displayDesc = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public Color ForegroundColor
        {
            get { return foregroundColor; }
            set { foregroundColor = value; }
        }

        public Item.FontStyles FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        public int FromPane
        {
            get { return fromPane; }
            set { fromPane = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public string LinkTo
        {
            get { return linkTo; }
            set { linkTo = value; }
        }

        public bool RightJustified
        {
            get { return rightJustified; }
            set { rightJustified = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        public int ToPane
        {
            get { return toPane; }
            set { toPane = value; }
        }

        public Item.ItemType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Always 0, like the web item; items with a tab order override Item.TabOrder.
        /// </summary>
        public int TabOrder
        {
            get { return 0; }
        }
    }
}
