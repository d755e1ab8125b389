using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI.Components;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    ///<summary>
    ///NamespaceDoc is only used for commentary
    ///</summary>
    class NamespaceDoc
    {
        ///<summary>
        ///All classes related to item events exists in this namespace
        ///</summary>
    }

    /// <summary>
    /// Handles events related to choose from list events.
    /// </summary>
    public class ChooseFromList : ItemEvent
    {
        /// <summary>
        /// This is the same object the base receives, kept with its specific type so the chooser
        /// fields can be read.
        /// </summary>
        internal ChooseFromListEventParameter chooseParam;
        internal ChooseFromList(ItemEventParameter pVal): base(pVal)
        {
            // The caller must pass a ChooseFromListEventParameter; any other parameter type fails
            // here with InvalidCastException.
            chooseParam = (ChooseFromListEventParameter)pVal;
        }

        /// <summary>
        /// Represents the pressed character.
        /// </summary>
        public int CharPressed
        {
            get { return chooseParam.CharPressed; }
        }

        /// <summary>
        /// Identifies the related Choose From List
        /// </summary>
        public string ChooseFromListUID
        {
            get { return chooseParam.ChooseFromListUID; }
        }

        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return chooseParam.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action  
        /// </summary>
        public bool InnerEvent
        {
            get { return chooseParam.InnerEvent; }
        }

        /// <summary>
        /// Determines whether an item value has changed.
        /// </summary>
        public bool ItemChanged
        {
            get { return chooseParam.ItemChanged; }
        }
        
        /// <summary>
        /// The state of modifier keys at the time the event is fired.
        /// </summary>
        public ItemEvent.ModifiersEnum Modifiers
        {
            get { return chooseParam.Modifiers; }
        }

        /// <summary>
        /// Represents the Choose From List opening indicator 
        /// true - the event has been fired to notify that the Choose From List is about to open
        /// false - The event has been fired to notify about selected objects
        /// </summary>
        public int PopUpIndicator
        {
            // Exposed as int, so compare it with a number rather than with true or false.
            get { return chooseParam.PopupIndicator; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row
        /// </summary>
        public int Row
        {
            get { return chooseParam.Row; }
        }

        /// <summary>
        /// Represents the selected object/s. 
        /// null- The event has been fired to notify that the Choose From List is about to open
        /// </summary>
        public DataTable SelectedObjects
        {
            get { return chooseParam.SelectedObjects; }
        }
    }
    /// <summary>
    /// Handles events related to mouse click events.
    /// </summary>
    public class Click : ItemEvent
    {

        #region Variables
        /// <summary>
        /// Each event class keeps its own typed reference to the parameter; the properties below
        /// read it directly.
        /// </summary>
        private ItemEventParameter Click_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return Click_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            // Lets a handler tell its own API calls apart from user clicks, for example to avoid
            // reacting to a click it raised itself.
            get { return Click_pVal.InnerEvent; }
        }


        /// <summary>
        /// The state of modifier keys at the time the event is fired.
        /// </summary>
        public ItemEvent.ModifiersEnum Modifiers
        {
            get { return Click_pVal.Modifiers; }
        }


        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            // For the first data row of a matrix this is 1, and for the header it is 0. Subtract 1
            // to get the 0-based record number that SystemDatasource uses.
            get { return Click_pVal.Row; }
        }


        internal Click(ItemEventParameter pVal)
            : base(pVal)
        {
            this.Click_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to selection of combobox item.
    /// </summary>
    public class ComboSelected : ItemEvent
    {

        #region Variables
        private ItemEventParameter ComboSelected_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return ComboSelected_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return ComboSelected_pVal.InnerEvent; }
        }

        /// <summary>
        /// Determines whether an item value has changed.
        /// </summary>
        public bool ItemChanged
        {
            get { return ComboSelected_pVal.ItemChanged; }
        }

        /// <summary>
        /// 	true - Notification that the Combo-Box is about to open
        /// false - Combo-Box already opened or closed
        /// </summary>
        public int PopUpIndicator
        {
            get { return ComboSelected_pVal.PopupIndicator; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return ComboSelected_pVal.Row; }
        }


        internal ComboSelected(ItemEventParameter pVal)
            : base(pVal)
        {
            this.ComboSelected_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles DataSourceLoad event.
    /// </summary>
    public class DatasourceLoad : ItemEvent
    {

        #region Variables
        private ItemEventParameter DataSourceLoad_pVal;
        #endregion



        /// <summary>
        /// Identifies the Data Source related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return DataSourceLoad_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return DataSourceLoad_pVal.InnerEvent; }
        }

        /// <summary>
        /// Identifies the data source row where the event has occurred, starting from 0.
        /// </summary>
        public int Row
        {
            // Starts from 0, unlike the 1-based data rows of Click and the other events, so it
            // matches SystemDatasource record numbers without adjustment.
            get { return DataSourceLoad_pVal.Row; }
        }


        internal DatasourceLoad(ItemEventParameter pVal)
            : base(pVal)
        {
            this.DataSourceLoad_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to mouse double click events.
    /// </summary>
    public class DoubleClick : ItemEvent
    {

        #region Variables
        private ItemEventParameter DoubleClick_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return DoubleClick_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return DoubleClick_pVal.InnerEvent; }
        }


        /// <summary>
        /// The state of modifier keys at the time the event is fired.
        /// </summary>
        public ItemEvent.ModifiersEnum Modifiers
        {
            get { return DoubleClick_pVal.Modifiers; }
        }


        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return DoubleClick_pVal.Row; }
        }


        internal DoubleClick(ItemEventParameter pVal)
            : base(pVal)
        {
            this.DoubleClick_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles formdeactivate event.
    /// </summary>
    public class FormDeactivate : ItemEvent
    {

        /// <summary>
        /// Only InnerEvent is read from the stored parameter.
        /// </summary>
        private ItemEventParameter FormDeactivate_pVal;

        public bool InnerEvent
        {
            get { return FormDeactivate_pVal.InnerEvent; }
        }

        internal FormDeactivate(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormDeactivate_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles FomKeyDown event.
    /// </summary>
    public class FormKeyDown : ItemEvent
    {

        #region Variables
        private ItemEventParameter FormKeyDown_pVal;
        #endregion



        /// <summary>
        /// Represents the pressed character.
        /// </summary>
        public int CharPressed
        {
            // Typed int here, whereas KeyDown exposes CharPressed as long.
            get { return FormKeyDown_pVal.CharPressed; }
        }


        internal FormKeyDown(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormKeyDown_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related formload.
    /// </summary>
    public class FormLoad : ItemEvent
    {

        /// <summary>
        /// As with FormActivate and FormUnload, only InnerEvent is read from the stored parameter.
        /// </summary>
        private ItemEventParameter FormLoad_pVal;

        public bool InnerEvent
        {
            get { return FormLoad_pVal.InnerEvent; }
        }

        internal FormLoad(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormLoad_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to form resize.
    /// </summary>
    public class FormResize : ItemEvent
    {

        private ItemEventParameter FormResize_pVal;


        /// <summary>
        /// Has no member of its own; callers use what ItemEvent exposes.
        /// </summary>
        internal FormResize(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormResize_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to form unload.
    /// </summary>
    public class FormUnload : ItemEvent
    {

        private ItemEventParameter FormUnload_pVal;

        public bool InnerEvent
        {
            get { return FormUnload_pVal.InnerEvent; }
        }

        internal FormUnload(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormUnload_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles formmenuhighlight event.
    /// </summary>
    public class FormMenuHighlight : ItemEvent
    {

        private ItemEventParameter FormMenuHighlight_pVal;

        public bool InnerEvent
        {
            get { return FormMenuHighlight_pVal.InnerEvent; }
        }

        internal FormMenuHighlight(ItemEventParameter pVal)
            : base(pVal)
        {
            this.FormMenuHighlight_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to item got focus.
    /// </summary>
    public class GotFocus : ItemEvent
    {

        #region Variables
        private ItemEventParameter GotFocus_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return GotFocus_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return GotFocus_pVal.InnerEvent; }
        }

        /// <summary>
        /// Determines whether an item value has changed.
        /// </summary>
        public bool ItemChanged
        {
            get { return GotFocus_pVal.ItemChanged; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return GotFocus_pVal.Row; }
        }


        internal GotFocus(ItemEventParameter pVal)
            : base(pVal)
        {
            this.GotFocus_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to GuiEvents.
    /// </summary>
    public class GuiEventHandler : ItemEvent
    {


        /// <summary>
        /// Keeps no typed parameter of its own; everything comes from the ItemEvent base.
        /// </summary>
        internal GuiEventHandler(ItemEventParameter pVal)
            : base(pVal)
        {
        
        }

    }
    /// <summary>
    /// Handles events related to ItemPressed.
    /// </summary>
    public class ItemPressed : ItemEvent
    {

        #region Variables
        private ItemEventParameter ItemPressed_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return ItemPressed_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return ItemPressed_pVal.InnerEvent; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return ItemPressed_pVal.Row; }
        }


        internal ItemPressed(ItemEventParameter pVal)
            : base(pVal)
        {
            this.ItemPressed_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to KeyDown.
    /// </summary>
    public class KeyDown : ItemEvent
    {

        #region Variables
        private ItemEventParameter KeyDown_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return KeyDown_pVal.ColUID; }
        }

        /// <summary>
        /// Represents the pressed character.
        /// </summary>
        public long CharPressed
        {
            // Typed long here, while FormKeyDown and ChooseFromList expose it as int, so cast when
            // comparing across events.
            get { return KeyDown_pVal.CharPressed; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return KeyDown_pVal.InnerEvent; }
        }


        /// <summary>
        /// The state of modifier keys at the time the event is fired.
        /// </summary>
        public ItemEvent.ModifiersEnum Modifiers
        {
            get { return KeyDown_pVal.Modifiers; }
        }


        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return KeyDown_pVal.Row; }
        }


        internal KeyDown(ItemEventParameter pVal)
            : base(pVal)
        {
            this.KeyDown_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to item lostfocus.
    /// </summary>
    public class LostFocus : ItemEvent
    {

        #region Variables
        private ItemEventParameter LostFocus_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return LostFocus_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return LostFocus_pVal.InnerEvent; }
        }

        /// <summary>
        /// Determines whether an item value has changed.
        /// </summary>
        public bool ItemChanged
        {
            // Lets a handler skip work when the user leaves the item without changing its value.
            get { return LostFocus_pVal.ItemChanged; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return LostFocus_pVal.Row; }
        }


        internal LostFocus(ItemEventParameter pVal)
            : base(pVal)
        {
            this.LostFocus_pVal = pVal;
        }

    }
    /// <summary>
    /// Handles events related to collapsing of a matrix row.
    /// </summary>
    public class CollapsePressed : ItemEvent
    {

        #region Variables
        private ItemEventParameter MatrixCollapsePressed_pVal;
        #endregion



        /// <summary>
        /// Identifies the DBDataSource related Column unique identifier (UID) in a Data Matrix; or when the event has been fired from a Combo-Box with a data-bound Value column
        /// </summary>
        public string ColUID
        {
            get { return MatrixCollapsePressed_pVal.ColUID; }
        }

        /// <summary>
        /// Determines wether the event has been fired by API or by an UI action.
        /// true - by API
        /// false - by UI Action
        /// </summary>
        public bool InnerEvent
        {
            get { return MatrixCollapsePressed_pVal.InnerEvent; }
        }

        /// <summary>
        /// Identifies the data row where the event has occurred, starting from 1 if the row is an actual data row, or 0 if the row is the column titles (header) row.
        /// </summary>
        public int Row
        {
            get { return MatrixCollapsePressed_pVal.Row; }
        }


        internal CollapsePressed(ItemEventParameter pVal)
            : base(pVal)
        {
            this.MatrixCollapsePressed_pVal = pVal;
        }

    }
}
