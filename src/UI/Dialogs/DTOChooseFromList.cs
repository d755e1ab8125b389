using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using BelreLio.DI;
using BelreLio.DI.UserTables;

using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.Messaging;

using BelreLio.UI.Components;
using System.Text.RegularExpressions;

namespace BelreLio.UI.Dialogs
{
    /// <summary>
    /// Pick list over a user table. ShowInstance searches through the DAO, then opens a grid where
    /// the user picks rows. The chosen DTOs are reported through ChooseFromListEvent.
    /// </summary>
    public class DTOChooseFromList
    {
        public delegate void DTOChooseFromListHandler(DTOChooseFromListEvent e);
        public event DTOChooseFromListHandler ChooseFromListEvent;
        /// <summary>
        /// Title of the form.
        /// Can be changed anytime to any value.
        /// </summary>
        protected string title = "Choose from list";

        /// <summary>
        /// Query to fill the grid and the memory table.
        /// Must be dynamic (Global.DbType) and with parameter for the order by.
        /// </summary>
        protected string query = "";

        /// <summary>
        /// Column to be ordered by.
        /// </summary>
        protected string orderColumn = "Code";

        /// <summary>
        /// True if the column shall be ascending ordered.
        /// </summary>
        protected bool orderAscend = true;

        /// <summary>
        /// Whether multiple selections are possible or if it is mononously selection.
        /// </summary>
        protected bool multiSelectionPossible;

        /// <summary>
        /// Contains the currently open ChooseFromList windows.
        /// Open just one window at the given time.
        /// </summary>
        protected int formCounter = 0;

        /// <summary>
        /// DAO/DTO with the set fieldnames
        /// </summary>
        protected IDAO dao=null;

        /// <summary>
        /// DTO List of search result.
        /// </summary>
        protected List<IDTO> dtoList=null;

        /// <summary>
        /// Form
        /// </summary>
        protected Form frm;

        /// <summary>
        /// Grid
        /// </summary>
        protected Grid grid;
        protected int gridRow = 0;

        /// <summary>
        /// Text to search
        /// </summary>
        protected TextEdit txtSearch;

        /// <summary>
        /// Whether or not to show the chooser after selection. 
        /// (Useful when chosing multiple times after another.)
        /// </summary>
        protected CheckBox chkShowWindow;

        /// <summary>
        /// DataTable
        /// </summary>
        protected System.Data.DataTable dataTable = null;

        protected List<string> fieldsToShow = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="multiSelectionPossible">Multiple selection possible</param>
        public DTOChooseFromList(bool multiSelectionPossible)
        {
            this.multiSelectionPossible = multiSelectionPossible;
        }



        /// <summary>
        /// Shows instance.
        /// </summary>
        /// <param name="dto">DTO with unchecked values to search for.</param>
        /// <param name="fieldsToSearchFor">Fieldnames which should be filled by the user.
        /// If there are other fields filled, these values shall be ignored.</param>
        /// <returns>If true, then ChooseFromListEvent will be fired.</returns>
        public bool ShowInstance(IDTOUserTable dto, List<string> fieldsToSearchFor)
        {
            return ShowInstance(dto, fieldsToSearchFor, null);
        }



