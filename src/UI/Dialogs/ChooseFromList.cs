using System;
using System.Collections.Generic;
using System.Text;
using BelreLio.Messaging;
using BelreLio.UI.Components;

using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.UI;
using System.Data;
using BelreLio.Utils;
using System.Collections;
using System.Globalization;
using BelreLio.UI.FormData;
using BelreLio.Language;

namespace BelreLio.UI.Dialogs
{
    /// <summary>
    /// Class to create and manage the regular CFL.
    /// </summary>
    public class ChooseFromList
    {
        /// <summary>
        /// Interface for the different saveTo types.
        /// </summary>
        protected interface ISaveToComponent
        {
            /// <summary>
            /// Save the value.
            /// </summary>
            /// <param name="row">The row is ignored except for grid/matrix targets.</param>
            /// <param name="value">The value to save.</param>
            void SaveValue(int row, string value);

            /// <summary>
            /// Bind it (event notifications).
            /// </summary>
            void RegisterHandler();

            /// <summary>
            /// Will return the linked item.
            /// </summary>
            /// <returns>The linked item.</returns>
            Item GetTargetItem();

        }

        /// <summary>
        /// Saves the chosen value to a textedit.
        /// </summary>
        protected class SaveToTextEdit : ISaveToComponent
        {
            /// <summary>
            /// The target textedit.
            /// </summary>
            protected TextEdit txt;

            /// <summary>
            /// The owning cfl.
            /// </summary>
            protected ChooseFromList cfl;

            /// <summary>
            /// Are the values mandatory filled.
            /// </summary>
            protected bool mandatory;

            /// <summary>
            /// Set when the tab key was pressed.
            /// </summary>
            protected bool valideOk;

            /// <summary>
            /// Initializes a new instance of the SaveToTextEdit class.
            /// </summary>
            /// <param name="cfl">The owning cfl.</param>
            /// <param name="mandatory">Are the values mandatory filled.</param>
            /// <param name="txt">The target textedit.</param>
            public SaveToTextEdit(ChooseFromList cfl, bool mandatory, TextEdit txt)
            {
                this.cfl = cfl;
                this.txt = txt;
                this.mandatory = mandatory;
            }

            /// <summary>
            /// Save the value.
            /// </summary>
            /// <param name="row">Ignored.</param>
            /// <param name="value">The value to save.</param>
            public void SaveValue(int row, string value)
            {
                if (this.txt.DataBind.DataBound)
                {
                    try
                    {
                        // For a bound field, the value goes into the user data source named by the
                        // alias. If that lookup or write throws, the item value is set directly
                        // instead.
                        this.txt.Form.UserDataSources[this.txt.DataBind.Alias].Value = value;
                    }
                    catch (Exception)
                    {
                        this.txt.Value = value;
                    }
                }
                else
                {
                    this.txt.Value = value;
                }

                try
                {
                    // Writing a value while the form is in OK mode would leave it showing no
                    // pending change. Switching to UPDATE marks the record as edited. A failure
                    // here is only logged, because the value is already written.
                    if (this.txt.Form.Mode == ModeComponent.FormModes.OK)
                    {
                        this.txt.Form.Mode = ModeComponent.FormModes.UPDATE;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
                }
            }

            /// <summary>
            /// Will return the linked item.
            /// </summary>
            /// <returns>The linked item.</returns>
            public Item GetTargetItem()
            {
                return this.txt;
            }

            /// <summary>
            /// Bind it (event notifications).
            /// </summary>
            public void RegisterHandler()
            {
                // DoPostBackOnChange is turned on before the handlers are added, so that typing
                // raises validate events for Validate_Handler.
                this.txt.DoPostBackOnChange = true;
                this.txt.AddHandler_KeyDown(ModeComponent.FormModes.ALL, this.KeyDown_Handler);
                this.txt.AddHandler_Validate(ModeComponent.FormModes.ALL, this.Validate_Handler);
                this.txt.Form.AddHandler_FormData(Form.FormDataType.ALL, this.FormData_Handler);
            }

            /// <summary>
            /// Remembers whether the tab key was pressed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void KeyDown_Handler(KeyDown e)
            {
                // Character 9 is Tab. Any other key clears the flag, and Validate_Handler clears
                // it again in its finally block, so only a validate that directly follows a Tab
                // sees true.
                this.valideOk = e.CharPressed == 9;
            }

            /// <summary>
            /// Prevents adding or updating while the cfl is shown.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void FormData_Handler(BelreLio.UI.EventHandling.ItemEvents.FormData e)
            {
                // ADD and UPDATE are blocked in the before-action phase while the list is open, so
                // a record cannot be saved while its key is still being chosen.
                if (e.BeforeAction
                    && (e.FormDataEventType == Form.FormDataType.ADD || e.FormDataEventType == Form.FormDataType.UPDATE)
                    && this.cfl.IsInstanceShowing)
                {
                    e.ExecuteSAPAction = false;
                }
            }

            /// <summary>
            /// Checks the entered value and opens the cfl if needed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void Validate_Handler(Validate e)
            {
                try
                {
                    if (e.InnerEvent)
                    {
                        return;
                    }
                    if (this.cfl.DeactivatedInSearchMode && e.Form.Mode == ModeComponent.FormModes.FIND)
                    {
                        return;
                    }
                    // GetKeyState returns a negative value while the key is held, and 0x11 is the
                    // Windows virtual key code for Control. Ctrl+Tab on a non-mandatory field
                    // therefore leaves it without checking the value or opening the list.
                    if (!this.mandatory && this.valideOk && ChooseFromList.GetKeyState(0x11) < 0)
                    {
                        return;
                    }

                    string value;
                    // In FIND mode the item's own value is read, not the bound data source.
                    if (this.txt.DataBind.DataBound && this.txt.Form.Mode != ModeComponent.FormModes.FIND)
                    {
                        try
                        {
                            value = this.txt.Form.UserDataSources[this.txt.DataBind.Alias].Value;
                        }
                        catch (Exception)
                        {
                            value = this.txt.Value;
                        }
                    }
                    else
                    {
                        value = this.txt.Value;
                    }

                    // For data-bound fields, an unchanged item is left alone, with one exception:
                    // an empty value reached by Tab still goes on. This lets Tab out of an empty
                    // bound field open the list even though nothing was typed.
                    if ((value != "" || !this.valideOk) && this.txt.DataBind.DataBound && !e.ItemChanged)
                    {
                        return;
                    }

                    // Non-mandatory fields skip the list when the value matches a row exactly, in
                    // which case listeners are notified with that row. They also skip it when the
                    // value is empty and was not left by Tab. This overload calls Exists with
                    // correctValue false, so a value that differs only in case is not accepted
                    // here and falls through to ShowInstance.
                    if (!this.mandatory && (this.cfl.Exists(value, true, 0) || (value == "" && !this.valideOk)))
                    {
                        return;
                    }

                    // ShowInstance runs Exists again with correctValue true. An exact or
                    // case-insensitive match is saved back, notified and returns false, so
                    // validation proceeds. Only when the list actually opens is the SAP validation
                    // stopped, which keeps the field from being accepted while a value is still
                    // being chosen.
                    if (this.cfl.ShowInstance(false, value))
                    {
                        e.ExecuteSAPAction = false;
                    }
                }
                finally
                {
                    // Clearing the flag in finally means every return path, including exceptions,
                    // forgets the last key, so a later validate without a Tab does not count as
                    // one.
                    this.valideOk = false;
                }
            }
        }

        /// <summary>
        /// Saves the chosen value to a grid cell.
        /// </summary>
        protected class SaveToGrid : ISaveToComponent
        {
            /// <summary>
            /// The target grid.
            /// </summary>
            protected Grid grid;

            /// <summary>
            /// The target column unique id.
            /// </summary>
            protected string colUniqueId;

            /// <summary>
            /// Are the values mandatory filled.
            /// </summary>
            protected bool mandatory;

            /// <summary>
            /// The owning cfl.
            /// </summary>
            protected ChooseFromList cfl;

            /// <summary>
            /// Set when the tab key was pressed.
            /// </summary>
            protected bool valideOk;

            /// <summary>
            /// The row currently validated.
            /// </summary>
            internal int row = -1;

            /// <summary>
            /// Initializes a new instance of the SaveToGrid class.
            /// </summary>
            /// <param name="cfl">The owning cfl.</param>
            /// <param name="mandatory">Are the values mandatory filled.</param>
            /// <param name="grid">The target grid.</param>
            /// <param name="colUniqueId">The target column unique id.</param>
            public SaveToGrid(ChooseFromList cfl, bool mandatory, Grid grid, string colUniqueId)
            {
                this.cfl = cfl;
                this.mandatory = mandatory;
                this.grid = grid;
                this.colUniqueId = colUniqueId;
            }

