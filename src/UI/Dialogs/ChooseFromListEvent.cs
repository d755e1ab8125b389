using System.Collections.Generic;
using BelreLio.UI.Components;

namespace BelreLio.UI.Dialogs
{
    /**
    * <summary>
    * ChooseFromListEvent provides the
    * infos needed for the ChooseFromListEvent
    * event. It is thrown by the
    * ChooseFromList::OnFormDataEvent()
    * method (@see ChooseFromList::FormDataEvent)
    * 
    * </summary>
    */
    public class ChooseFromListEvent
    {
        /** The event thrower */
        protected ChooseFromList cfl;
        /** The primary field value*/
        protected string primaryFieldValue;
        /** All results*/
        protected List<Dictionary<string, string>> results;
        /** The target item */
        protected Item item;
        /** The target item row */
        protected int row;


        /// <summary>
        /// Without a target, TargetItem is null and TargetRow is -1, so handlers must check for
        /// these before using them.
        /// </summary>
        public ChooseFromListEvent(ChooseFromList cfl, string primaryFieldValue, List<Dictionary<string, string>> results)
        {
            this.cfl = cfl;
            this.primaryFieldValue = primaryFieldValue;
            this.results = results;
            this.item = null;
            this.row = -1;
        }

        /// <summary>
        /// Used when the picked result belongs to a given item and row. Both are stored as passed,
        /// with no range or null check.
        /// </summary>
        public ChooseFromListEvent(ChooseFromList cfl, string primaryFieldValue, List<Dictionary<string, string>> results, Item item, int row)
        {
            this.cfl = cfl;
            this.primaryFieldValue = primaryFieldValue;
            this.results = results;
            this.item = item;
            this.row = row;
        }

        /** The event thrower */
        public ChooseFromList ChooseFromList
        {
            get { return cfl; }
        }
        /** The primary field value*/
        public string PrimaryFieldValue
        {
            get { return primaryFieldValue; }
        }
        /** All results*/
        public List<Dictionary<string, string>> Results
        {
            // The list is returned by reference, not copied, so a handler's changes to it are seen
            // by the raiser and by any other handler.
            get { return results; }
        }
        /** The target item */
        public Item TargetItem
        {
            get { return item; }
        }
        /** The target item row */
        public int TargetRow
        {
            get { return row; }
        }
    }
}