        /// <summary>
        /// Shows the current instance to select from dtoList.
        /// </summary>
        /// <param name="dto">DTO with unchecked values to search for.</param>
        /// <param name="fieldsToSearchFor">Fieldnames which should be filled by the user.
        /// If there are other fields filled, these values shall be ignored.</param>
        /// <param name="fieldsToShow">Fieldnames which should be shown. If this is null or empty, all the fields are shown.</param>
        public bool ShowInstance(IDTOUserTable dto, List<string> fieldsToSearchFor, List<string> fieldsToShow)
        {
            // formCounter is decremented by FormCounterHandler on form close. While it is above
            // zero, further calls return false without searching.
            if (formCounter > 0)
                return false; //Already open...
            this.fieldsToShow = fieldsToShow;
            // An empty list is treated like null, so every grid column stays visible.
            if (this.fieldsToShow != null && this.fieldsToShow.Count == 0)
                this.fieldsToShow = null;

            dao = dto.DAO;
            dtoList = dao.Search(fieldsToSearchFor);
            // With zero or one hit no form is built. Listeners get the list at once, which may be
            // empty, and the call returns false.
            if (dtoList.Count <= 1)
            { //Only one element in list. No need to show form - just fire event...
                NotifyListeners(dtoList);
                return false;
            }

            query = "SELECT \"Code\"";

            string whereStatement = "WHERE ";
            // Public and non-public instance properties are read, but only ToPersist ones take
            // part. DeletedF is kept out of the columns but still used in the WHERE clause below.
            foreach (PropertyInfo p in dto.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string name = (dto.DAO as DAOUserTable).GetFieldnameFromProperty(p);
                if (IsToPersist(p))
                {
                    if (name != "DeletedF")
                        query += ", \"U_" + name + "\" AS \"" + name + "\"";

                    // With fieldsToSearchFor null, every persisted field holding a value filters.
                    // Otherwise only the listed names do.
                    if (fieldsToSearchFor != null && !fieldsToSearchFor.Exists(delegate(string s) { return s == name; }))
                        continue; //field is not a serchfield

                    //Build up where condition..
                    object val = p.GetValue(dao.DTO, null);
                    string value = (val == null) ? "" : val.ToString();
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (whereStatement != "WHERE ") whereStatement += " AND ";
                        // Quotes are doubled and '*' becomes the SQL wildcard. Example: field Name
                        // with value "O'Br*" gives "U_Name" LIKE 'O''Br%'.
                        whereStatement += "\"U_" + name + "\" LIKE '" + value.Replace("'", "''").Replace("*", "%") + "'";
                    }
                }
            }

            // Rows flagged as deleted are always excluded, with or without other conditions.
            if (whereStatement == "WHERE ") whereStatement = "WHERE \"U_DeletedF\" <> 'Y'";
            else whereStatement += " AND \"U_DeletedF\" <> 'Y'";
            // Example: table MyTab, one filter on Name gives SELECT "Code", "U_Name" AS "Name"
            // FROM "@MyTab" WHERE "U_Name" LIKE 'A%' AND "U_DeletedF" <> 'Y' ORDER BY
            // [%ordercolumn] [%order].
            query += " FROM \"@" + GetTableName(dao.DTO) + "\" " + whereStatement + " ORDER BY [%ordercolumn] [%order]";

            CreateForm();
            formCounter++;

            return true;
        }


        private bool IsToPersist(PropertyInfo p)
        {
            return (Attribute.GetCustomAttributes(p, typeof(ToPersist), true)).Length > 0;
        }



        /// <summary>
        /// Returns the tablename regading: Instance.GetType().
        /// </summary>
        /// <param name="dto">the DTO</param>
        /// <returns>The Tablename.</returns>
        private String GetTableName(IDTO dto)
        {
            string tableName = "";
            // Without a Tablename attribute, the simple type name is used. Example: "Ns.Sub.MyTab"
            // gives "MyTab". A name with no dot is kept whole.
            Attribute[] c = Attribute.GetCustomAttributes(dto.GetType(), typeof(Tablename), true);
            if (c.Length > 0)
                tableName = ((Tablename)c[0]).Value;
            else
            {
                tableName = dto.GetType().ToString();
                try
                {
                    tableName = tableName.Substring(tableName.LastIndexOf('.') + 1);
                }
                catch { };
            }

            return tableName;
        }

        
        /// <summary>
        /// Only "%ordercolumn" is replaced, so its brackets remain, while "[%order]" is replaced
        /// with its brackets. Example: Code, ascending gives ORDER BY [Code] ASC.
        /// </summary>
        protected string GetReplacedQuery()
        {
            return query
                    .Replace("%ordercolumn", orderColumn)
                    .Replace("[%order]", (orderAscend) ? "ASC" : "DESC");
        }

