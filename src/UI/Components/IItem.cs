/*
 * Declares what an item wrapper forwards to: clicking, refresh and update, the auto-managed
 * behaviour per form mode, and properties for position, panes, fonts, colours and state. Every
 * property can be read and written except TabOrder, which can only be read.
 */
using System.Drawing;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind Item: the position, look and state of one item on its form.
    /// </summary>
    interface IItem
    {
        void Click(Item.ClickType clickType);
        void Refresh();
        void Update();
        /// <summary>
        /// Setting takes an int mask, so one call can cover several form modes. Reading asks about
        /// a single mode through GetAutoManagedAttribute.
        /// </summary>
        void SetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, int formModeMask, Item.AutoManagedFormModeBehavior behavior);
        Item.AutoManagedFormModeBehavior GetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, Item.AutoManagedFormMode mode);
        /// <summary>
        /// The form that holds the item
        /// </summary>
        Form Form { get; set; }
        bool AffectsFormMode { get; set; }
        Color BackgroundColor { get; set; }
        string Description { get; set; }
        bool DisplayDesc { get; set; }
        bool Enabled { get; set; }
        int FontSize { get; set; }
        Color ForegroundColor { get; set; }
        Item.FontStyles FontStyle { get; set; }
        int FromPane { get; set; }
        int Height { get; set; }
        int Left { get; set; }
        string LinkTo { get; set; }
        bool RightJustified { get; set; }
        int Top { get; set; }
        int ToPane { get; set; }
        Item.ItemType Type { get; set; }
        string UniqueID { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
        int TabOrder { get; }
    }
}
