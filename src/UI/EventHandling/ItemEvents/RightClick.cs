/*
 * Wraps a right-click event parameter and forwards its flags and menu-content removal. It also
 * resolves the sending form and item lazily from the form and item UIDs. Form and EventSource
 * cache a non-null result in fields, so later reads reuse it. EventSource depends on Form being
 * resolvable.
 */
using System;
using BelreLio.UI.Components;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    public class RightClick : Global.Event
    {
        internal RightClickEventParameter pVal;

        protected ModeComponent eventSource;
        protected Form form;

        internal RightClick(RightClickEventParameter pVal)
            : base(pVal)
        {
            this.pVal = pVal;
        }

        /// <summary>
        /// Forwards the menu UID to the event parameter, which does the removal.
        /// </summary>
        public void RemoveFromContent(string menuUniqueId)
        {
            pVal.RemoveFromContent(menuUniqueId);
        }

        public bool ActionSuccess
        {
            get { return pVal.ActionSuccess; }
        }

        internal override bool BeforeAction
        {
            get { return pVal.BeforeAction; }
        }

        public string ColUID
        {
            get { return pVal.ColUID; }
        }

        [Obsolete("Use poperty EventSource.UniqueID")]
        public string ItemUID
        {
            get { return pVal.ItemUID; }
        }

        [Obsolete("Use poperty Form.UniqueID")]
        public string FormUID
        {
            get { return pVal.FormUID; }
        }

        public int Row
        {
            get { return pVal.Row; }
        }

        /// <summary>
        /// Event sending form
        /// </summary>
        public Form Form
        {
            get
            {
                // A lookup happens only when nothing is cached and a form UID is present.
                // Otherwise the cached form, or null, is returned.
                if (form == null && !string.IsNullOrEmpty(pVal.FormUID))
                {
                    form = Form.GetFormFromUID(pVal.FormUID);
                }
                return form;
            }
        }

        /// <summary>
        /// Event sending item
        /// </summary>
        public ModeComponent EventSource
        {
            get
            {
                if (eventSource == null && !string.IsNullOrEmpty(pVal.FormUID))
                {

                    // An empty item UID or the value "-1" makes the form itself the event source.
                    if (!string.IsNullOrEmpty(pVal.ItemUID) && pVal.ItemUID != "-1")
                    {
                        // Goes through the Form property, which resolves and caches the form
                        // first.
                        eventSource = Form.Items[pVal.ItemUID];
                    }
                    else
                    {
                        eventSource = Form;
                    }
                }
                return eventSource;
            }
        }
    }
}
