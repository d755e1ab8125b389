using BelreLio.UI.Components;

namespace BelreLio.UI.Dialogs
{
    /**
    * <summary>
    * ChooseFromListShowInstanceEvent provides the
    * infos needed for the ChooseFromListShowInstance
    * event. It is thrown by the
    * ChooseFromList::OnChooseFromListShowInstance()
    * method (@see ChooseFromList::ChooseFromListShowInstance)
    * 
    * All items of an graphical object are created and
    * initialized when you call
    * the OpenForm method of the SAPApplication class.
    * </summary>
    */
    public class ChooseFromListShowInstanceEvent
    {
        /** The which raises the event */
        protected ChooseFromList cfl;
        /** The target item */
        protected Item item;
        /** The target item row */
        protected int row;
        /** Allows the cancelation of the chooser */
        protected bool cancel;

        /// <summary>
        /// Cancel starts as false and is the only value a handler can change. Chooser, item and row
        /// are fixed at construction.
        /// </summary>
        public ChooseFromListShowInstanceEvent(ChooseFromList cfl, Item item, int row)
        {
            this.cfl = cfl;
            this.item = item;
            this.row = row;
        }

        public ChooseFromList ChooseFromList
        {
            get { return cfl; }
        }

        public Item TargetItem
        {
            get { return item; }
        }

        public int TargetRow
        {
            get { return row; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