            /// <summary>
            /// Save the value.
            /// </summary>
            /// <param name="row">The grid row.</param>
            /// <param name="value">The value to save.</param>
            public void SaveValue(int row, string value)
            {
                this.grid.SetValue(this.colUniqueId, row, value);
                try
                {
                    if (this.grid.Form.Mode == ModeComponent.FormModes.OK)
                    {
                        this.grid.Form.Mode = ModeComponent.FormModes.UPDATE;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
                }
            }

            /// <summary>
            /// Will return the linked item.
            /// </summary>
            /// <returns>The linked item.</returns>
            public Item GetTargetItem()
            {
                return this.grid;
            }

            /// <summary>
            /// Bind it (event notifications).
            /// </summary>
            public void RegisterHandler()
            {
                if (this.grid.Columns[this.colUniqueId].Type != GridColumn.Types.TextEdit)
                {
                    // Only text columns can take typed keys and key events. Any other column type
                    // throws while the constructor runs.
                    throw new Exception("Column is not a text column.");
                }
                ((TextEditGridColumn)this.grid.Columns[this.colUniqueId].SpecificGridColumn).AddHandler_KeyDown(ModeComponent.FormModes.ALL, this.KeyDown_Handler);
                this.grid.AddHandler_Validate(ModeComponent.FormModes.ALL, this.Validate_Handler);
                this.grid.Form.AddHandler_FormData(Form.FormDataType.ALL, this.FormData_Handler);
            }

            /// <summary>
            /// Remembers whether the tab key was pressed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void KeyDown_Handler(KeyDown e)
            {
                this.valideOk = e.CharPressed == 9;
            }

            /// <summary>
            /// Prevents adding or updating while the cfl is shown.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void FormData_Handler(BelreLio.UI.EventHandling.ItemEvents.FormData e)
            {
                if (e.BeforeAction
                    && (e.FormDataEventType == Form.FormDataType.ADD || e.FormDataEventType == Form.FormDataType.UPDATE)
                    && this.cfl.IsInstanceShowing)
                {
                    e.ExecuteSAPAction = false;
                }
            }

            /// <summary>
            /// Checks the entered value and opens the cfl if needed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void Validate_Handler(Validate e)
            {
                // The handler is registered on the whole grid, so events from other columns and
                // inner events are ignored here. The row fields are reset only for events that
                // passed this filter.
                if (e.ColUID == this.colUniqueId && !e.InnerEvent)
                {
                    try
                    {
                        if (this.cfl.DeactivatedInSearchMode && e.Form.Mode == ModeComponent.FormModes.FIND)
                        {
                            return;
                        }
                        if (!this.mandatory && this.valideOk && ChooseFromList.GetKeyState(0x11) < 0)
                        {
                            return;
                        }

                        string value = this.grid.GetValue(this.colUniqueId, e.Row);
                        if ((value != "" || !this.valideOk) && !e.ItemChanged)
                        {
                            return;
                        }

                        if (!this.mandatory && (this.cfl.Exists(value, true, e.Row) || (value == "" && !this.valideOk)))
                        {
                            return;
                        }

                        // row holds the unshifted event row only while ShowInstance runs.
                        // DoDataTableQuery and DoGridQuery read it for placeholder resolution
                        // during CreateForm. The finally block sets it back to -1, so later
                        // requeries from the open list (sorting, QueryChanged) resolve
                        // placeholders with row -1.
                        this.row = e.Row;
                        this.cfl.ShowInstance(false, value, e.Row);
                    }
                    finally
                    {
                        this.valideOk = false;
                        this.row = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the chosen value to a matrix cell.
        /// </summary>
        protected class SaveToMatrix : ISaveToComponent
        {
            /// <summary>
            /// The target matrix.
            /// </summary>
            protected Matrix mtx;

            /// <summary>
            /// The target column unique id.
            /// </summary>
            protected string colUniqueId;

            /// <summary>
            /// Are the values mandatory filled.
            /// </summary>
            protected bool mandatory;

            /// <summary>
            /// The owning cfl.
            /// </summary>
            protected ChooseFromList cfl;

            /// <summary>
            /// Set when the tab key was pressed.
            /// </summary>
            protected bool valideOk;

            /// <summary>
            /// The row currently validated.
            /// </summary>
            internal int row = -1;

            /// <summary>
            /// Initializes a new instance of the SaveToMatrix class.
            /// </summary>
            /// <param name="cfl">The owning cfl.</param>
            /// <param name="mandatory">Are the values mandatory filled.</param>
            /// <param name="mtx">The target matrix.</param>
            /// <param name="colUniqueId">The target column unique id.</param>
            public SaveToMatrix(ChooseFromList cfl, bool mandatory, Matrix mtx, string colUniqueId)
            {
                this.cfl = cfl;
                this.mandatory = mandatory;
                this.mtx = mtx;
                this.colUniqueId = colUniqueId;
            }

            /// <summary>
            /// Save the value.
            /// </summary>
            /// <param name="row">The matrix row.</param>
            /// <param name="value">The value to save.</param>
            public void SaveValue(int row, string value)
            {
                this.mtx.SetValue(this.colUniqueId, row, value);
                try
                {
                    if (this.mtx.Form.Mode == ModeComponent.FormModes.OK)
                    {
                        this.mtx.Form.Mode = ModeComponent.FormModes.UPDATE;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
                }
            }

            /// <summary>
            /// Will return the linked item.
            /// </summary>
            /// <returns>The linked item.</returns>
            public Item GetTargetItem()
            {
                return this.mtx;
            }

            /// <summary>
            /// Bind it (event notifications).
            /// </summary>
            public void RegisterHandler()
            {
                if (this.mtx.Columns[this.colUniqueId].Type != MatrixColumn.MatrixItemType.TextEdit)
                {
                    throw new Exception("Column is not a text column.");
                }
                this.mtx.Columns[this.colUniqueId].AddHandler_KeyDown(ModeComponent.FormModes.ALL, this.KeyDown_Handler);
                this.mtx.AddHandler_Validate(ModeComponent.FormModes.ALL, this.Validate_Handler);
                this.mtx.Form.AddHandler_FormData(Form.FormDataType.ALL, this.FormData_Handler);
            }

            /// <summary>
            /// Remembers whether the tab key was pressed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void KeyDown_Handler(KeyDown e)
            {
                this.valideOk = e.CharPressed == 9;
            }

            /// <summary>
            /// Prevents adding or updating while the cfl is shown.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void FormData_Handler(BelreLio.UI.EventHandling.ItemEvents.FormData e)
            {
                if (e.BeforeAction
                    && (e.FormDataEventType == Form.FormDataType.ADD || e.FormDataEventType == Form.FormDataType.UPDATE)
                    && this.cfl.IsInstanceShowing)
                {
                    e.ExecuteSAPAction = false;
                }
            }

            /// <summary>
            /// Checks the entered value and opens the cfl if needed.
            /// </summary>
            /// <param name="e">The reference.</param>
            protected void Validate_Handler(Validate e)
            {
                if (e.ColUID == this.colUniqueId && !e.InnerEvent)
                {
                    try
                    {
                        if (this.cfl.DeactivatedInSearchMode && e.Form.Mode == ModeComponent.FormModes.FIND)
                        {
                            return;
                        }
                        if (!this.mandatory && this.valideOk && ChooseFromList.GetKeyState(0x11) < 0)
                        {
                            return;
                        }

                        // The matrix helpers are called with e.Row - 1, so the event row is one
                        // higher than the index passed to GetValue/SetValue. For example, event
                        // row 3 reads and later writes index 2.
                        string value = this.mtx.GetValue(this.colUniqueId, e.Row - 1);
                        if ((value != "" || !this.valideOk) && !e.ItemChanged)
                        {
                            return;
                        }

                        if (!this.mandatory && (this.cfl.Exists(value, true, e.Row - 1) || (value == "" && !this.valideOk)))
                        {
                            return;
                        }

                        // row keeps the raw event row for placeholder resolution. ShowInstance,
                        // Exists and GetValue get e.Row - 1, and that shifted value is what
                        // reaches SaveValue through gridRow.
                        this.row = e.Row;
                        this.cfl.ShowInstance(false, value, e.Row - 1);
                    }
                    finally
                    {
                        this.valideOk = false;
                        this.row = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Delegate for the regular CFL form. 
        /// </summary>
        public delegate void ChooseFromListHandler(ChooseFromListEvent e);

        /// <summary>
        ///  Delegate for the regular CFL form when the new button is clicked. 
        /// </summary>
        public delegate void ChooseFromListNewButtonHandler(ChooseFromListNewButtonEvent e);

        /// <summary>
        /// Delegate for the regular CFL form. (BeforeAction event)
        /// </summary>
        public delegate void ChooseFromListShowInstanceHandler(ChooseFromListShowInstanceEvent e);

        /// <summary>
        /// Default cfl form type name
        /// </summary>
        protected const string defaultFormType = "COR_FRM_AdvChsFrmList";

        /// <summary>
        /// Contains all regular cfl list for each form.
        /// </summary>
        public static Dictionary<string, LinkedList<ChooseFromList>> chooseFromLists = new Dictionary<string, LinkedList<ChooseFromList>>();

        /// <summary>
        /// This method returns if any CFL is open
        /// </summary>
        /// 
        /// <returns></returns>
        public static bool IsInstanceOpen(string formUniqueId)
        {
            // A form with no entry, or a null entry, counts as having no open list.
            if (!chooseFromLists.ContainsKey(formUniqueId) || chooseFromLists[formUniqueId] == null)
            {
                return false;
            }
            foreach (ChooseFromList cfl in chooseFromLists[formUniqueId])
            {
                if (cfl.InstanceCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Occurs when the chooseFromList Form is shown.
        /// </summary>
        public event ChooseFromListShowInstanceHandler ChooseFromListShowInstanceEvent;

        /// <summary>
        /// Occurs when the chooseFromList new button is clicked. [only when you have declared ChooseFromList.NewButtonEnable()] 
        /// </summary>
        public event ChooseFromListNewButtonHandler ChooseFromListNewButtonEvent;

        /// <summary>
        /// Occurs when the chooseFromList values get closed and at least one row was chosen.
        /// </summary>
        public event ChooseFromListHandler ChooseFromListEvent;


        /// <summary>
        /// Will check, whether a global close event is already registered;
        /// </summary>
        protected static bool globalCloseEventRegistered = false;

        /// <summary>
        /// This class specifies a sql query
        /// </summary>
        public class SQLQuery
        {
            /// <summary>
            /// This is the delegate used by the querychanged event
            /// </summary>
            public delegate void QueryChangedHandler();
            /// <summary>
            /// Is fired, when the query changed
            /// </summary>
            public event QueryChangedHandler QueryChangedEvent;


            /// <summary>
            /// Contains the query of the constructor.
            /// </summary>
            protected string query = "";

            /// <summary>
            /// Wildcard for the result constraint
            /// </summary>
            protected string resultConstraintWildcard = "";

            /// <summary>
            /// Wildcard for the order column
            /// </summary>
            protected string orderColumnWildcard = "";

            /// <summary>
            /// Wildcard for the order direction
            /// </summary>
            protected string orderWildcard = "";

            /// <summary>
            /// Initializes a new instance of the SQLQuery class.
            /// </summary>
            /// <param name="query">The sql query string.</param>
            public SQLQuery(string query)
            {
                this.query = query;
            }

            /// <summary>
            /// Contains the query of the constructor.
            /// </summary>
            public string Query
            {
                set
                {
                    query = value;
                    // Assigning Query raises QueryChangedEvent for every subscribed cfl, which
                    // reloads any open list.
                    if (QueryChangedEvent != null)
                        QueryChangedEvent();
                }
                get
                {
                    return query;
                }
            }

            /// <summary>
            /// Gets or sets a wildcard for the result constraints.
            /// </summary>
            public string ResultConstraintWildcard
            {
                set
                {
                    resultConstraintWildcard = value;
                }
                get
                {
                    return resultConstraintWildcard;
                }
            }

            /// <summary>
            /// Gets or sets a wildcard for the order column.
            /// </summary>
            public string OrderColumnWildcard
            {
                set
                {
                    orderColumnWildcard = value;
                }
                get
                {
                    return orderColumnWildcard;
                }
            }

            /// <summary>
            /// Gets or sets a wildcard for the order direction.
            /// </summary>
            public string OrderWildcard
            {
                set
                {
                    orderWildcard = value;
                }
                get
                {
                    return orderWildcard;
                }
            }

            /// <summary>
            /// Gets the query with the replaced order params.
            /// </summary>
            /// <param name="column">The order column.</param>
            /// <param name="ascend">The query should be ascending.</param>
            /// <returns>The changed query string.</returns>
            public virtual string GetReplacedQuery(string column, bool ascend)
            {
                var query = this.query;
                if (this.orderColumnWildcard != "")
                {
                    // The order column is inserted as a double-quoted identifier, for example Name
                    // becomes "Name". Only the direction wildcard is fixed text (asc/desc).
                    query = query.Replace(this.orderColumnWildcard, DoubleQuote(column));
                }

                if (this.orderWildcard != "")
                {
                    query = query.Replace(this.orderWildcard, ascend ? "asc" : "desc");
                }

                return query;
            }

            /// <summary>
            /// Gets the query with the replaced order params.
            /// </summary>
            /// <param name="firstSearchValue">String that replaces the first search constraint</param>
            /// <param name="column">The order column.</param>
            /// <param name="ascend">The query should be ascending.</param>
            /// <returns>The changed query string.</returns>
            public virtual string GetReplacedQuery(string firstSearchValue, string column, bool ascend)
            {
                var query = this.query;
                // In the search text, '*' becomes the SQL LIKE wildcard '%', and single quotes are
                // doubled so the text stays inside its string literal. For example, "ab*c" becomes
                // "ab%c" and "O'Neil" becomes "O''Neil%".
                var replacement = firstSearchValue.Replace("*", "%").Replace("'", "''");
                // Without any '%', the constraint turns into a prefix match: "100" becomes "100%".
                // A leading "*" such as "*00" gives "%00", a contains/suffix match with no
                // trailing '%' added.
                if (!replacement.Contains("%")) replacement = replacement + "%";
                if (this.resultConstraintWildcard != "")
                {
                    query = query.Replace(this.resultConstraintWildcard, replacement);
                }
                if (this.orderColumnWildcard != "")
                {
                    query = query.Replace(this.orderColumnWildcard, DoubleQuote(column));
                }

                if (this.orderWildcard != "")
                {
                    query = query.Replace(this.orderWildcard, ascend ? "ASC" : "DESC");
                }

                return query;
            }

            /// <summary>
            /// Will double quote the given string
            /// </summary>
            /// <param name="str">Input string</param>
            /// <returns>One double quote string</returns>
            private string DoubleQuote(string str)
            {
                return String.Format("\"{0}\"", str);
            }

            /// <summary>
            /// Resolves databind/formdata placeholders in the query.
            /// </summary>
            /// <param name="form">The form item on which the cfl is bound.</param>
            /// <param name="row">The row is ignored except for grid/matrix targets.</param>
            /// <param name="query">The query to change</param>
            /// <returns>Changed query</returns>
            public virtual string ResolveItemPlaceHolders(Form form, int row, string query)
            {
                StringBuilder sb = new StringBuilder(query);
                // The list of placeholders is taken once from the incoming text. Replacing one
                // placeholder does not add new entries to that list, even if an inserted value
                // contains placeholder syntax.
                ICollection placeHolders = PlaceHolderParser.GetPlaceHolders(sb.ToString());
                foreach (String placeHolder in placeHolders)
                {
                    var value = FormDataHelper.GetFormData(form, row, placeHolder);

                    // Placeholders ending in ".number]" (case-insensitive) are inserted without
                    // quotes-escaping. To keep the text a plain number, anything that does not
                    // parse as a number is replaced by "0".
                    if (placeHolder.ToLower().EndsWith(".number]"))
                    {
                        // Parsing uses the invariant culture with NumberStyles.Float, which allows
                        // a sign, a decimal point, an exponent and surrounding white space, but
                        // not thousands separators. For example, " 12.5 " gives "12.5", "1e3"
                        // stays "1e3", and "12,5" or "1,000" give "0".
                        if (!String.IsNullOrEmpty(value) && IsNumberLiteral(value))
                        {
                            sb.Replace(placeHolder, value.Trim());
                        }
                        else
                        {
                            sb.Replace(placeHolder, "0");
                        }
                    }
                    else
                    {
                        // Text values get their single quotes doubled. A null value is passed as
                        // null, and StringBuilder.Replace then removes the placeholder entirely.
                        sb.Replace(placeHolder, value == null ? value : value.Replace("'", "''"));
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Checks whether the given text is a plain numeric literal.
            /// </summary>
            /// <param name="value">The text to check.</param>
            /// <returns>True, if the text is a number.</returns>
            private static bool IsNumberLiteral(string value)
            {
                double number;
                return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            }
        }

        /// <summary>
        /// This class specifies a default sql query.
        /// </summary>
        public class DefaultSQLQuery : SQLQuery
        {
            /// <summary>
            /// Initializes a new instance of the DefaultSQLQuery class.
            /// </summary>
            /// <param name="query">The sql query string.</param>
            public DefaultSQLQuery(string query)
                : base(query)
            {
                // Wildcard for the result constraint
                ResultConstraintWildcard = "[%constraint]";
                // Wildcard for the order column
                OrderColumnWildcard = "[%ordercolumn]";
                // Wildcard for the order direction
                OrderWildcard = "[%order]";
            }
        }

        #region Normal constructor
        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField)
            : this(query, primaryFieldName, displayPrimaryField, false)
        {
        }
        #endregion

        #region Item constructors

        #region normal constructors
        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The textedit where to save the retrieved value.</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool mandatory, TextEdit saveValueTo)
            : this(query, primaryFieldName, displayPrimaryField, false)
        {
            this.saveToComponent = new SaveToTextEdit(this, mandatory, saveValueTo);
            // The handler is registered before the instance is added to the static list, so a
            // column type error aborts construction before anything is registered for the form.
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }


        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="multiSelectionPossible">The user can select multiple values
        /// <remarks>If the grid cell is the cfl target only a single choose is possible</remarks></param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The textedit where to save the retrieved value.</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool multiSelectionPossible, bool mandatory, TextEdit saveValueTo)
            : this(query, primaryFieldName, displayPrimaryField, multiSelectionPossible)
        {
            this.saveToComponent = new SaveToTextEdit(this, mandatory, saveValueTo);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="multiSelectionPossible">The user can select multiple values
        /// <remarks>If the grid cell is the cfl target only a single choose is possible</remarks></param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The textedit where to save the retrieved value.</param>
        /// <param name="displayCFLIcon">Display a icon indicating that the textarea is bound to a cfl.</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool multiSelectionPossible, bool mandatory, TextEdit saveValueTo, bool displayCFLIcon)
            : this(query, primaryFieldName, displayPrimaryField, multiSelectionPossible)
        {
            this.saveToComponent = new SaveToTextEdit(this, mandatory, saveValueTo);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, displayCFLIcon);
        }

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The grid where to save the retrieved value. A grid call also has to be in edit mode</param>
        /// <param name="colUniqueId">The targe column unique id</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool mandatory, Grid saveValueTo, string colUniqueId)
            : this(query, primaryFieldName, displayPrimaryField, false)
        {
            this.saveToComponent = new SaveToGrid(this, mandatory, saveValueTo, colUniqueId);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The matrix where to save the retrieved value. A matrix call also has to be in edit mode</param>
        /// <param name="colUniqueId">The targe column unique id</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool mandatory, Matrix saveValueTo, string colUniqueId)
            : this(query, primaryFieldName, displayPrimaryField, false)
        {
            this.saveToComponent = new SaveToMatrix(this, mandatory, saveValueTo, colUniqueId);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="multiSelectionPossible">The user can select multiple values
        /// <remarks>If the grid cell is the cfl target only a single choose is possible</remarks></param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The grid where to save the retrieved value. A grid call also has to be in edit mode</param>
        /// <param name="colUniqueId">The targe column unique id</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool multiSelectionPossible, bool mandatory, Grid saveValueTo, string colUniqueId)
            : this(query, primaryFieldName, displayPrimaryField, multiSelectionPossible)
        {
            this.saveToComponent = new SaveToGrid(this, mandatory, saveValueTo, colUniqueId);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form. False, does not mean that it is not visible in a search constraint.</param>
        /// <param name="multiSelectionPossible">The user can select multiple values
        /// <remarks>If the grid cell is the cfl target only a single choose is possible</remarks></param>
        /// <param name="mandatory">Are the values mandatory filled.</param>
        /// <param name="saveValueTo">The matrix where to save the retrieved value. A matrix call also has to be in edit mode</param>
        /// <param name="colUniqueId">The targe column unique id</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool multiSelectionPossible, bool mandatory, Matrix saveValueTo, string colUniqueId)
            : this(query, primaryFieldName, displayPrimaryField, multiSelectionPossible)
        {
            this.saveToComponent = new SaveToMatrix(this, mandatory, saveValueTo, colUniqueId);
            this.saveToComponent.RegisterHandler();
            this.AddToGlobalChooseFromListList(saveValueTo, true);
        }
        #endregion


        #endregion

        #region Item protected methods

        /// <summary>
        /// Contains the primary value in the constructor 
        /// </summary>
        protected string primaryFieldValue = "";

        /// <summary>
        /// Contains the form title 
        /// </summary>
        protected string title = "Choose from list";

        /// <summary>
        /// Contains the form adv type 
        /// </summary>
        protected string formType = "COR_FRM_AdvChsFrmList";

        /// <summary>
        /// Contains a refrence to the managed language 
        /// </summary>
        protected string translationLanguageAddOnName = "";

        /// <summary>
        /// Contains columns hidden in the grid
        /// </summary>
        protected List<string> hiddenColumns = new List<string>();

        /// <summary>
        /// Contains the validated row.
        /// </summary>
        protected int validatedRow = -1;

        /// <summary>
        /// Reutrns if key is pressed (needs user32.dll)
        /// </summary>
        /// <param name="nVirtKey"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        protected static extern short GetKeyState(int nVirtKey);

        #endregion



        /// <summary>
        /// Contains a refrence to the result table
        /// </summary>
        protected System.Data.DataTable dataTable;
        /// <summary>
        /// Contains a reference to the query object, which is used to specify the final query
        /// </summary>
        protected SQLQuery query;

        /// <summary>
        /// The form counter shows wether the form currently is already open. This prevents multiple duplications of forms.
        /// </summary>
        protected int formCounter;

        /// <summary>
        /// Contains the current order column.
        /// </summary>
        protected string orderColumn;

        /// <summary>
        /// Contains whether the order should be ascending.
        /// </summary>
        protected bool orderAscend;

        /// <summary>
        /// The primary field name is the column name which is used for the search.
        /// </summary>
        protected string primaryFieldName;
        /// <summary>
        /// Contains value whether the primary field of the materialized query should be displayed.
        /// </summary>
        protected bool displayPrimaryField;
        /// <summary>
        /// It is possible to select multiple recordsets.
        /// </summary>
        protected bool multiSelectionPossible;


        /// <summary>
        /// This checkbox allows to keep the window open after a record is chosen.
        /// </summary>
        protected CheckBox chkShowWindow;
        /// <summary>
        /// The textbox editfield in the form.
        /// </summary>
        protected TextEdit txtSearch;
        /// <summary>
        /// The grid holding the dataset.
        /// </summary>
        protected Grid grid;
        /// <summary>
        /// Holds the cfl form.
        /// </summary>
        protected Form frm;

        /// <summary>
        /// Additonal data to the cfl.
        /// </summary>
        protected object tag;

        /// <summary>
        /// Holds the control component which is taking over the search.
        /// </summary>
        protected ISaveToComponent saveToComponent;

        /// <summary>
        /// Contains whether the cfl should be closed in select mode
        /// </summary>
        protected bool closedInSearchMode;

        /// <summary>
        /// Contains whether the cfl shows the always open check box or not
        /// </summary>
        protected bool showAlwaysOpenCheckBox;

        /// <summary>
        /// Contains, if only one row is choosable, to auto select it. No cfl window will be displayed.
        /// </summary>
        protected bool autoSelectIfOnlyOneValue;

        /// <summary>
        /// Contains whether the clicked row should be selected (multi selection).
        /// </summary>
        bool selectRow;

        /// <summary>
        /// Contains the grid row
        /// </summary>
        protected int gridRow;

        /// <summary>
        /// Initializes a new instance of the ChooseFromList class.
        /// </summary>
        /// <param name="query">The data table query.</param>
        /// <param name="primaryFieldName">The primary field name.</param>
        /// <param name="displayPrimaryField">The primary field should be displayed in the form.</param>
        /// <param name="multiSelectionPossible">The user can select multiple values.</param>
        public ChooseFromList(SQLQuery query, string primaryFieldName, bool displayPrimaryField, bool multiSelectionPossible)
        {
            this.query = query;
            // The cfl subscribes to this query object's change event, so setting SQLQuery.Query
            // later reloads the open list.
            query.QueryChangedEvent += new SQLQuery.QueryChangedHandler(QueryChanged);

            this.primaryFieldName = primaryFieldName;
            this.multiSelectionPossible = multiSelectionPossible;
            this.displayPrimaryField = displayPrimaryField;

            this.orderAscend = true;
            // Sorting starts ascending on the primary field. With an empty primary field it stays
            // empty until DoDataTableQuery fills both.
            this.orderColumn = primaryFieldName;
        }

        /// <summary>
        /// Add the object to the global chooseFromLists list.
        /// </summary>
        /// <param name="i">The object to bind to.</param>
        /// <param name="displayCFLIcon">Display a icon indicating the item is a cfl target.</param>
        protected void AddToGlobalChooseFromListList(Item i, bool displayCFLIcon)
        {
            if (!chooseFromLists.ContainsKey(i.Form.UniqueID))
            {
                chooseFromLists.Add(i.Form.UniqueID, new LinkedList<ChooseFromList>());
            }
            chooseFromLists[i.Form.UniqueID].AddLast(this);

            // The static flag allows a single global close handler per process, registered for the
            // default cfl form type. It removes the list stored under the closing form's unique
            // id.
            if (!globalCloseEventRegistered)
            {
                globalCloseEventRegistered = true;
                Form.AddHandler_Close(ChooseFromList.defaultFormType, ModeComponent.FormModes.ALL, GlobalFormClose);
            }

            if (displayCFLIcon)
            {
                this.AddCFLIcon(i);
            }
        }

        /// <summary>
        /// Adds the cfl picturebox icon to the refItem
        /// </summary>
        /// <param name="refItem">the predecessor item</param>
        protected void AddCFLIcon(Item refItem)
        {
            string filePath = Global.BaseDirectory + @"\COR_COR_Administration\CFL.bmp";

            // The icon is added only for text edits whose form type does not start with "-", and
            // only when the bitmap file exists. Otherwise the field works without it.
            if (refItem != null && !refItem.Form.Type.StartsWith("-")
                && refItem.Type == Item.ItemType.TextEdit && System.IO.File.Exists(filePath))
            {
                TextEdit refTextEdit = (TextEdit)refItem;

                PictureBox pictureBox = PictureBox.CreateNew(UniqueStringGenerator.Next());
                // The 15 x 15 icon sits directly right of the field, at the same top, and spans
                // the same panes, so it appears and hides together with the field.
                pictureBox.Left = refTextEdit.Left + refTextEdit.Width;
                pictureBox.Top = refTextEdit.Top;
                pictureBox.SetSize(15, 15);
                pictureBox.Value = filePath;
                pictureBox.FromPane = refItem.FromPane;
                pictureBox.ToPane = refItem.ToPane;

                refItem.Form.AddItem(pictureBox);
                refItem.Form.Update();

                //bind
                pictureBox.AddHandler_Click(ModeComponent.FormModes.ALL, null, delegate(Click e)
                {
                    // The icon opens the list with an empty search, so the existence check never
                    // prevents it from opening.
                    ShowInstance(false);
                });
            }
        }

        /// <summary>
        /// This method opens the chooseFromList with an empty search value.
        /// Unless noExistsCheck is set, <see cref="Exists(string, bool, bool)"/> is called first.
        /// </summary>
        /// <returns></returns>
        public bool ShowInstance(bool noExistsCheck)
        {
            return this.ShowInstance(noExistsCheck, null, -1);
        }


        /// <summary>
        /// This method opens the chooseFromList.
        /// Unless noExistsCheck is set, <see cref="Exists(string, bool, bool)"/> is called first.
        /// </summary>
        /// <param name="primaryFieldValue">The initial search value.</param>
        /// <returns></returns>
        public bool ShowInstance(bool noExistsCheck, string primaryFieldValue)
        {
            return this.ShowInstance(noExistsCheck, primaryFieldValue, -1);
        }

        /// <summary>
        /// This method opens the chooseFromList.
        /// Unless noExistsCheck is set, <see cref="Exists(string, bool, bool)"/> is called first.
        /// </summary>
        /// <param name="primaryFieldValue">The initial search value.</param>
        /// <param name="gridRow">The data row. Is ignored for non row containing items.</param>
        /// <returns></returns>
        public bool ShowInstance(bool noExistsCheck, string primaryFieldValue, int gridRow)
        {
            // At most one cfl form per instance: a second request while one is open is refused and
            // returns false. The event listeners are not called in that case.
            if (this.formCounter > 0)
            {
                // form is already open
                return false;
            }

            //check listeners
            bool cancel = false;
            if (this.ChooseFromListShowInstanceEvent != null)
            {
                ChooseFromListShowInstanceEvent e01 = new ChooseFromListShowInstanceEvent(this,
                    this.saveToComponent != null ? this.saveToComponent.GetTargetItem() : null, gridRow);
                this.ChooseFromListShowInstanceEvent(e01);
                // A listener can set Cancel to stop the form from opening. This is checked before
                // any state such as gridRow changes.
                cancel = e01.Cancel;
            }
            if (cancel) return false;

            //set values
            if (primaryFieldValue == null) primaryFieldValue = "";

            this.gridRow = gridRow;
            // This call uses the (string, bool, bool) overload with correctValue true. A
            // case-insensitive match is written back in the stored spelling, and the list is not
            // opened. An empty value never matches, so an empty search always opens the form.
            if (!noExistsCheck && Exists(primaryFieldValue, true, true))
            {
                return false;
            }
            this.primaryFieldValue = primaryFieldValue;

            //create form
            CreateForm();
            // formCounter is raised only after CreateForm returns. The close handler registered in
            // CreateForm lowers it again, so it counts open cfl forms for this instance, normally
            // 0 or 1.
            formCounter++;

            return true;
        }

        /// <summary>
        /// Indicates whether the cfl is currently shown
        /// </summary>
        public bool IsInstanceShowing
        {
            get
            {
                return formCounter > 0;
            }
        }

        /// <summary>
        /// Removes the cfl list registered for the closed form.
        /// </summary>
        /// <param name="e"></param>
        protected static void GlobalFormClose(FormClose e)
        {
            chooseFromLists.Remove(e.FormUID);
        }

        /// <summary>
        /// Will be used when the close event of the form is triggered.
        /// </summary>
        /// <param name="e"></param>
        protected void FormCounterHandler(FormClose e)
        {
            this.formCounter--;
        }

        /// <summary>
        /// Creates and shows the cfl form.
        /// </summary>
	    protected void CreateForm()
        {
            this.DoDataTableQuery();

            // A single row is taken without showing the dialog only if no New-button listener
            // exists; otherwise the user must still be able to create a new entry. new int[1] is {
            // 0 }, the only row.
            if (autoSelectIfOnlyOneValue && dataTable.Rows.Count == 1 && this.ChooseFromListNewButtonEvent == null)
            {
                int[] selectedRows = new int[1];
                bool ok = this.Choosed(selectedRows);
                if (!ok)
                {
                    StatusBar.WriteError("Please choose a valid value to continue.");
                }
                // The auto-select path shows no form, but ShowInstance still increments
                // formCounter after this method returns. Decrementing here first brings the
                // counter back to 0 (0 → -1 → 0), so IsInstanceShowing stays false and the next
                // ShowInstance is not blocked.
                this.formCounter--;
                return;
            }

            string uniqueId = this.formType + UniqueStringGenerator.Next();

            // The form unique id is cut to at most 32 characters, counted on the type prefix plus
            // the generated suffix.
            if (uniqueId.Length > 32)
            {
                uniqueId = uniqueId.Substring(0, 32);
            }

            this.frm = Form.CreateNewForm(this.formType, uniqueId);
            
            this.frm.Width = 500;
            this.frm.Height = 393;


            if (Global.View != Global.ViewState.WEB)
            {
                // Outside the web view, the form is centred on the desktop. For example, with a
                // desktop width of 1920 and a form width of 500, Left = 960 - 250 = 710.
                this.frm.Left = (B1Connector.GetB1Connector().Application.Desktop.Width / 2)
                    - (this.frm.Width / 2);
                this.frm.Top = (B1Connector.GetB1Connector().Application.Desktop.Height / 2)
                    - (this.frm.Height / 2);
            }

            this.frm.Value = this.title;

            //Search
            var lblSearch = Label.CreateNew("isearch");
            lblSearch.Value = LanguageManager.TranslateKey("Search");
            lblSearch.Left = 5;
            lblSearch.Top = 5;
            lblSearch.Height = 14;
            lblSearch.Width = 50;
            lblSearch.LinkTo = "tsearch";
            this.frm.AddItem(lblSearch);
            var txtDefaultFocus = TextEdit.CreateNew("txtTemp");
            // This edit lies outside the visible area at -200/-200.
            txtDefaultFocus.Left = -200;
            txtDefaultFocus.Top = -200;
            this.frm.AddItem(txtDefaultFocus);

            this.txtSearch = TextEdit.CreateNew("tsearch");
            this.txtSearch.Value = this.primaryFieldValue;
            this.txtSearch.Left = lblSearch.Left + lblSearch.Width;
            this.txtSearch.Top = 5;
            this.txtSearch.Height = 14;
            this.txtSearch.Width = 200;
            this.frm.AddItem(this.txtSearch);
            if (!this.multiSelectionPossible)
            {
                // Typing triggers an incremental search only in single selection. With multi
                // selection, the search button runs the search instead.
                this.txtSearch.AddHandler_KeyDown(ModeComponent.FormModes.ALL, null, this.SearchKeyDownHandler);
            }

            var btnSearch = Button.CreateNew("bsearch");
            btnSearch.Left = this.txtSearch.Left + this.txtSearch.Width + 5;
            btnSearch.Top = 2;
            btnSearch.Height = 19;
            btnSearch.Value = LanguageManager.TranslateKey("Search");
            this.frm.AddItem(btnSearch);
            btnSearch.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, this.SearchButtonHandler);

            //Always open
            if (this.ShowAlwaysOpenCheckBox)
            {
                // The checkbox is bound to a user data source so that Checked reads a value held
                // by the form.
                var cUDS = UserDatasource.CreateNew("chkS");
                this.frm.AddUserDatasource(cUDS);
                this.chkShowWindow = CheckBox.CreateNew("chkSWindow");
                this.chkShowWindow.SetPosition(btnSearch);
                this.chkShowWindow.Left += btnSearch.Width + 5;
                this.chkShowWindow.Width = this.frm.Width - this.chkShowWindow.Left - 10;
                this.chkShowWindow.Value = LanguageManager.TranslateKey("Keep visible");
                this.chkShowWindow.DataBind = DataBind.CreateNew("chkS");
                this.frm.AddItem(this.chkShowWindow);
                this.chkShowWindow.DataBind.DataBound = true;
            }

            //Grids
            this.grid = Grid.CreateNew("grid");
            this.grid.SelectionMode = multiSelectionPossible ? Grid.SelectionModes.Auto : Grid.SelectionModes.Single;

            this.grid.Left = 5;
            this.grid.Top = lblSearch.Top + this.txtSearch.Height + 5;
            this.grid.Width = 480;
            grid.Height = 305;

            this.frm.AddItem(this.grid);

            this.grid.AddHandler_Click(ModeComponent.FormModes.ALL, null, this.GridSelectHandler);
            // Two click handlers are registered: GridSelectHandlerBefore records the clicked row's
            // prior selection state, and GridSelectHandler then applies the new selection from it.
            this.grid.AddHandler_Click(ModeComponent.FormModes.ALL, this.GridSelectHandlerBefore);
            this.grid.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, this.GridSortHandler);
            this.grid.AddHandler_DoubleClick(ModeComponent.FormModes.ALL, this.GridChooseHandler);

            //Buttons Ok + Cancel + new specify properties
            var btnOK = Button.CreateNew("ok");
            btnOK.Left = 5;
            btnOK.Top = grid.Top + grid.Height + 5;
            btnOK.Value = LanguageManager.TranslateKey("Choose");
            btnOK.Height = 19;
            this.frm.AddItem(btnOK);
            btnOK.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, this.OkButtonHandler);

            var btnCancel = Button.CreateNew("cancel");
            btnCancel.Left = btnOK.Left + btnOK.Width + 5;
            btnCancel.Top = grid.Top + grid.Height + 5;
            btnCancel.Value = LanguageManager.TranslateKey("Cancel");
            btnCancel.Height = 19;
            this.frm.AddItem(btnCancel);
            btnCancel.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, this.CancelButtonHandler);

            if (this.ChooseFromListNewButtonEvent != null)
            {
                var btnNew = Button.CreateNew("new");
                btnNew.Left = btnCancel.Left + btnCancel.Width + 5;
                btnNew.Top = grid.Top + grid.Height + 5;
                btnNew.Value = LanguageManager.TranslateKey("New");
                btnNew.Height = 19;
                this.frm.AddItem(btnNew);
                btnNew.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, this.NewButtonHandler);
            }

            //load the form to SAP
            this.frm.Load();
            // The toolbar, close handler and default button are set after Load, and the grid is
            // filled only once the form exists.
            this.frm.ShowToolbar = false;
            this.frm.AddHandler_Close(ModeComponent.FormModes.ALL, null, FormCounterHandler);
            // With the Choose button as default, Enter confirms the selected row; this is why the
            // search key handler ignores Enter.
            this.frm.DefButton = btnOK.UniqueID;
            this.DoGridQuery();



            if (!this.multiSelectionPossible)
            {
                // The search field's initial text preselects the first row that matches it, in the
                // current sort column.
                this.DoSearch(this.orderColumn, this.primaryFieldValue);
            }

            // The one-second wait runs on a background thread so that CreateForm returns without
            // waiting. Any exception while selecting the form or clicking the field is ignored.
            System.Threading.Thread t = new System.Threading.Thread(SetFocus);
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Will focus the form after 1s
        /// </summary>
        protected void SetFocus()
        {
            try
            {
                System.Threading.Thread.Sleep(1000);
                frm.Select();
                txtSearch.Click(Item.ClickType.Regular);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Will execute the query and build the datatable.
        /// </summary>
        protected void DoDataTableQuery()
        {
            // Steps run in this order: wildcards are replaced, then form placeholders, then the
            // HANA conversion, then the non-HANA ORDER BY handling. Placeholders are resolved
            // after the wildcards, so a placeholder written into the query by a search value is
            // resolved as well.
            string executeQuery = this.query.GetReplacedQuery(this.primaryFieldValue, this.orderColumn, this.orderAscend);

            //resolve place holders in query
            if (this.saveToComponent != null)
            {
                int row = -1;

                if (this.saveToComponent is SaveToMatrix)
                {
                    row = ((SaveToMatrix)this.saveToComponent).row;
                }
                else if (this.saveToComponent is SaveToGrid)
                {
                    row = ((SaveToGrid)this.saveToComponent).row;
                }

                executeQuery = this.query.ResolveItemPlaceHolders(this.saveToComponent.GetTargetItem().Form,
                    row, executeQuery);
            }

            this.ConvertToHanaIfNecessary(ref executeQuery);

            // set order in tsql because no order is specified
            if (Global.DbType != Global.DATABASE.HANA
                && System.Text.RegularExpressions.Regex.IsMatch(executeQuery, @"(SELECT)\s+(TOP)")
                && !System.Text.RegularExpressions.Regex.IsMatch(executeQuery, @"(?i)(ORDER)\s+(BY)"))
            {
                // On non-HANA databases, a SELECT TOP without ORDER BY returns an unspecified
                // subset of rows. "ORDER BY 1" (first column) is appended, and a trailing
                // semicolon is removed first, because it would otherwise end the statement before
                // the clause. For example, "SELECT TOP 50 ItemCode FROM OITM;" becomes "SELECT TOP
                // 50 ItemCode FROM OITM ORDER BY 1". The TOP test is case-sensitive, while the
                // ORDER BY test is not.
                if (System.Text.RegularExpressions.Regex.IsMatch(executeQuery, @";\s*$"))
                {
                    executeQuery = System.Text.RegularExpressions.Regex.Replace(executeQuery, @";\s*$", "");
                }
                executeQuery += " ORDER BY 1";
            }

            this.dataTable = B1Connector.GetB1Connector().GetTable(B1Connector.GetB1Connector().ExecuteReader(executeQuery));

            // set order in memory
            if (Global.DbType != Global.DATABASE.HANA && !System.Text.RegularExpressions.Regex.IsMatch(executeQuery,
                @"(?i)(ORDER)\s+(BY)"))
            {
                // Choosed and DoSearch use grid row numbers as indexes into dataTable, so both
                // must list the rows in the same order. When the query has no ORDER BY,
                // DoGridQuery appends "ORDER BY 1" and this line sorts the table by its first
                // column, which keeps the two in step. ToTable copies the rows in view order, so
                // Rows[i] follows the sorted order.
                this.dataTable.DefaultView.Sort = this.dataTable.Columns[0].ColumnName;
                this.dataTable = this.dataTable.DefaultView.ToTable();
            }

            // Fix default primary and order value
            if (String.IsNullOrEmpty(this.primaryFieldName))
            {
                // When no primary field was given, the first result column becomes both the key
                // and the sort column. A result with no columns leaves it empty, and the later
                // Columns.Contains checks then throw.
                this.primaryFieldName = this.dataTable.Columns.Count > 0 ? this.dataTable.Columns[0].ColumnName : "";
                this.orderColumn = primaryFieldName;
            }
        }


        /// <summary>
        /// Is used to query the data table.
        /// </summary>
        /// <param name="queryOut">The query object is given by reference so the child could do changes.</param>
        protected virtual void ConvertToHanaIfNecessary(ref string queryOut)
        {
            //convert
            queryOut = Hana.ConvertSqlQuery2HanaQuery(queryOut);
        }

        /// <summary>
        /// Will execute the query and fill out the grid with the given data.
        /// </summary>
        protected void DoGridQuery()
        {
            try
            {
                // The form is frozen while columns are rebuilt, and the finally block always
                // unfreezes it, even if the query or a column lookup throws.
                this.grid.Form.Freeze(true);
                string query = this.query.GetReplacedQuery(this.primaryFieldValue, this.orderColumn, this.orderAscend);

                //resolve place holders in query
                if (this.saveToComponent != null)
                {
                    int row = -1;

                    if (this.saveToComponent is SaveToMatrix)
                    {
                        row = ((SaveToMatrix)this.saveToComponent).row;
                    }
                    else if (this.saveToComponent is SaveToGrid)
                    {
                        row = ((SaveToGrid)this.saveToComponent).row;
                    }

                    query = this.query.ResolveItemPlaceHolders(this.saveToComponent.GetTargetItem().Form,
                        row, query);
                }

                // Non-HANA queries without ORDER BY are ordered by the first column, the same
                // order the in-memory sort in DoDataTableQuery produces. Here ORDER BY is appended
                // before the HANA conversion, while DoDataTableQuery appends it after.
                if (Global.DbType != Global.DATABASE.HANA && !System.Text.RegularExpressions.Regex.IsMatch(query,
                @"(?i)(ORDER)\s+(BY)"))
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(query, @";\s*$"))
                    {
                        query = System.Text.RegularExpressions.Regex.Replace(query, @";\s*$", "");
                    }
                    query += " ORDER BY 1";
                }

                this.ConvertToHanaIfNecessary(ref query);

                this.grid.ExecuteQuery(query);

                // The primary column must exist in the grid result, or this indexer access fails.
                // It is hidden unless displayPrimaryField is set, but stays available for search.
                this.grid.Columns[primaryFieldName].Visible = this.displayPrimaryField;
                foreach (GridColumn col in grid.Columns.Values)
                {
                    if (hiddenColumns.Exists(delegate(string s) { return s == col.UniqueID; }))
                    {
                        col.Visible = false;
                    }
                    // All columns are read-only. Header text is translated by column id through
                    // the configured add-on name.
                    col.Editable = false;
                    col.Value = LanguageManager.T(this.translationLanguageAddOnName, col.UniqueID);

                    // The sort arrow is shown only when the query has a direction wildcard: "v "
                    // for ascending, "^ " for descending. An empty OrderWildcard counts as
                    // contained, so the arrow then always appears.
                    if (col.UniqueID == orderColumn && this.query.Query.Contains(this.query.OrderWildcard))
                    {
                        col.Value = this.orderAscend ? "v " + col.Value : "^ " + col.Value;
                    }
                }
                this.grid.AutoResizeColumns();


                // Form settings for the grid are enabled only when a custom form type is used.
                if (this.frm.Type != defaultFormType)
                {
                    var form = B1Connector.GetB1Connector().Application.Forms.Item(this.frm.UniqueID);
                    var sett = form.Settings;
                    sett.MatrixUID = this.grid.UniqueID;
                    sett.Enabled = true;
                }
            }
            finally
            {
                this.grid.Form.Freeze(false);
            }


        }

        /// <summary>
        /// Updates the grid with new data
        /// </summary>
        protected void QueryChanged()
        {
            // Both the table and the grid are reloaded together, so their row order stays aligned.
            // When no form is open, nothing runs and the cached table stays as it is.
            if (this.formCounter > 0)
            {
                DoDataTableQuery();
                DoGridQuery();
            }
        }

        /// <summary>
        /// Is to be used when the values are within the table. Across mode no data query will be executed during this method call.   
        /// </summary>
        /// <param name="valueToCheck">The value to check.</param>
        /// <param name="notfiyListeners">Will notify all listeners if axisting.</param>
        /// <param name="gridRow">The data row.</param>
        /// <returns>True, if the value exists in the set, false otherwise.</returns>
        internal bool Exists(string valueToCheck, bool notfiyListeners, int gridRow)
        {
            // gridRow is set here so that SaveBackToComponent and NotifyListeners use this row.
            // This overload always calls Exists with correctValue false.
            this.gridRow = gridRow;
            return this.Exists(valueToCheck, false, notfiyListeners);
        }

        /// <summary>
        /// Is to be used when the values are within the table. Across mode no data query will be executed during this method call.   
        /// </summary>
        /// <param name="valueToCheck">The value to check.</param>
        /// <param name="correctValue">A case-insensitive match is saved back with the correct spelling.</param>
        /// <param name="notfiyListeners">Will notify all listeners if axisting.</param>
        /// <returns>True, if the value exists in the set, false otherwise.</returns>
        internal bool Exists(string valueToCheck, bool correctValue, bool notfiyListeners)
        {
            // The table is queried only when none exists yet. Later calls reuse the rows of the
            // last query, so changed form data reaches them only after CreateForm, sorting or
            // QueryChanged runs DoDataTableQuery again.
            if (this.dataTable == null)
            {
                DoDataTableQuery();
            }


            // An empty value never counts as existing, but the table is still loaded first.
            if (valueToCheck == "")
            {
                return false;
            }

            if (!this.dataTable.Columns.Contains(primaryFieldName))
            {
                throw new Exception("The data table does not contain a fieldname: " + primaryFieldName);
            }

            // The exact and the case-insensitive tests run in the same pass, so the first row that
            // matches either way wins. For example, with rows "abc" then "ABC" and input "ABC",
            // correctValue true picks "abc" and saves it back.
            foreach (DataRow row in this.dataTable.Rows)
            {
                if (row[this.primaryFieldName].ToString() == valueToCheck)
                {
                    if (notfiyListeners)
                    {
                        List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
                        
                        Dictionary<string, string> values = new Dictionary<string, string>();
                        foreach (System.Data.DataColumn col in this.dataTable.Columns)
                        {
                            values.Add(col.ColumnName, row[col.ColumnName].ToString());
                        }
                        result.Add(values);

                        NotifyListeners(row[this.primaryFieldName].ToString(), result);
                    }
                    return true;
                }
                if (correctValue)
                {
                    if (row[this.primaryFieldName].ToString().ToLower() == valueToCheck.ToLower())
                    {
                        // The corrected spelling is written to the target before listeners are
                        // notified, so handlers already see the stored value.
                        this.SaveBackToComponent(row[this.primaryFieldName].ToString());

                        List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();

                        Dictionary<string, string> values = new Dictionary<string, string>();
                        foreach (System.Data.DataColumn col in this.dataTable.Columns)
                        {
                            values.Add(col.ColumnName, row[col.ColumnName].ToString());
                        }
                        
                        result.Add(values);

                        NotifyListeners(row[this.primaryFieldName].ToString(), result);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This will search the datatable for the value and will set the search results.
        /// </summary>
        protected void DoSearch(string columnUniqueId, string value)
        {
            if (this.dataTable == null)
            {
                DoDataTableQuery();
            }

            // An empty search selects the first row, when there is one, and adds it to the current
            // selection without clearing it.
            if (value == "")
            {
                if (this.grid.Rows.Count > 0)
                {
                    this.grid.SelectedRows.Add(0);
                }
                return;
            }

            if (!this.dataTable.Columns.Contains(columnUniqueId))
            {
                throw new Exception("The data table does not contain a fieldname: " + columnUniqueId);
            }

            // The text is escaped so that regex characters in the input are matched literally.
            // Escaping turns '*' into "\*", which is then changed back into ".*". For example,
            // "A*1" matches against "^A.*1", case-insensitive and anchored at the start.
            value = System.Text.RegularExpressions.Regex.Escape(value);
            value = value.Replace(@"\*", ".*");

            int i = 0;
            grid.SelectedRows.Clear();
            foreach (DataRow row in this.dataTable.Rows)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(row[columnUniqueId].ToString(), "^" + value,
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    grid.SelectedRows.Add(i);

                    // Single selection keeps only the first matching row. Multi selection marks
                    // every row whose value starts with the text.
                    if (!this.multiSelectionPossible)
                    {
                        break;
                    }
                }
                i++;
            }

            // Only one element should be selected
            if (this.grid.Rows.Count > 0 && this.grid.SelectedRows.Count == 0)
            {
                // When nothing matched, the first row is selected, so a single-select list always
                // has a row to choose.
                this.grid.SelectedRows.Add(0);
            }
        }

        /// <summary>
        /// Choose the selected value and returns information thereof.
        /// </summary>
        /// <returns></returns>
        protected bool Choosed()
        {
            if (grid.SelectedRows.Count == 0)
                return false;

            System.Collections.Generic.List<int> selectedIdx = new List<int>();
            for (int i = 0; i < grid.SelectedRows.Count; i++)
            {
                selectedIdx.Add(grid.SelectedRows.RowIndex(i, Grid.SelectedGridRows.OrderTypes.RowOrder));
            }
            return Choosed(selectedIdx.ToArray());
        }

        /// <summary>
        /// Choose the specified records and returns information thereof.
        /// </summary>
        /// <param name="selectedRows"></param>
        /// <returns></returns>
        protected bool Choosed(int[] selectedRows)
        {
            // An empty table counts as a successful choice. Nothing is saved and no listener is
            // called, and the caller closes the form as usual.
            if (dataTable.Rows.Count == 0)
                return true;

            //create result
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
            foreach (int selectedRow in selectedRows)
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (System.Data.DataColumn col in this.dataTable.Columns)
                {
                    values.Add(col.ColumnName, dataTable.Rows[selectedRow][col.ColumnName].ToString());
                }
                result.Add(values);
            }
            // The key written to the target comes from the first index in selectedRows. Choosed()
            // fills that array in grid row order, so it is the topmost selected row, while
            // listeners receive every selected row.
            string primaryValue = this.dataTable.Rows[selectedRows[0]][primaryFieldName].ToString();

            // The value is saved before listeners run, so they see the target already filled.
            SaveBackToComponent(primaryValue);
            NotifyListeners(primaryValue, result);

            return true;
        }

        /// <summary>
        /// Tries to save the given value to the adjusted component.
        /// </summary>
        /// <param name="value">The value to save.</param>
        protected void SaveBackToComponent(string value)
        {
            if (saveToComponent != null)
            {
                try
                {
                    // gridRow is the row index set by ShowInstance or Exists; SaveValue ignores it
                    // for text edits. Save failures are swallowed, so listeners are still
                    // notified.
                    saveToComponent.SaveValue(gridRow, value);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Notifies all listeners.
        /// </summary>
        /// <param name="primaryValue"></param>
        /// <param name="result"></param>
        protected void NotifyListeners(string primaryValue, List<Dictionary<string, string>> result)
        {
            if (this.ChooseFromListEvent != null)
            {
                try
                {
                    // A listener exception is only logged, so the caller still closes the form and
                    // keeps its normal flow.
                    this.ChooseFromListEvent(new ChooseFromListEvent(this, primaryValue, result,
                    this.saveToComponent != null ? this.saveToComponent.GetTargetItem() : null, gridRow));
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("CFL: Target form closed? Message: " + ex.Message, Debug.DebugLevel.Exception);
                }
            }
        }

        /// <summary>
        /// Selects the row, when the up or down event is pressed.
        /// </summary>
        /// <param name="keyCode">By which keyboard button should the grid redraw the selected position, 38 = arrow up, 40 = arrow down.</param>
        protected void SelectGridByKeyEvent(int keyCode)
        {
            if (!this.multiSelectionPossible && this.grid.SelectedRows.Count > 0)
            {
                // Arrow keys move the single selection one row: 38 is up, 40 is down. The move
                // stops at the first and last row, and does nothing in multi selection or when no
                // row is selected.
                if (keyCode == 38)
                {
                    //38 arrow up
                    int idx = this.grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder);
                    if (idx > 0)
                    {
                        this.grid.SelectedRows.Add(idx - 1);
                    }
                }
                else if (keyCode == 40)
                {
                    //40 arrow down
                    int idx = this.grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder);
                    if (idx < this.grid.Rows.Count - 1)
                    {
                        this.grid.SelectedRows.Add(idx + 1);
                    }
                }
            }
        }

        /// <summary>
        /// This method will reload the cfl data, if it is currently displayed.
        /// </summary>
        public void UpdateContent()
        {
            QueryChanged();
        }



        /// <summary>
        /// This method will pick the entry with the specified key, if the cfl is currently displayed.
        /// </summary>
        /// <param name="key"></param>
        public void ChooseEntry(string key)
        {
            if (this.formCounter > 0)
            {
                if (dataTable != null && !string.IsNullOrEmpty(key))
                {
                    if (!this.dataTable.Columns.Contains(primaryFieldName))
                    {
                        throw new Exception("The data table does not contain a fieldname: " + primaryFieldName);
                    }

                    int idx = 0;
                    foreach (DataRow row in this.dataTable.Rows)
                    {
                        // The key is compared case-insensitively. This works only while the form
                        // is open and the table is loaded; an empty key does nothing.
                        if (row[this.primaryFieldName].ToString().ToLower() == key.ToLower())
                        {
                            bool selected = this.Choosed(new int[] { idx });
                            if (!selected)
                            {
                                StatusBar.WriteError("Please choose a valid value to continue.");
                            }
                            else if (this.chkShowWindow == null || !this.chkShowWindow.Checked)
                            {
                                // The form closes after the choice unless "Keep visible" exists
                                // and is checked.
                                this.frm.Close();
                            }
                        }
                        idx++;
                    }
                }
            }
        }


        #region Handlers


        /// <summary>
        /// Default ok handler of the form.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void OkButtonHandler(ItemEvent e)
        {
            // An empty selection is refused with a status message, and the form stays open.
            var ok = this.Choosed();
            if (!ok)
            {
                StatusBar.WriteError("Please choose a valid value to continue.");
                return;
            }

            // A form without the "Keep visible" box always closes after a successful choice.
            if (this.chkShowWindow == null || !this.chkShowWindow.Checked)
            {
                e.Form.Close();
            }
        }

        /// <summary>
        /// Default cancel handler of the form
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void CancelButtonHandler(ItemEvent e)
        {
            e.Form.Close();
        }

        /// <summary>
        /// Default new button handler of the form
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void NewButtonHandler(ItemEvent e)
        {
            if (this.ChooseFromListNewButtonEvent != null)
            {
                ChooseFromListNewButtonEvent e01 = new ChooseFromListNewButtonEvent(this);
                this.ChooseFromListNewButtonEvent(e01);
            }
        }

        /// <summary>
        /// This handler will set the select behavior for multi-rows
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void GridSelectHandlerBefore(Click e)
        {
            if (e.Row >= 0 && this.grid.Rows.Count > 0 && this.multiSelectionPossible)
            {
                // selectRow records the inverse of the row's state before the click. A Ctrl-click
                // then adds an unselected row or removes a selected one.
                selectRow = !this.grid.Rows.IsSelected(e.Row);
            }
        }

        /// <summary>
        /// Default selec the row handler of the grid.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void GridSelectHandler(Click e)
        {
            if (e.Row >= 0 && this.grid.Rows.Count > 0)
            {
                if (this.multiSelectionPossible)
                {
                    // multiple values can be selected
                    bool ctrl = ChooseFromList.GetKeyState(0x11) < 0;
                    bool shift = ChooseFromList.GetKeyState(0x10) < 0;

                    if (ctrl)
                    {
                        if (selectRow)
                        {
                            this.grid.SelectedRows.Add(e.Row);
                        }
                        else
                        {
                            this.grid.SelectedRows.Remove(e.Row);
                        }
                    }
                    else
                    {
                        if (shift)
                        {
                            // The Shift anchor is the lowest selected row, not the last one
                            // clicked. For example, with rows 2 and 5 selected, a Shift-click on 8
                            // selects 2 to 8; with nothing selected the anchor is row 0.
                            int lastIdx = this.grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder);
                            if (lastIdx < 0)
                            {
                                lastIdx = 0;
                            }
                            int rowStartIdx = Math.Min(lastIdx, e.Row);
                            int rowEndIdx = Math.Max(lastIdx, e.Row);

                            this.grid.SelectedRows.Clear();
                            for (int i = rowStartIdx; i <= rowEndIdx; i++)
                                this.grid.SelectedRows.Add(i);
                        }
                        else
                        {
                            this.grid.SelectedRows.Clear();
                            this.grid.SelectedRows.Add(e.Row);
                        }
                    }
                }
                else
                {
                    this.grid.SelectedRows.Clear();
                    this.grid.SelectedRows.Add(e.Row);
                }
            }
        }

        /// <summary>
        /// Default grid sort handler - Changes data by clicking in the column header.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void GridSortHandler(ItemPressed e)
        {
            // Only a header press sorts: row -1 outside the row-header column.
            if (e.Row == -1 && e.ColUID != "RowsHeader")
            {
                // A press on the current column reverses the direction. A new column keeps the
                // current direction, so after descending on A, a press on B sorts B descending.
                if (this.orderColumn == e.ColUID)
                {
                    this.orderAscend = !this.orderAscend;
                }
                this.orderColumn = e.ColUID;

                // The table is requeried as well as the grid, so indexes used by Choosed still
                // point at the same rows.
                this.DoDataTableQuery();
                this.DoGridQuery();
            }
        }

        /// <summary>
        /// Default grid choose handler.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void GridChooseHandler(DoubleClick e)
        {
            var ok = this.Choosed();
            if (!ok)
            {
                StatusBar.WriteError("Please choose a valid value to continue.");
                return;
            }

            if (this.chkShowWindow == null || !this.chkShowWindow.Checked)
            {
                this.frm.Close();
            }
        }

        /// <summary>
        /// Default search handler.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void SearchKeyDownHandler(KeyDown e)
        {
            // The search is not rerun for the arrow keys or Enter, because a rerun would reset the
            // selection to the first match. Those keys move the selection or confirm it instead.
            if (!String.IsNullOrEmpty(this.txtSearch.Value) && e.CharPressed != 38 && e.CharPressed != 40
                    && e.CharPressed != 13)
            {
                DoSearch(this.orderColumn, this.txtSearch.Value);
            }

            //Select with key event
            SelectGridByKeyEvent((int)e.CharPressed);
        }

        /// <summary>
        /// Default search handler.
        /// </summary>
        /// <param name="e">The reference.</param>
        protected void SearchButtonHandler(ItemEvent e)
        {
            // An empty search field leaves the current selection unchanged.
            if (!String.IsNullOrEmpty(this.txtSearch.Value))
            {
                DoSearch(this.orderColumn, this.txtSearch.Value);
            }
        }

        #endregion

        #region ..



        #endregion

        #region Public Properties
        /// <summary>
        /// Set and Get additional data
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Changes the cfl form title.
        /// </summary>
        public string Title
        {
            set
            {
                this.title = value;
            }
            get
            {
                return this.title;
            }
        }

        /// <summary>
        /// Changes the cfl form type.
        /// </summary>
        public string FormType
        {
            set
            {
                this.formType = value;
            }
            get
            {
                return this.formType;
            }
        }

        /// <summary>
        /// The attribute returns the form counter. Two or more forms of the same definition should not be open at the same time.
        /// </summary>
        internal int InstanceCount
        {
            get
            {
                return this.formCounter;
            }
        }

        /// <summary>
        /// Contains a reference to the search textbox
        /// </summary>
        internal TextEdit SearchField
        {
            get
            {
                return this.txtSearch;
            }
        }



        /// <summary>
        /// Gets or sets whether the cfl should be closed in search mode
        /// </summary>
        public bool DeactivatedInSearchMode
        {
            get
            {
                return closedInSearchMode;
            }
            set
            {
                this.closedInSearchMode = value;
            }
        }


        /// <summary>
        /// Gets or sets whether the 'Keep visible' checkbox should be always shown.
        /// </summary>
        public bool ShowAlwaysOpenCheckBox
        {
            get
            {
                return this.showAlwaysOpenCheckBox;
            }
            set
            {
                this.showAlwaysOpenCheckBox = value;
            }
        }

        /// <summary>
        /// Gets or sets whether a single result row is chosen without showing the cfl.
        /// </summary>
        public bool AutoSelectIfOnlyOneValue
        {
            get
            {
                return autoSelectIfOnlyOneValue;
            }
            set
            {
                this.autoSelectIfOnlyOneValue = value;
            }
        }

        /// <summary>
        /// Contains a reference to the managed language 
        /// </summary>
        public string TranslationLanguageAddOnName
        {
            set
            {
                translationLanguageAddOnName = value;
            }
            get
            {
                return translationLanguageAddOnName;
            }
        }

        /// <summary>
        /// Contains a reference to a primary field name
        /// </summary>
        public string PrimaryFieldName
        {
            get
            {
                return this.primaryFieldName;
            }
        }

        /// <summary>
        /// Gets or sets the order column for sorting.
        /// </summary>
        public string OrderColumn
        {
            set
            {
                // Setting the column that is already current reverses the direction, like a header
                // press; setting another column keeps the direction.
                if (this.orderColumn == value)
                {
                    this.orderAscend = !this.orderAscend;
                }
                this.orderColumn = value;

                QueryChanged();
            }
            get
            {
                return this.orderColumn;
            }
        }

        /// <summary>
        /// Gets or sets whether the order should be ascending.
        /// </summary>
        public bool OrderAscend
        {
            set
            {
                this.orderAscend = value;

                QueryChanged();
            }
            get
            {
                return this.orderAscend;
            }
        }

        /// <summary>
        /// Gets or sets the query object.
        /// </summary>
        public SQLQuery Query
        {
            set
            {
                this.query = value;
                QueryChanged();
            }
            get
            {
                return this.query;
            }
        }

        /// <summary>
        /// Columns to be hidden in the grid view
        /// </summary>
        public List<string> HiddenColumns
        {
            set
            {
                hiddenColumns = value;
            }
            get
            {
                return hiddenColumns;
            }
        }


        #endregion

        #region Public methods
        /// <summary>
        /// Close the CFL Dialog if it's open
        /// </summary>
        public void Close()
        {
            // Closing goes through the form's close event, which lowers the instance count in
            // FormCounterHandler.
            if(this.frm != null)
            {
                this.frm.Close();
            }
        }
        #endregion
    }
}