        /// <summary>
        /// Builds the items, loads the form, then fills both the data table and the grid from the
        /// same query.
        /// </summary>
        protected void CreateForm()
        {
            frm = Form.CreateNewForm("COR_FRM_DTOChsFrmList", "COR_FRM_DTOCFL_" + Utils.UniqueStringGenerator.Next());
            
            frm.Width = 500;
            frm.Height = 400-7;
            if (Global.View != Global.ViewState.WEB)
            {
                SAPbouiCOM.Desktop d = B1Connector.GetB1Connector().Application.Desktop;
                // Centres the form on the client desktop. Example: desktop width 1280 gives Left =
                // 640 - 250 = 390. The web view skips this.
                frm.Left = d.Width / 2 - frm.Width / 2;
                frm.Top = d.Height / 2 - frm.Height / 2;
            }
            frm.Value = title;

            #region Search textfield related .....
            Label l = Label.CreateNew("isearch");
            l.Value = Language.LanguageManager.TranslateKey("Search");
            l.Left = 5;
            l.Top = 5;
            l.Height = 14;
            l.Width = 50;
            l.LinkTo = "tsearch";
            frm.AddItem(l);

            txtSearch = TextEdit.CreateNew("tsearch");
            txtSearch.Value = "";
            txtSearch.Left = l.Left + l.Width;
            txtSearch.Top = 5;
            txtSearch.Height = 14;
            txtSearch.Width = 200;
            frm.AddItem(txtSearch);

            if (!multiSelectionPossible)
            { //Don't do the search onChange, because ".ish" entries (eg. Debitor with
              //many debitors on that object but just one per sencond pressed button).
              //Otherwise there would be an queryTooFast exception in SAP.
                txtSearch.AddHandler_KeyDown(ModeComponent.FormModes.ALL, null, new KeyDownEventHandler(SearchKeyDownHandler));
            }

            Button btnSearch = Button.CreateNew("bsearch");
            btnSearch.Left = txtSearch.Left + txtSearch.Width + 5;
            btnSearch.Top = 2;
            btnSearch.Height = 19;
            btnSearch.Value = Language.LanguageManager.TranslateKey("Search");
            frm.AddItem(btnSearch);
            btnSearch.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, new ItemPressedEventHandler(SearchButtonHandler));

            //chack box
            UserDatasource u = UserDatasource.CreateNew("chkS");
            // The user datasource is added to the form before the checkbox binds to "chkS".
            // Binding is switched on only after the checkbox is added.
            frm.AddUserDatasource(u);
            chkShowWindow = BelreLio.UI.Components.CheckBox.CreateNew("chkSWindow");
            chkShowWindow.SetPosition(btnSearch);
            chkShowWindow.Left += btnSearch.Width + 5;
            chkShowWindow.Width = frm.Width - chkShowWindow.Left - 10;
            chkShowWindow.Value = Language.LanguageManager.TranslateKey("Keep visible");
            chkShowWindow.DataBind = DataBind.CreateNew("chkS");
            frm.AddItem(chkShowWindow);
            chkShowWindow.DataBind.DataBound = true;
            #endregion

            /**
             * Grid related
             * */

