/*
 * Holds an item's layout and display settings in plain fields, with starting values such as a 65
 * by 19 size, enabled and visible. The properties only read and write those fields, and Refresh
 * and Update are empty, so a changed value is never applied anywhere by this type. Click is the
 * one member that acts: it turns the requested click kind into an SAP event type and sends it
 * through the shared ItemBase instance's item event handler, using the owning form's type, id and
 * mode. The auto-managed attribute methods always throw, and TabOrder always reads zero.
 */
using System;
using System.Drawing;
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components
{
    class ItemWeb : IItem
    {
        /// <summary>
        /// Starting values for a fresh item; no setter checks a range or format except UniqueID.
        /// </summary>
        protected bool affectsFormMode = true;
        protected Color backgroundColor = Color.Empty;
        protected string description = "";
        protected bool displayDesc;
        protected bool enabled = true;
        protected int fontSize = -1;
        protected Color foregroundColor = Color.Empty;
        protected Item.FontStyles fontStyle;
        /// <summary>
        /// Click reads this form at call time, so it must be non-null when Click runs, whether it
        /// came from the constructor or from the Form setter.
        /// </summary>
        protected Form form;
        protected int fromPane;
        protected int height = 19;
        protected int left;
        protected string linkTo = "";
        protected bool rightJustified;
        protected int top;
        protected int toPane;
        /// <summary>
        /// Has no initializer, so UniqueID returns null until it is set.
        /// </summary>
        protected string uniqueID;
        protected bool visible = true;
        protected int width = 65;
        protected Item.ItemType type;

        /// <summary>
        /// Only the form is stored here; every other setting keeps its field default until a
        /// property setter changes it.
        /// </summary>
        public ItemWeb(Form form)
        {
            this.form = form;
        }

        /// <summary>
        /// Maps the click kind to an event type and hands it to the shared event handler, which
        /// receives the form and item ids.
        /// </summary>
        public void Click(BelreLio.UI.Components.Item.ClickType clickType)
        {
            // Also serves as the fallback, because the default branch leaves it unchanged. For
            // example, Double gives et_DOUBLE_CLICK, while any kind not listed stays et_CLICK.
            SAPbouiCOM.BoEventTypes eventType = BoEventTypes.et_CLICK;
            switch (clickType)
            {
                case Item.ClickType.Regular:
                    eventType = BoEventTypes.et_CLICK;
                    break;
                case Item.ClickType.Double:
                    eventType = BoEventTypes.et_DOUBLE_CLICK;
                    break;
                case Item.ClickType.Linked:
                    eventType = BoEventTypes.et_MATRIX_LINK_PRESSED;
                    break;
                case Item.ClickType.Collapsed:
                    eventType = BoEventTypes.et_MATRIX_COLLAPSE_PRESSED;
                    break;
                default:
                    break;
            }
            // Passes an empty string and -1 between the item id and the event type, then false,
            // the form's current mode, and true.
            ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(this.form.Type,
                     this.form.UniqueID, this.UniqueID, "", -1, eventType,
                     false, this.form.Mode, true);
        }

        /// <summary>
        /// Empty, so a property change is never pushed out by calling this.
        /// </summary>
        public void Refresh()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Always throws OperationNotAllowedException, so callers using this type must not set
        /// auto-managed attributes.
        /// </summary>
        public void SetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, int formModeMask,
            Item.AutoManagedFormModeBehavior behavior)
        {
            throw new OperationNotAllowedException("Can not set automanaged attribute in Web mode.");
        }

        /// <summary>
        /// Always throws as well, so no behavior can be read back.
        /// </summary>
        public Item.AutoManagedFormModeBehavior GetAutoManagedAttribute(Item.AutoManagedFormModeAttribute attr, 
            Item.AutoManagedFormMode mode)
        {
            throw new OperationNotAllowedException("Can not get automanaged attribute in Web mode.");
        }

        /// <summary>
        /// Replacing the form changes which form type, id and mode the next Click reports.
        /// </summary>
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

        public BelreLio.UI.Components.Item.FontStyles FontStyle
        {
            get
            {
                return fontStyle;
            }
            set
            {
                fontStyle = value;
            }
        }

        public int FromPane
        {
            get
            {
                return fromPane;
            }
            set
            {
                fromPane = value;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public string LinkTo
        {
            get
            {
                return linkTo;
            }
            set
            {
                linkTo = value;
            }
        }

        public bool RightJustified
        {
            get
            {
                return rightJustified;
            }
            set
            {
                rightJustified = value;
            }
        }

        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public int ToPane
        {
            get
            {
                return toPane;
            }
            set
            {
                toPane = value;
            }
        }

        public BelreLio.UI.Components.Item.ItemType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Must be set before Click, or the event is sent with a null item id.
        /// </summary>
        public string UniqueID
        {
            get
            {
                return uniqueID;
            }
            set
            {
                // Ten characters is the limit: a 10-character id is stored, while an 11-character
                // one throws InvalidIdException and keeps the previous id.
                if (value.Length > 10)
                {
                    throw new InvalidIdException("Unique id must not be longer than 10 chars");
                }
                uniqueID = value;
            }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can replace it; here the getter always returns 0 and the setter
        /// discards the value.
        /// </summary>
        public virtual int TabOrder
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
    }
}
