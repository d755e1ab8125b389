/*
 * Handler delegate types for item and form events, one per event class. Each handler receives the
 * one event object that EventBase builds per phase and shares among all handlers of that phase.
 * When a before handler sets ExecuteSAPAction to false, the host event returns false.
 */
namespace BelreLio.UI.EventHandling.ItemEvents
{
    #region Item Event Handlers
    /// <summary>
    /// Handlers the components and forms take for their events, one per event class.
    /// </summary>
    public delegate void ChooseFromListEventHandler(ChooseFromList e);
    public delegate void ClickEventHandler(Click e);
    public delegate void CollapsePressedEventHandler(CollapsePressed e);
    public delegate void ComboSelectEventHandler(ComboSelected e);
    public delegate void DatasourceLoadEventHandler(DatasourceLoad e);
    public delegate void DoubleClickEventHandler(DoubleClick e);
    public delegate void GotFocusEventHandler(GotFocus e);
    public delegate void ItemPressedEventHandler(ItemPressed e);
    public delegate void KeyDownEventHandler(KeyDown e);
    public delegate void LinkPressedEventHandler(LinkPressed e);
    public delegate void LostFocusEventHandler(LostFocus e);
    public delegate void MatrixLoadEventHandler(MatrixLoad e);
    public delegate void PickEventHandler(Pick e);
    /// <summary>
    /// Its event is built from a right-click parameter, while the other item events are built from
    /// the item event parameter.
    /// </summary>
    public delegate void RightClickEventHandler(RightClick e);
    /// <summary>
    /// Matrix.AddHandler_Validate passes this type to a ValidateContainer.
    /// </summary>
    public delegate void ValidateEventHandler(Validate e);
    #endregion

    #region Form Event Handlers
    public delegate void FormActiveEventHandler(FormActivate e);
    public delegate void FormCloseEventHandler(FormClose e);
    /// <summary>
    /// FormDataContainer stores this type. A handler registered with Form.FormDataType.ALL covers
    /// every data action and reads which one fired from FormDataEventType.
    /// </summary>
    public delegate void FormDataEventHandler(FormData e);
    public delegate void FormDeactivateEventHandler(FormDeactivate e);
    public delegate void FormKeyDownEventHandler(FormKeyDown e);
    public delegate void FormLoadEventHandler(FormLoad e);
    public delegate void FormMenuHighlightEventHandler(FormMenuHighlight e);
    public delegate void FormResizeEventHandler(FormResize e);
    public delegate void FormUnloadEventHandler(FormUnload e);
    #endregion
}
