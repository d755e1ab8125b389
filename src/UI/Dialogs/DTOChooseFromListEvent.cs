using System.Collections.Generic;
using BelreLio.DI;

namespace BelreLio.UI.Dialogs
{
    /**
    * <summary>
    * DTOChooseFromListEvent provides the
    * infos needed for the DTOChooseFromListEvent
    * event. It is thrown by the
    * DTOChooseFromList::OnDTOChooseFromListEvent()
    * method (@see DTOChooseFromList::DTOChooseFromListEvent)
    * 
    * </summary>
    */
    public class DTOChooseFromListEvent
    {
        /** The class which raises the event */
        protected DTOChooseFromList cfl;
        /** The selected DTOs */
        protected List<IDTO> selectedDTOs;
        /** All DTOs */
        protected List<IDTO> dtos;

        /// <summary>
        /// Both lists are kept exactly as passed, with no copy and no null check. Handlers
        /// therefore see the caller's lists, and any change either side makes is shared.
        /// </summary>
        public DTOChooseFromListEvent(DTOChooseFromList cfl, List<IDTO> selectedDTOs, List<IDTO> dtos)
        {
            this.cfl = cfl;
            this.selectedDTOs = selectedDTOs;
            this.dtos = dtos;
        }

        /** The class which raises the event */
        public DTOChooseFromList ChooseFromList
        {
            get { return cfl; }
        }
        /** The selected DTOs */
        public List<IDTO> SelectedDTOs
        {
            get { return selectedDTOs; }
        }
        /** All DTOs */
        public List<IDTO> DTOs
        {
            get { return dtos; }
        }
    }
}
