using System;
using SAPbouiCOM;
using BelreLio.Messaging;

namespace BelreLio
{
    /// <summary>
    /// Implementation of the main object for catching bus events.
    /// </summary>
    public partial class Global
    {
        #region Item event
        /// <summary>
        /// The delegate of the item event
        /// </summary>
        /// <param name="formUID">UID of the form</param>
        /// <param name="pVal">SAP Business One Item event Informtion object</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public delegate void ItemEventHandler(string formUID, ref ItemEvent pVal, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when an Item event fires
        /// </summary>
        public static event ItemEventHandler ItemEvent;
        /// <summary>
        /// Handle the pVal object
        /// </summary>
        /// <param name="formUID">UID of the form</param>
        /// <param name="pVal">SAP Business One Item event Informtion object</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public static void CatchItemEvent(string formUID, ref ItemEvent pVal, out bool bubbleEvent)
        {
            // Starts as true, so SAP carries on unless a handler sets it to false. If a handler
            // throws, the value set last is returned.
            bubbleEvent = true;
            // Marks the incoming event as coming from SAP, undoing any false assigned through the
            // SAPAction setter.
            sapAction = true;
            try
            {
                if (ItemEvent != null)
                {
                    // Handlers run in subscription order and share the same ref bubbleEvent, so a
                    // later handler can overwrite an earlier one's choice. An exception stops the
                    // remaining handlers and is logged, not passed back to SAP.
                    ItemEvent.Invoke(formUID, ref pVal, ref bubbleEvent);
                }

                // A form is recorded only after its load has completed and only while
                // FormLoadedEvent has a listener. Forms loaded before anyone subscribes are never
                // recorded, so their later data loads raise no FormLoadedEvent.
                if (FormLoadedEvent != null && pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction)
                {
                    FormLoadInfo.RegisterForm(formUID);
                    // pVal here is the ItemEvent; in the data-load path it is a
                    // BusinessObjectInfo, so listeners must check the type before casting.
                    FormLoadedEvent.Invoke(formUID, pVal.FormTypeEx, pVal, ref bubbleEvent);
                }
                else if (FormLoadedEvent != null && pVal.EventType == BoEventTypes.et_FORM_UNLOAD && !pVal.BeforeAction)
                {
                    // Unregistering also requires a FormLoadedEvent listener; if the last listener
                    // is removed, closed forms stay in the list.
                    FormLoadInfo.UnregisterForm(formUID);
                }
            }
            catch (Exception ex)
            {
                // The message reads FormUID from pVal rather than using the formUID argument.
                Debug.WriteMessage("Error occured in Item event" + ex + "\n\n\n on Form" + pVal.FormUID, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region Form loaded event
        /// <summary>
        /// The delegate of the form loaded event
        /// </summary>
        /// <param name="formUID">UID of the form</param>
        /// <param name="pVal">SAP Business One Item event Information object</param>
        /// <param name="bubbleEvent">Event bubble enabled</param>
        public delegate void FormLoadedEventHandler(string formUID, string formTypeEX, object pVal, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the Form Loaded event is fired
        /// </summary>
        public static event FormLoadedEventHandler FormLoadedEvent;
        #endregion
        #region Menu event
        /// <summary>
        /// The Menu event handler delegate
        /// </summary>
        /// <param name="pVal">SAP Business One Menu event type</param>
        /// <param name="bubbleEvent">Should the eventbe bubbled</param>
        public delegate void MenuEventHandler(ref MenuEvent pVal, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the Menu event is fired
        /// </summary>
        public static event MenuEventHandler MenuEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="pVal">SAP Business One Menu event type</param>
        /// <param name="bubbleEvent">Should the eventbe bubbled</param>
        public static void CatchMenuEvent(ref MenuEvent pVal, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (MenuEvent != null)
                {
                    // Same dispatch rules as item events: bubbleEvent is shared by all handlers,
                    // and the first exception ends dispatch.
                    MenuEvent.Invoke(ref pVal, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in Menu event" + err + "\n\n\n on Menu" + pVal.MenuUID, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region RightClick event
        /// <summary>
        /// The RightClick event handler delegate
        /// </summary>
        /// <param name="eventInfo">SAP Business One ContextMenuInfo event type</param>
        /// <param name="bubbleEvent">Should the eventbe bubbled</param>
        public delegate void RightClickHandler(ref ContextMenuInfo eventInfo, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the RightClick event is fired
        /// </summary>
        public static event RightClickHandler RightClickEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="eventInfo">SAP Business One ContextMenuInfo event type</param>
        /// <param name="bubbleEvent">Should the eventbe bubbled</param>
        public static void CatchRightClickEvent(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (RightClickEvent != null)
                {
                    RightClickEvent.Invoke(ref eventInfo, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in Right Click event" + err + "\n\n\n on Form" + eventInfo.FormUID, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region Form Data Event
        /// <summary>
        /// The delegate of the FormDataEvent
        /// </summary>
        /// <param name="businessObjectInfo">SAP Business One BusinessObjectInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public delegate void FormDataEventHandler(ref BusinessObjectInfo businessObjectInfo, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the FormDataEvent is fired
        /// </summary>
        public static event FormDataEventHandler FormDataEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="businessObjectInfo">SAP Business One BusinessObjectInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public static void CatchFormDataEvent(ref BusinessObjectInfo businessObjectInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (FormDataEvent != null)
                {
                    FormDataEvent.Invoke(ref businessObjectInfo, ref bubbleEvent);
                }
                // A data load raises FormLoadedEvent again only for forms recorded by an earlier
                // after-load item event. This lets listeners react both when a form opens and each
                // time it loads a record.
                if (FormLoadedEvent != null && businessObjectInfo.EventType == BoEventTypes.et_FORM_DATA_LOAD && !businessObjectInfo.BeforeAction && FormLoadInfo.Exists(businessObjectInfo.FormUID))
                {
                    // Runs after the FormDataEvent handlers, so it receives the bubbleEvent value
                    // they left.
                    FormLoadedEvent.Invoke(businessObjectInfo.FormUID, businessObjectInfo.FormTypeEx, businessObjectInfo, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in Form Data Event" + err + "\n\n\n info: eventInfo:" + bubbleEvent, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region Application Event
        /// <summary>
        /// The Delegate of the AppdlicationEvent
        /// </summary>
        /// <param name="EventType">SAP Business One ApplicationEvent type</param>
        public delegate void ApplicationEventHandler(BoAppEventTypes EventType);
        /// <summary>
        /// Occurs when the ApplicationEvent is fired
        /// </summary>
        public static event ApplicationEventHandler ApplicationEvent;
        /// <summary>
        /// Handle the Event
        /// </summary>
        /// <param name="eventType">SAP Business One ApplicationEvent type</param>
        public static void CatchApplicationEvent(BoAppEventTypes eventType)
        {
            // Application events cannot be cancelled, so there is no bubbleEvent; the SAP-action
            // flag is still reset.
            sapAction = true;
            try
            {
                if (ApplicationEvent != null)
                {
                    ApplicationEvent.Invoke(eventType);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in Applicaiton Event" + err + "\n\n\n info: eventInfo:" + eventType, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region Print Event
        /// <summary>
        /// The delegate of the PrintEvent
        /// </summary>
        /// <param name="eventInfo">SAP Business One PrintEventInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public delegate void PrintEventHandler(ref PrintEventInfo eventInfo, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the PrintEvent is fired
        /// </summary>
        public static event PrintEventHandler PrintEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="eventInfo">SAP Business One PrintEventInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public static void CatchPrintEvent(ref PrintEventInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (PrintEvent != null)
                {
                    PrintEvent.Invoke(ref eventInfo, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in Print Event" + err + "\n\n\n info: eventInfo:" + bubbleEvent, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region ProgressBar event
        /// <summary>
        /// The delegate of the ProgressBarEvent
        /// </summary>
        /// <param name="pVal">SAP Business One ProgressBarEvent type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public delegate void ProgressBarEventHandler(ref ProgressBarEvent pVal, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the ProgressBarEvent is fired
        /// </summary>
        public static event ProgressBarEventHandler ProgressBarEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="pVal">SAP Business One ProgressBarEvent type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public static void CatchProgressBarEvent(ref ProgressBarEvent pVal, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (ProgressBarEvent != null)
                {
                    ProgressBarEvent.Invoke(ref pVal, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in ProgressBar Event" + err + "\n\n\n info: pVal:" + pVal, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region ReportData Event
        /// <summary>
        /// The delegate of the ReportDataEvent
        /// </summary>
        /// <param name="eventInfo">SAP Business One ReportDataInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public delegate void ReportDataEventHandler(ref ReportDataInfo eventInfo, ref bool bubbleEvent);
        /// <summary>
        /// Occurs when the ReportDataEvent is fired
        /// </summary>
        public static event ReportDataEventHandler ReportDataEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="eventInfo">SAP Business One ReportDataInfo type</param>
        /// <param name="bubbleEvent">Should the event be bubbled</param>
        public static void CatchReportDataEvent(ref ReportDataInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
            sapAction = true;
            try
            {
                if (ReportDataEvent != null)
                {
                    ReportDataEvent.Invoke(ref eventInfo, ref bubbleEvent);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in ReportData Event" + err + "\n\n\n info eventInfo: " + eventInfo, Debug.DebugLevel.Exception);
            }
        }
        #endregion
        #region StatuBar Event Handler
        /// <summary>
        /// The delegate of the StatusBarEvent
        /// </summary>
        /// <param name="text">Text of message</param>
        /// <param name="messageType">Type of message</param>
        public delegate void StatusBarEventHandler(string text, BoStatusBarMessageType messageType);
        /// <summary>
        /// Occurs when the statusbar event occured
        /// </summary>
        public static event StatusBarEventHandler StatusBarEvent;
        /// <summary>
        /// Handle the event
        /// </summary>
        /// <param name="text">Text of message</param>
        /// <param name="messageType">Type of message</param>
        public static void CatchStatusBarEventHandler(string text, BoStatusBarMessageType messageType)
        {
            // Status bar messages cannot be cancelled; only the SAP-action flag is reset before
            // dispatch.
            sapAction = true;
            try
            {
                if (StatusBarEvent != null)
                {
                    StatusBarEvent.Invoke(text, messageType);
                }
            }
            catch (Exception err)
            {
                Debug.WriteMessage("Error occured in StatusBar Event" + err + "\n\n\n  info messageType:" + messageType + " text:" + text, Debug.DebugLevel.Exception);
            }
        }
        #endregion
    }
}
