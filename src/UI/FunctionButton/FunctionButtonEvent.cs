/*
 * Carries what a function button handler needs: the key of the chosen button or menu entry, the
 * wrapped form and item, the row and column, the inner-event flag and the client's event type. It
 * is filled either from explicit values or from one of the client's context-menu, item or
 * business-object event structures. Every value is fixed at construction except Key, which the
 * manager sets after a context entry is chosen.
 */
using System;
using System.Linq;
using BelreLio.UI;
using BelreLio.UI.Components;

namespace BelreLio.UI.FunctionButton
{
    /// <summary>
    /// Event args passed to FunctionButton event handlers.
    /// Constructor also overloaded to accept event args directly from B1.
    /// </summary>
    public class FunctionButtonEvent
    {
        private string key;
        private Components.Form form;
        private Components.Item item;
        private int row;
        private string colUID;
        private bool innerEvent;
        private SAPbouiCOM.BoEventTypes eventType;
        private string formUID;

        public string ColUID
        {
            get { return colUID; }
        }

        public Components.Form Form
        {
            get { return form; }
        }

        public Components.Item Item
        {
            get { return item; }
        }

        public int Row
        {
            get { return row; }
        }

        public bool InnerEvent
        {
            get { return innerEvent; }
        }

        public SAPbouiCOM.BoEventTypes EventType
        {
            get { return eventType; }
        }

        public string FormUID
        {
            get { return formUID; }
        }

        public string Key
        {
            get { return key; }
            // Internal, so the manager can build one event from a right click with a null key and
            // fill in the chosen entry's key just before calling that entry's handler.
            internal set { key = value; }
        }

        public FunctionButtonEvent(string key, Components.Form form, Components.Item item, int row, string colUID, bool innerEvent, SAPbouiCOM.BoEventTypes eventType)
        {
            this.key = key;
            this.form = form;
            // Read from the form passed in, so a null form throws here.
            this.formUID = form.UniqueID;
            this.item = item;
            this.row = row;
            this.colUID = colUID;
            this.innerEvent = innerEvent;
            this.eventType = eventType;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        public FunctionButtonEvent(string key, SAPbouiCOM.ContextMenuInfo pVal)
        {
            this.key = key;
            this.formUID = pVal.FormUID;
            this.form = BelreLio.UI.Components.Form.GetFormFromUID(pVal.FormUID);
            // A null or empty ItemUID, as on a right click outside any item, leaves Item null, so
            // handlers must check it before using it.
            if (!string.IsNullOrEmpty(pVal.ItemUID))
            {
                this.item = this.form.Items[pVal.ItemUID];
            }
            else
            {
                this.item = null;
            }
            this.row = pVal.Row;
            this.colUID = pVal.ColUID;
            // ContextMenuInfo supplies no inner-event flag, so this is always false for right
            // clicks.
            this.innerEvent = false;
            this.eventType = pVal.EventType;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        public FunctionButtonEvent(string key, SAPbouiCOM.ItemEvent pVal)
        {
            this.key = key;
            this.formUID = pVal.FormUID;
            this.form = BelreLio.UI.Components.Form.GetFormFromUID(pVal.FormUID);
            if (!string.IsNullOrEmpty(pVal.ItemUID))
            {
                this.item = this.form.Items[pVal.ItemUID];
            }
            else
            {
                this.item = null;
            }
            this.row = pVal.Row;
            this.colUID = pVal.ColUID;
            this.innerEvent = pVal.InnerEvent;
            this.eventType = pVal.EventType;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        public FunctionButtonEvent(string key, SAPbouiCOM.BusinessObjectInfo businessObjectInfo)
        {
            this.key = key;
            this.formUID = businessObjectInfo.FormUID;
            this.form = BelreLio.UI.Components.Form.GetFormFromUID(businessObjectInfo.FormUID);
            this.item = null;
            // A business object event has no item, row or column, so these are set to null, -1 and
            // an empty string.
            this.row = -1;
            this.colUID = String.Empty;
            this.innerEvent = false;
            this.eventType = businessObjectInfo.EventType;
        }
    }
}
