/*
 * Wraps the parameter of a form-close item event and exposes its InnerEvent flag to handlers.
 */
using BelreLio.UI.Components;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    #region Item Events

    public class FormClose : ItemEvent
    {

        /// <summary>
        /// This is the same parameter passed to the base constructor, and InnerEvent reads it.
        /// </summary>
        private ItemEventParameter FormClose_pVal;


        public bool InnerEvent
        {
            get { return FormClose_pVal.InnerEvent; }
        }

        internal FormClose(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormClose_pVal = pVal;
        }

    }

    #endregion

}
