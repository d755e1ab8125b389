using BelreLio.UI.Components;

namespace BelreLio.UI.Dialogs
{
    /**
    * <summary>
    * ChooseFromListNewButtonEvent provides the
    * infos needed for the ChooseFromListNewButton
    * event. It is thrown by the
    * ChooseFromList::OnChooseFromListNewButton()
    * method (@see ChooseFromList::ChooseFromListNewButton)
    * 
    * All items of an graphical object are created and
    * initialized when you call
    * the OpenForm method of the SAPApplication class.
    * </summary>
    */
    public class ChooseFromListNewButtonEvent
    {
        /** The which raises the event */
        protected ChooseFromList cfl;

        /// <summary>
        /// Carries only the chooser that raised the event. Unlike the other chooser events, it has
        /// no target item or row.
        /// </summary>
        public ChooseFromListNewButtonEvent(ChooseFromList cfl)
        {
            this.cfl = cfl;
        }

        public ChooseFromList ChooseFromList
        {
            get { return cfl; }
        }
    }
}
