// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the information objects that the
// application's events carry.
namespace SAPbouiCOM
{
    /// <summary>Numbers as the framework's ItemEvent.ModifiersEnum.</summary>
    public enum BoModifiersEnum
    {
        mt_None = 0,
        mt_SHIFT = 512,
        mt_ALT = 2048,
        mt_CTRL = 4096
    }

    public interface IChooseFromListEvent
    {
        string ChooseFromListUID { get; }
        DataTable SelectedObjects { get; }
        bool ActionSuccess { get; }
        bool BeforeAction { get; }
        int CharPressed { get; }
        string ColUID { get; }
        int FormMode { get; }
        int FormTypeCount { get; }
        string FormTypeEx { get; }
        string FormUID { get; }
        bool InnerEvent { get; }
        bool ItemChanged { get; }
        string ItemUID { get; }
        BoModifiersEnum Modifiers { get; }
        int PopUpIndicator { get; }
        int Row { get; }
    }

    /// <summary>An item or form event; the values describe the form as it is when the event is raised.</summary>
    public class ItemEvent
    {
        internal ItemEvent(Form form, BoEventTypes type, bool before)
        {
            EventType = type;
            BeforeAction = before;
            // ActionSuccess is fixed here: every after event reports true. In the UI API it is
            // false when the action failed.
            ActionSuccess = !before;
            FormUID = form.UniqueID;
            FormTypeEx = form.TypeEx;
            FormTypeCount = form.TypeCount;
            FormMode = (int)form.Mode;
            ItemUID = "";
            ColUID = "";
            Row = -1;
        }

        public BoEventTypes EventType { get; private set; }
        public bool BeforeAction { get; private set; }
        public bool Before_Action { get { return BeforeAction; } }
        public bool ActionSuccess { get; private set; }
        public string FormUID { get; private set; }
        public string FormTypeEx { get; private set; }
        public int FormTypeCount { get; private set; }
        public int FormMode { get; private set; }
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public int Row { get; internal set; }
        public bool InnerEvent { get; internal set; }
        public bool ItemChanged { get; internal set; }
        public int CharPressed { get; internal set; }
        public BoModifiersEnum Modifiers { get; internal set; }
        public int PopUpIndicator { get; internal set; }
    }

    public class MenuEvent
    {
        public string MenuUID { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool InnerEvent { get; internal set; }
    }

    /// <summary>A right click on an item; entries removed from the content don't show in the context menu.</summary>
    public class ContextMenuInfo
    {
        internal readonly System.Collections.Generic.List<string> Removed = new System.Collections.Generic.List<string>();

        public BoEventTypes EventType { get { return BoEventTypes.et_RIGHT_CLICK; } }
        public string FormUID { get; internal set; }
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public int Row { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get { return !BeforeAction; } }

        public void RemoveFromContent(string MenuUID)
        {
            Removed.Add(MenuUID);
        }
    }

    /// <summary>A form's data event: a record added, updated, deleted or loaded.</summary>
    public class BusinessObjectInfo
    {
        public BoEventTypes EventType { get; internal set; }
        public string FormUID { get; internal set; }
        public string FormTypeEx { get; internal set; }
        public bool BeforeAction { get; internal set; }
        /// <summary>
        /// ActionSuccess is always the opposite of BeforeAction in this stub, and there is no
        /// ObjectKey. In the UI API, BusinessObjectInfo gives the key of the record the event is
        /// about.
        /// </summary>
        public bool ActionSuccess { get { return !BeforeAction; } }
    }

    /// <summary>
    /// This class has no members in this stub, and neither do the two classes below. The UI API's
    /// classes carry the details of their events.
    /// </summary>
    public class PrintEventInfo
    {
    }

    public class ReportDataInfo
    {
    }

    public class ProgressBarEvent
    {
    }
}
