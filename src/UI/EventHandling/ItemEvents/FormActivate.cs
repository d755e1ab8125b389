/*
 * Wraps the parameter of a form-activate item event and exposes its InnerEvent flag to handlers.
 */
namespace BelreLio.UI.EventHandling.ItemEvents
{
    using BelreLio.UI.Components;
    #region Item Events

    public class FormActivate : ItemEvent
    {

        /// <summary>
        /// This is the same parameter given to the base constructor, and InnerEvent reads from it.
        /// </summary>
        private ItemEventParameter FormActivate_pVal;

        public bool InnerEvent
        {
            get { return FormActivate_pVal.InnerEvent; }
        }

        internal FormActivate(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormActivate_pVal = pVal;
        }

    }

    #endregion

}
