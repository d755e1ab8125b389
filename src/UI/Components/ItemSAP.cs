using System.Drawing;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Live item backend: every setting reads or writes the client item directly. Only the form
    /// is kept here. Type and UniqueID are fixed once the item exists in the client.
    /// </summary>
    class ItemSAP : IItem
    {
        protected Form form;
        private SAPbouiCOM.Item sapItem;

        public ItemSAP(SAPbouiCOM.Item sapItem, Form form)
        {
            this.sapItem = sapItem;
            this.form = form;
        }

        internal SAPbouiCOM.Item SAPObject
        {
            get { return sapItem; }
        }

        public void Click(Item.ClickType clickType)
        {
            // ClickType shares its numbers with BoCellClickType.
            sapItem.Click((SAPbouiCOM.BoCellClickType)clickType);
        }

        public void Refresh()
        {
            sapItem.Refresh();
        }

        public void Update()
        {
            sapItem.Update();
        }

        public void SetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, int formModeMask,
            Item.AutoManagedFormModeBehavior behavior)
        {
            // The three enums are cast straight to the client's, so their numbers must match.
            sapItem.SetAutoManagedAttribute((SAPbouiCOM.BoAutoManagedAttr)attr, formModeMask,
                (SAPbouiCOM.BoModeVisualBehavior)behavior);
        }

        public Item.AutoManagedFormModeBehavior GetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr,
            Item.AutoManagedFormMode mode)
        {
            return (Item.AutoManagedFormModeBehavior)sapItem.GetAutoManagedAttribute((SAPbouiCOM.BoAutoManagedAttr)attr,
                (SAPbouiCOM.BoAutoFormMode)mode);
        }

        public Form Form
        {
            get { return form; }
            set { form = value; }
        }

        public bool AffectsFormMode
        {
            get { return sapItem.AffectsFormMode; }
            set { sapItem.AffectsFormMode = value; }
        }

        /// <summary>
        /// The client stores colours as integers, so reads and writes go through SAPColorConverter.
        /// </summary>
        public Color BackgroundColor
        {
            get { return SAPColorConverter.FromSAPIntRGB(sapItem.BackColor); }
            set { sapItem.BackColor = SAPColorConverter.ToSAPIntRGB(value); }
        }

        public string Description
        {
            get { return sapItem.Description; }
            set { sapItem.Description = value; }
        }

        public bool DisplayDesc
        {
            get { return sapItem.DisplayDesc; }
            set { sapItem.DisplayDesc = value; }
        }

        public bool Enabled
        {
            get { return sapItem.Enabled; }
            set { sapItem.Enabled = value; }
        }

        public int FontSize
        {
            get { return sapItem.FontSize; }
            set { sapItem.FontSize = value; }
        }

        public Color ForegroundColor
        {
            get { return SAPColorConverter.FromSAPIntRGB(sapItem.ForeColor); }
            set { sapItem.ForeColor = SAPColorConverter.ToSAPIntRGB(value); }
        }

        public Item.FontStyles FontStyle
        {
            // The client keeps the style flags as the integer TextStyle.
            get { return (Item.FontStyles)sapItem.TextStyle; }
            set { sapItem.TextStyle = (int)value; }
        }

        public int FromPane
        {
            get { return sapItem.FromPane; }
            set { sapItem.FromPane = value; }
        }

        public int Height
        {
            get { return sapItem.Height; }
            set { sapItem.Height = value; }
        }

        public int Left
        {
            get { return sapItem.Left; }
            set { sapItem.Left = value; }
        }

        public string LinkTo
        {
            get { return sapItem.LinkTo; }
            set { sapItem.LinkTo = value; }
        }

        public bool RightJustified
        {
            get { return sapItem.RightJustified; }
            set { sapItem.RightJustified = value; }
        }

        public int Top
        {
            get { return sapItem.Top; }
            set { sapItem.Top = value; }
        }

        public int ToPane
        {
            get { return sapItem.ToPane; }
            set { sapItem.ToPane = value; }
        }

        public Item.ItemType Type
        {
            // ItemType shares its numbers with the client's item types.
            get { return (Item.ItemType)sapItem.Type; }
            set { throw new OperationNotAllowedException("Not allowed when the item is already loaded in SAP."); }
        }

        public string UniqueID
        {
            get { return sapItem.UniqueID; }
            set { throw new OperationNotAllowedException("Not allowed when the item is already loaded in SAP."); }
        }

        public bool Visible
        {
            get { return sapItem.Visible; }
            set { sapItem.Visible = value; }
        }

        public int Width
        {
            get { return sapItem.Width; }
            set { sapItem.Width = value; }
        }

        /// <summary>
        /// The tab order belongs to the specific object, so the plain item reports 0. Items with a
        /// tab order override Item.TabOrder.
        /// </summary>
        public int TabOrder
        {
            get { return 0; }
        }
    }
}
