using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Settings holder for an item that is not in the client yet: the web item's settings and
    /// starting values, only stored until the form is loaded and the item is bound to its client
    /// item. Unlike the web item it can not be clicked, and its unique id is taken unchecked.
    /// </summary>
    class ItemMemory : ItemWeb, IItem
    {
        public ItemMemory()
            : base(null)
        {
        }

        /// <summary>
        /// An unloaded item can not be clicked.
        /// </summary>
        public new void Click(Item.ClickType clickType)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        public new void SetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, int formModeMask,
            Item.AutoManagedFormModeBehavior behavior)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        public new Item.AutoManagedFormModeBehavior GetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr,
            Item.AutoManagedFormMode mode)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded item.");
        }

        public new string UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }
    }
}