            grid = Grid.CreateNew("grid");
            // ROWS allows several selected rows, ROW only one.
            grid.SelectionMode = (multiSelectionPossible) ?
                Grid.SelectionModes.Auto : Grid.SelectionModes.Single;
            grid.Left = 5;
            // Grid top = 5 + 14 + 5 = 24, just under the search line.
            grid.Top = l.Top + txtSearch.Height + 5;
            grid.Width = 480;
            grid.Height = 305;
            frm.AddItem(grid);
            grid.AddHandler_Click(ModeComponent.FormModes.ALL, null, new ClickEventHandler(GridSelectHandler));
            grid.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, new ItemPressedEventHandler(GridSortHandler));
            grid.AddHandler_DoubleClick(ModeComponent.FormModes.ALL, null, new DoubleClickEventHandler(GridChooseHandler));

            Button btnOk = Button.CreateNew("ok");
            btnOk.Left = 5;
            btnOk.Top = grid.Top + grid.Height + 5;
            btnOk.Value = Language.LanguageManager.TranslateKey("Choose");
            btnOk.Height = 19;
            frm.AddItem(btnOk);
            btnOk.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, new ItemPressedEventHandler(OkButtonHandler));

            Button btnCancel = Button.CreateNew("cancel");
            btnCancel.Left = btnOk.Left + btnOk.Width + 5;
            btnCancel.Top = grid.Top + grid.Height + 5;
            btnCancel.Value = Language.LanguageManager.TranslateKey("Cancel");
            btnCancel.Height = 19;
            frm.AddItem(btnCancel);
            btnCancel.AddHandler_ItemPressed(ModeComponent.FormModes.ALL, new ItemPressedEventHandler(CancelButtonHandler));

            frm.Load();
            frm.ShowToolbar = false;
            frm.AddHandler_Close(ModeComponent.FormModes.ALL, FormCounterHandler);
            frm.DefButton = btnOk.UniqueID;

            
            // Both queries share GetReplacedQuery, so grid row i matches dataTable row i. DoSearch
            // and Choosed rely on this alignment.
            DoDataTableQuery();
            DoGridQuery();
        }



        protected void DoDataTableQuery()
        {
            string query = GetReplacedQuery();
            if (Global.DbType == Global.DATABASE.HANA)
                query = Utils.Hana.ConvertSqlQuery2HanaQuery(query);
            dataTable = B1Connector.GetB1Connector().GetTable(B1Connector.GetB1Connector().ExecuteReader(query));
        }



        protected void DoGridQuery()
        {
            try
            {
                // The finally block unfreezes the form even when the query or the column setup
                // throws.
                grid.Form.Freeze(true);
                #region Grid query
                string nQuery = GetReplacedQuery();
                if (Global.DbType == Global.DATABASE.HANA)
                    nQuery = Utils.Hana.ConvertSqlQuery2HanaQuery(nQuery);
                grid.ExecuteQuery(nQuery);
                #endregion

                #region Make all grid columns non editable - set chords for sorted column and show only allowed columns
                foreach (GridColumn t in grid.Columns.Values)
                {
                    // Column IDs are the SELECT aliases ("Code" and the field names), so
                    // fieldsToShow must use those names.
                    if (fieldsToShow != null)
                        t.Visible = fieldsToShow.Contains(t.UniqueID);

                    //Within search windows no editing functionality should be allowed.
                    t.Editable = false;
                    //Title.
                    if (t.UniqueID == orderColumn)
                        t.Value = (orderAscend) ? "v " + t.UniqueID : "^ " + t.UniqueID;

                }
                #endregion

                grid.AutoResizeColumns();
            }
            finally
            {
                grid.Form.Freeze(false);
            }
        }



        /// <summary>
        /// Selects grid rows whose value in the given column starts with the search text. The match
        /// ignores case, and '*' acts as a wildcard. An empty value selects only the first row. A
        /// missing column throws.
        /// </summary>
        protected void DoSearch(string columnUniqueId, string value)
        {
            if (dataTable == null)
                DoDataTableQuery();

            if (value == "")
            { //select first
                if (grid.Rows.Count > 0)
                    grid.SelectedRows.Add(0);
                return;
            }

            if (!dataTable.Columns.Contains(columnUniqueId))
                throw new Exception("The data table does not contain a fieldname: " + columnUniqueId);

            value = Regex.Escape(value);
            // Regex.Escape turns '*' into "\*", which is turned back into ".*". Example: "a*b"
            // becomes the pattern "^a.*b".
            value = value.Replace("\\*", ".*"); //reset escape characters for eventual wildcards.

            grid.SelectedRows.Clear();
            int rows = 0;
            // The rows counter indexes the grid by dataTable position. In single selection the
            // loop stops at the first match.
            foreach (DataRow row in dataTable.Rows)
            {
                if (Regex.IsMatch(row[columnUniqueId].ToString(), "^" + value, RegexOptions.IgnoreCase))
                {
                    grid.SelectedRows.Add(rows);
                    if (!multiSelectionPossible)
                        break;
                }
                rows++;
            }

            // If nothing matched, the first row is selected so a row stays selected.
            if (grid.Rows.Count > 0 && grid.SelectedRows.Count == 0)
                grid.SelectedRows.Add(0);
        }



        /// <summary>
        /// Single selection only: code 38 moves the selection one row up and 40 one row down,
        /// stopping at the first and last row.
        /// </summary>
        protected void SelectGridByKeyEvent(int keyCode)
        {
            if (!multiSelectionPossible && grid.SelectedRows.Count > 0)
            {
                if (keyCode == 38)
                {
                    int rowIdx = grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder);
                    if (rowIdx > 0)
                        grid.SelectedRows.Add(rowIdx - 1);
                }
                else if (keyCode == 40)
                {
                    int rowIdx = grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder);
                    if (rowIdx < grid.Rows.Count - 1)
                        grid.SelectedRows.Add(rowIdx + 1);
                }
            }
        }



        /// <summary>
        /// Notifies the listeners with the DTOs selected in the grid.
        /// </summary>
        /// <returns>True if a value is chosen., otherwise false.</returns>
        protected bool Choosed()
        {
            // False when no row is selected; the callers then write an error to the status bar.
            if (grid.SelectedRows.Count == 0)
                return false;

            // With no data rows it returns true without notifying listeners.
            if (dataTable.Rows.Count == 0) //empty table but one "" row
                return true;

            List<int> gridRows = new List<int>();
            for (int i = 0; i < grid.SelectedRows.Count; i++)
                gridRows.Add(grid.SelectedRows.RowIndex(i, Grid.SelectedGridRows.OrderTypes.RowOrder));

            //Search for the selected elements in the DTOList - which shall be returned...
            List<IDTO> selectedDTOs = new List<IDTO>();
            foreach (int i in gridRows)
            {
                // Each selected row is mapped to its Code, then to every DTO in dtoList with that
                // code. A code with no DTO adds nothing.
                string code = dataTable.Rows[i]["Code"].ToString();
                foreach (IDTO o in dtoList)
                {
                    if (GetCode(o) == code)
                        selectedDTOs.Add(o);
                }
            }
            NotifyListeners(selectedDTOs);

            return true;
        }



        /// <summary>
        /// Returns "" when the DTO has no property named Code.
        /// </summary>
        protected string GetCode(IDTO dto)
        {
            foreach (PropertyInfo p in dto.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (p.Name == "Code")
                    return p.GetValue(dto, null).ToString();
            }
            return "";
        }



        protected void NotifyListeners(List<IDTO> selectedDTOs)
        {
            if (ChooseFromListEvent != null)
            {
                try
                {
                    // Listeners get the chosen DTOs and the full search result.
                    ChooseFromListEvent(new DTOChooseFromListEvent(this, selectedDTOs, dtoList));
                }
                catch (Exception ex)
                {
                    // Handler exceptions are logged and not rethrown, so the pick list stays
                    // usable.
                    Debug.WriteMessage("CFL: Target form closed? Message: " + ex.Message, Debug.DebugLevel.Exception);
                }
            }
        }
        
        /**
         * Form event handlers
         * */
        protected static void GlobalFormClose(FormClose e)
        {
        }

        /// <summary>
        /// Allows ShowInstance to open the form again and detaches this form's handlers.
        /// </summary>
        protected void FormCounterHandler(FormClose e)
        {
            formCounter--;
            e.Form.RemoveAllHandlers();
        }

        /**
         * Button event handlers
         * */
        protected void OkButtonHandler(ItemEvent e)
        {
            //Returns true on success.
            if (!Choosed())
            {
                StatusBar.WriteError("Please choose a valid value to continue.");
                return;
            }

            // With "Keep visible" checked the form stays open for further picks.
            if (!chkShowWindow.Checked)
                frm.Close();
        }



        protected void CancelButtonHandler(ItemEvent e)
        {
            frm.Close();
        }

        /**
         * Grid event handlers
         * */
        protected void GridSelectHandler(Click e)
        {
            if (grid.Rows.Count > 0)
            {
                // A click replaces the whole selection with the clicked row, in multi-selection
                // mode too.
                grid.SelectedRows.Clear();
                grid.SelectedRows.Add(e.Row);
            }
        }

        protected void GridSortHandler(ItemPressed e)
        {
            // Row -1 is a header press. The row header column is excluded. Pressing the sorted
            // column again flips the direction. A new column keeps the current direction.
            if (e.Row == -1 && e.ColUID != "RowsHeader")
            {
                if (orderColumn == e.ColUID)
                    orderAscend = !orderAscend; //change order direction if same order is pressed twice.

                orderColumn = e.ColUID;
                // Both are re-queried so the data table and the grid keep the same row order.
                DoDataTableQuery();
                DoGridQuery();
            }
        }

        protected void GridChooseHandler(DoubleClick e)
        {
            if (!Choosed())
            {
                StatusBar.WriteError("Please choose a valid value to continue.");
                return;
            }
            if (!chkShowWindow.Checked)
                frm.Close();
        }

        protected void SearchKeyDownHandler(KeyDown e)
        {
            // Typing searches the sorted column. Codes 38 and 40 are left to SelectGridByKeyEvent,
            // and 13 starts no search.
            if (!String.IsNullOrEmpty(txtSearch.Value) && 
                e.CharPressed != 38 &&
                e.CharPressed != 40 &&
                e.CharPressed != 13)
                DoSearch(orderColumn, txtSearch.Value);

            SelectGridByKeyEvent((int)e.CharPressed);
        }

        protected void SearchButtonHandler(ItemEvent e)
        {
            // An empty search box leaves the selection unchanged.
            if (!String.IsNullOrEmpty(txtSearch.Value))
                DoSearch(orderColumn, txtSearch.Value);
        }

        /// <summary>
        /// Title of the form.
        /// Can be changed anytime to any value.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }
}
