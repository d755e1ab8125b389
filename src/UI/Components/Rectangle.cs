using System.Linq;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Provides an object-oriented representation of a line item in SAP.
    /// </summary>
    /// <remarks>
    /// No documentation from SAP available.
    /// <b>Be aware when using this component as documentation may be wrong!</b>
    /// </remarks>
    public class Rectangle : Item
    {
        /// <summary>
        /// The item type handed to the base is always Rectangle; the flag goes to Item unchanged.
        /// </summary>
        internal Rectangle(bool createdFromUid) : base(createdFromUid, Item.ItemType.Rectangle) { }

        /// <summary>
        /// Creates a new instance that is not connected to a SAP component yet.
        /// </summary>
        /// <returns>A component that is not connected with SAP and has an uninitialized UID property.</returns>
        /// <example>
        /// The example below shows how to create a line item in SAP, then fetch the object again using the UID for the item.
        /// <code>
        /// private const string lineUID = "lineUID";
        /// 
        /// [B1Event(SAPbouiCOM.BoEventTypes.et_FORM_LOAD)]
        /// public void InitializeForm(Form f, ItemEvent pVal, out bool bubbleEvent)
        /// {
        ///     bubbleEvent = true;
        ///     
        ///     Rectangle line = Rectangle.CreateNew();
        ///     line.UniqueId = lineUID;
        ///     line.Caption = "Line";
        ///     line.ComponentState = Component.State.HideCaption;
        /// 
        ///     line.Left = 5;
        ///     line.Top = 5;
        ///     line.Width = 10;
        ///     line.Height = 1;
        ///     
        ///     line.Create();
        /// }
        /// </code>
        /// </example>
        public static Rectangle CreateNew()
        {
            // Creation is delegated to the shared factory rather than the internal constructor, so
            // every new rectangle passes through one place.
            return Global.Factories.Rectangle_CreateNew();
        }


        /// <summary>
        /// Create a new component that is connected to an existing component in SAP using its UID.
        /// </summary>
        /// <param name="uniqueId">The UID of item to connect with.</param>
        /// <returns>A component that is connected to the SAP component with the specified id.</returns>
        /// <exception cref="NoSuchItemException">Thrown if an item with the specified UID doesn't exist.</exception>
        public static Rectangle GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.Rectangle_GetFromUID(form, uniqueId);
        }

        /// <summary>
        /// Used when SAP has already handed over the item object; the form and the item both go to
        /// the factory.
        /// </summary>
        internal static Rectangle GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.Rectangle_GetFromSAPObject(form, item);
        }

        /// <summary>
        /// Builds the rectangle while a layout is read back from XML; the node is passed to the
        /// factory without inspection here.
        /// </summary>
        internal static Rectangle GetFromXML(Form form, XmlNode node)
        {
            return Global.Factories.Rectangle_GetFromXML(form, node);

        }

        /// <summary>
        /// Add a handler for the Click event related to the line item.
        /// </summary>
        /// <param name="formMode">The form modes that the handler is valid for.</param>
        /// <param name="beforeEvent">The method to run when the event occours.</param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, BelreLio.UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent)
        {
            // Only the before phase is registered. True marks the container as running before the
            // event, so nothing is called afterwards.
            AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
        }


        /// <summary>
        /// Add a handler for the Click event related to the item. This overload adds a seperate method to be run after the event has occoured.
        /// </summary>
        /// <param name="formMode">The form modes that the handler is valid for.</param>
        /// <param name="beforeEvent">The method to run when the event occours.</param>
        /// <param name="afterEvent">The method to run after the event has occoured.</param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, BelreLio.UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent, BelreLio.UI.EventHandling.ItemEvents.ClickEventHandler afterEvent)
        {
            // Both phases share the same form modes. The before container is added first, then the
            // after container with false.
            AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
            AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a handler for the DoubleClick event related to the item.
        /// </summary>
        /// <param name="formMode">The form modes that the handler is valid for.</param>
        /// <param name="beforeEvent">The method to run when the event occours.</param>
        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, BelreLio.UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent)
        {
            // As with Click, only the before phase is registered here.
            AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
        }


        /// <summary>
        /// Add a handler for the DoubleClick event related to the item. This overload adds a seperate method to be run after the event has occoured.
        /// </summary>
        /// <param name="formMode">The form modes that the handler is valid for.</param>
        /// <param name="beforeEvent">The method to run when the event occours.</param>
        /// <param name="afterEvent">The method to run after the event has occoured.</param>
        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, BelreLio.UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent, BelreLio.UI.EventHandling.ItemEvents.DoubleClickEventHandler afterEvent)
        {
            // This uses the same pairing as the Click overload: true for the before handler, false
            // for the after handler.
            AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
            AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
        }
    }
}
