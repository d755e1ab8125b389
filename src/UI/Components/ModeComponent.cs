/*
 * Base for components that keep a visibility flag for each Global.ViewState and register their
 * event containers with the shared ItemBase registry. All flags start true, and GetStateVisibility
 * reads the flag for the current Global.View.
 */
using System;
using System.Windows.Forms;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components
{
    public abstract class ModeComponent : Component, IUnique
    {
        #region members
        /// <summary>
        /// Sized by the count of ViewState names and indexed by (int)state, which requires the enum
        /// values to run from 0 to count - 1.
        /// </summary>
        protected bool[] stateVisibility = new bool[Enum.GetNames(typeof(Global.ViewState)).Length];
        #endregion

        #region constructor
        protected ModeComponent()
        {
            for (int i = 0; i < stateVisibility.Length; i++)
            {
                stateVisibility[i] = true;
            }
        }
        #endregion

        #region methods
        public bool GetStateVisibility()
        {
            return stateVisibility[(int)Global.View];
        }

        /// <summary>
        /// Returns the live array rather than a copy, so writes by the caller change this
        /// component's flags.
        /// </summary>
        internal bool[] GetStateVisibilities()
        {
            return stateVisibility;
        }

        public void SetStateVisibility(Global.ViewState state, bool visible)
        {
            stateVisibility[(int) state] = visible;
        }

        internal virtual void AddHandler(ItemContainer container)
        {
            ItemBase.ItemBase.Instance.ItemEvents.Register(container);
        } 
        #endregion

        #region enums
        /// <summary>
        /// ALL (-1) sits outside the SAP form-mode values; the other members reuse the BoFormMode
        /// numbers.
        /// </summary>
        public enum FormModes
        {
            ALL = -1,
            FIND = (int)SAPbouiCOM.BoFormMode.fm_FIND_MODE,
            OK = (int)SAPbouiCOM.BoFormMode.fm_OK_MODE,
            UPDATE = (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE,
            ADD = (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE,
            VIEW = (int)SAPbouiCOM.BoFormMode.fm_VIEW_MODE,
            PRINT = (int)SAPbouiCOM.BoFormMode.fm_PRINT_MODE
        }
        #endregion

        #region Unique ID
        public abstract string UniqueID
        {
            get;
            set;
        }
        #endregion
    }

}
