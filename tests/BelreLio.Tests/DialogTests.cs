/*
 * Plays the framework's dialogs through the client as a user would. These are the search-and-pick
 * lists (ChooseFromList, DTOChooseFromList, the legacy ChooseFromList), the database update
 * warning and the browser popup queue. The list tests all read one user table, filled once per
 * test class by CreateParts with three parts whose generated codes are kept by title. Each list
 * test types into a client item or calls a Show method, drives the opened list form through its
 * grid, search field and buttons, and then checks the target item, the form mode and the events
 * raised. OpenList finds a list form by its type, so each test must close its list before another
 * opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelreLio.DI;
using BelreLio.DI.UserTables;
using BelreLio.UI.Components;
using BelreLio.UI.Dialogs;
using BelreLio.UI.Exceptions;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>
    /// This user table backs the lists. Title and Maker are stored in columns that PartsQuery reads
    /// as U_Title and U_Maker.
    /// </summary>
    [Tablename("DLG_PARTS")]
    public class DlgPart : DTOUserTable
    {
        [ToPersist, Size(30)]
        public string Title { get; set; }

        [ToPersist, Size(10)]
        public string Maker { get; set; }
    }

    /// <summary>The framework's dialogs, played through by the user in the client.</summary>
    public class DialogTests
    {
        /// <summary>
        /// [%constraint], [%ordercolumn] and [%order] are filled by the list. The tests show that
        /// typing "*t" lists the titles containing t, and that clicking a column title reorders by
        /// that column.
        /// </summary>
        private const string PartsQuery = "SELECT \"Code\", \"U_Title\" AS \"Title\", \"U_Maker\" AS \"Maker\" FROM \"@DLG_PARTS\" WHERE \"U_Title\" LIKE '[%constraint]' ORDER BY [%ordercolumn] [%order]";

        /// <summary>
        /// CreateParts runs once, when the class's static fields initialise, so every test in the
        /// class shares these three rows and their codes.
        /// </summary>
        private static readonly Dictionary<string, string> parts = CreateParts();

        /// <summary>The parts table, filled afresh; the codes of the parts by title.</summary>
        private static Dictionary<string, string> CreateParts()
        {
            // Asserting on Client.App first makes sure the client is up before the table is
            // touched.
            Assert.NotNull(Client.App);
            ((DAOUserTable)new DlgPart().DAO).RemoveTable();
            // RemoveTable on the line above clears any earlier rows, so the three saves below
            // start from an empty table.
            var result = new Dictionary<string, string>();
            foreach (var p in new[] { new DlgPart { Title = "Bolt", Maker = "Acme" }, new DlgPart { Title = "Nut", Maker = "Acme" }, new DlgPart { Title = "Washer", Maker = "Zenith" } })
            {
                p.Save();
                // Code is read after Save because that is where the record gets its code.
                result[p.Title] = p.Code;
            }
            return result;
        }

        private static SAPbouiCOM.Form OpenList(string type)
        {
            // SingleOrDefault returns null when no list is open and throws if two forms share the
            // type.
            return Client.App.Forms.Cast<SAPbouiCOM.Form>().SingleOrDefault(f => f.TypeEx == type);
        }

        private static string[] Column(SAPbouiCOM.Form form, string column)
        {
            var table = ((SAPbouiCOM.Grid)form.Items.Item("grid").Specific).DataTable;
            // Reads every row of one column of the list's "grid" item as strings, in display
            // order.
            return Enumerable.Range(0, table.Rows.Count).Select(r => table.GetValue(column, r).ToString()).ToArray();
        }

        [Fact]
        public void ChooseFromListSearchesSortsAndWritesTheChosenRowToATextEdit()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLT_DLG", "BLT_DLG1");
            form.AddItem(TextEdit.CreateNew("txtPart"));
            form.Load();
            var chosen = new List<ChooseFromListEvent>();
            try
            {
                // The list is tied to txtPart, with Title as the field written back to it.
                var cfl = new ChooseFromList(new ChooseFromList.DefaultSQLQuery(PartsQuery), "Title", true, true, TextEdit.GetFromUID(form, "txtPart"));
                cfl.ChooseFromListEvent += chosen.Add;
                var target = (SAPbouiCOM.EditText)app.Forms.Item("BLT_DLG1").Items.Item("txtPart").Specific;

                // "*t" followed by a tab matches Bolt and Nut, so the list opens with its first
                // row preselected.
                target.TypeIn("*t\t");
                SAPbouiCOM.Form list = OpenList("COR_FRM_AdvChsFrmList");
                Assert.True(cfl.IsInstanceShowing);
                Assert.Equal(new[] { "Bolt", "Nut" }, Column(list, "Title"));
                var grid = (SAPbouiCOM.Grid)list.Items.Item("grid").Specific;
                Assert.True(grid.Rows.IsSelected(0));

                // Clicking the Title header flips the order to Nut, Bolt and marks the header with
                // "^".
                grid.Columns.Item("Title").TitleObject.Click();
                Assert.Equal(new[] { "Nut", "Bolt" }, Column(list, "Title"));
                Assert.Equal("^ Title", grid.Columns.Item("Title").TitleObject.Caption);
                ((SAPbouiCOM.EditText)list.Items.Item("tsearch").Specific).TypeIn("\b\bb");
                // After two backspaces and "b", the search selects Bolt, which is now row 1 in the
                // descending order.
                Assert.True(grid.Rows.IsSelected(1));
                list.Items.Item("ok").Click();

                // OK closes the list. The form then moves to UPDATE mode, and one event carries
                // Bolt's title and its Code.
                Assert.Null(OpenList("COR_FRM_AdvChsFrmList"));
                Assert.False(cfl.IsInstanceShowing);
                Assert.Equal("Bolt", TextEdit.GetFromUID(form, "txtPart").Value);
                Assert.Equal(ModeComponent.FormModes.UPDATE, form.Mode);
                Assert.Equal("Bolt", chosen.Single().PrimaryFieldValue);
                Assert.Equal(parts["Bolt"], chosen.Single().Results.Single()["Code"]);
                Assert.Equal("txtPart", chosen.Single().TargetItem.UniqueID);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ChooseFromListWritesTheChosenRowToAGridCellAndAMatrixCell()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLT_DLG", "BLT_DLG2");
            form.AddDataTable(DataTable.CreateNew("DT_LINES"));
            form.AddItem(Grid.CreateNew("grdLines"));
            form.Load();
            Form cards = Form.GetFormFromXML(string.Format(ClientFormTests.BatchForm, "BLT_DLG3"));
            var chosen = new List<ChooseFromListEvent>();
            try
            {
                DataTable lines = DataTable.GetFromUID(form, "DT_LINES");
                lines.Columns.Add("Part", DataColumn.DataColumnTypes.AlphaNumeric, 30);
                lines.Rows.Add();
                lines.Rows.Add();
                Grid grid = Grid.GetFromUID(form, "grdLines");
                grid.DataTable = lines;
                // The trailing argument is the grid column that receives the chosen value.
                var onGrid = new ChooseFromList(new ChooseFromList.DefaultSQLQuery(PartsQuery), "Title", true, true, grid, "Part");
                onGrid.ChooseFromListEvent += chosen.Add;
                // Inserting two OCRD records gives the matrix two rows for the second list to
                // write into.
                SystemDatasource.GetFromUID(cards, "OCRD").InsertRecord(0);
                SystemDatasource.GetFromUID(cards, "OCRD").InsertRecord(1);
                var onMatrix = new ChooseFromList(new ChooseFromList.DefaultSQLQuery(PartsQuery), "Title", true, true, (Matrix)Item.GetFromUID(cards, "mtxCards"), "colName");
                onMatrix.ChooseFromListEvent += chosen.Add;

                ((SAPbouiCOM.Grid)app.Forms.Item("BLT_DLG2").Items.Item("grdLines").Specific).Columns.Item("Part").TypeIn(1, "W\t");
                var list = (SAPbouiCOM.Grid)OpenList("COR_FRM_AdvChsFrmList").Items.Item("grid").Specific;
                // The true argument chooses Washer from row 0 straight away, without the OK
                // button, since no OK is clicked before the value is checked.
                list.Columns.Item("Title").Click(0, true);
                Assert.Equal(new[] { "", "Washer" }, new[] { grid.GetValue("Part", 0), grid.GetValue("Part", 1) });

                // Cells.Item(2) is the second matrix row in the client's 1-based numbering. It
                // maps to OCRD record 1.
                var cell = ((SAPbouiCOM.Matrix)app.Forms.Item("BLT_DLG3").Items.Item("mtxCards").Specific).Columns.Item("colName").Cells.Item(2);
                cell.TypeIn("N\t");
                SAPbouiCOM.Form listForm = OpenList("COR_FRM_AdvChsFrmList");
                ((SAPbouiCOM.Grid)listForm.Items.Item("grid").Specific).Columns.Item("Title").Click(0);
                listForm.Items.Item("ok").Click();
                Assert.Equal("Nut", SystemDatasource.GetFromUID(cards, "OCRD").GetValue("CardName", 1));

                Assert.Null(OpenList("COR_FRM_AdvChsFrmList"));
                // TargetRow is 1 for both targets, which shows it is 0-based, unlike the client
                // row numbers typed into.
                Assert.Equal(new[] { "Washer 1 grdLines", "Nut 1 mtxCards" }, chosen.Select(e => e.PrimaryFieldValue + " " + e.TargetRow + " " + e.TargetItem.UniqueID));
            }
            finally
            {
                form.Close();
                cards.Close();
            }
        }

        [Fact]
        public void ChooseFromListTakesAKnownValueAutoSelectsASingleRowAndHoldsTheRecordWhileOpen()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLT_DLG", "BLT_DLG5");
            form.AddItem(TextEdit.CreateNew("txtPart"));
            form.AddItem(Button.CreateNew("1"));
            form.Load();
            var chosen = new List<string>();
            try
            {
                var cfl = new ChooseFromList(new ChooseFromList.DefaultSQLQuery(PartsQuery), "Title", true, true, TextEdit.GetFromUID(form, "txtPart"));
                cfl.ChooseFromListEvent += e => chosen.Add(e.PrimaryFieldValue);
                var client = app.Forms.Item("BLT_DLG5");
                var target = (SAPbouiCOM.EditText)client.Items.Item("txtPart").Specific;

                // Typing "nut" matches a title exactly, ignoring case. The value is taken as "Nut"
                // without opening the list.
                target.TypeIn("nut\t");
                Assert.Null(OpenList("COR_FRM_AdvChsFrmList"));
                Assert.Equal("Nut", target.Value);

                // With AutoSelectIfOnlyOneValue on, "Wa" matches only Washer and is taken without
                // showing the list.
                cfl.AutoSelectIfOnlyOneValue = true;
                target.TypeIn("\b\b\bWa\t");
                Assert.Null(OpenList("COR_FRM_AdvChsFrmList"));
                Assert.Equal("Washer", target.Value);

                // Emptying the field and tabbing opens the full list.
                target.TypeIn("\b\b\b\b\b\b\t");
                Assert.True(cfl.IsInstanceShowing);
                form.Mode = ModeComponent.FormModes.UPDATE;
                // While the list is open, pressing button 1 in UPDATE mode leaves the mode as it
                // was, and ShowInstance returns false for a second instance.
                client.Items.Item("1").Click();
                Assert.Equal(ModeComponent.FormModes.UPDATE, form.Mode);
                Assert.False(cfl.ShowInstance(true));
                OpenList("COR_FRM_AdvChsFrmList").Items.Item("cancel").Click();
                Assert.False(cfl.IsInstanceShowing);
                // After Cancel, the same press moves the form to OK mode.
                client.Items.Item("1").Click();
                Assert.Equal(ModeComponent.FormModes.OK, form.Mode);

                Assert.Equal("", target.Value);
                // Only the two values taken earlier raised events. Cancel raised none and left the
                // field empty.
                Assert.Equal(new[] { "Nut", "Washer" }, chosen);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DtoChooseFromListOffersTheFoundRowsAndReportsTheChosenDtos()
        {
            var app = Client.App;
            var chosen = new List<DTOChooseFromListEvent>();
            var cfl = new DTOChooseFromList(false);
            cfl.ChooseFromListEvent += chosen.Add;
            int closed = 0;
            // Counts how many DTO list forms close, whether chosen or cancelled.
            Form.AddHandler_Close("COR_FRM_DTOChsFrmList", ModeComponent.FormModes.ALL, e => closed++);

            // Only Washer matches the Maker filter, so ShowInstance returns false and the event
            // fires at once, without a form.
            Assert.False(cfl.ShowInstance(new DlgPart { Maker = "Zenith" }, new List<string> { "Maker" }));
            Assert.Equal("Washer", ((DlgPart)chosen.Single().SelectedDTOs.Single()).Title);

            // Only the fields named in the key list filter. Title is ignored, so both parts of
            // that maker are offered and the list opens.
            Assert.True(cfl.ShowInstance(new DlgPart { Maker = "Acme", Title = "Washer" }, new List<string> { "Maker" }));
            SAPbouiCOM.Form list = OpenList("COR_FRM_DTOChsFrmList");
            try
            {
                Assert.Equal(new[] { "Bolt", "Nut" }, Column(list, "Title"));
                var grid = (SAPbouiCOM.Grid)list.Items.Item("grid").Specific;
                grid.Columns.Item("Title").TitleObject.Click();
                // Here the first header click shows "v", while the ChooseFromList test above
                // showed "^" after its first click.
                Assert.Equal("v Title", grid.Columns.Item("Title").TitleObject.Caption);
                ((SAPbouiCOM.EditText)list.Items.Item("tsearch").Specific).TypeIn("n");
                list.Items.Item("ok").Click();
                Assert.Null(OpenList("COR_FRM_DTOChsFrmList"));
                // The search for "n" picks Nut. The event's SelectedDTOs holds it, and DTOs holds
                // every row offered.
                Assert.Equal(parts["Nut"], ((DlgPart)chosen[1].SelectedDTOs.Single()).Code);
                Assert.Equal(new[] { "Bolt", "Nut" }, chosen[1].DTOs.Cast<DlgPart>().Select(p => p.Title).OrderBy(t => t));

                // A null key list still opens the list. Cancel closes it without an event, which
                // makes the second close counted.
                Assert.True(cfl.ShowInstance(new DlgPart { Maker = "Acme" }, null));
                list = OpenList("COR_FRM_DTOChsFrmList");
                list.Items.Item("cancel").Click();
                Assert.Equal(2, chosen.Count);
                Assert.Equal(2, closed);
            }
            finally
            {
                // Closes a list left open by a failed assertion so it does not disturb later
                // tests.
                if (OpenList("COR_FRM_DTOChsFrmList") != null) OpenList("COR_FRM_DTOChsFrmList").Close();
            }
        }

#pragma warning disable 618
        [Fact]
        public void LegacyChooseFromListShowsTheQueryAndReportsTheSelectedRow()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLT_DLG", "BLT_DLG4");
            form.AddItem(TextEdit.CreateNew("txtPart"));
            form.AddItem(Button.CreateNew("3"));
            form.Load();
            var chosen = new List<UI.ChooseFromList.ChoosFromListResult>();
            const string query = "SELECT \"U_Title\" AS \"Title\" FROM \"@DLG_PARTS\" WHERE \"U_Maker\" = 'Acme' ORDER BY \"U_Title\"";
            // Code is the key column, and the list writes back to txtPart on form BLT_DLG4.
            var cfl = new UI.ChooseFromList.ChooseFromList("Code", query, "BLT_DLG4", "txtPart");
            cfl.ChooseFromListEvent += chosen.Add;
            try
            {
                cfl.ShowChooseFromList("");
                // The legacy list form's uid is "SWACFL" plus the list's ID. Its grid is item
                // "1003".
                SAPbouiCOM.Form list = app.Forms.Item("SWACFL" + cfl.ChooseFromListID);
                var grid = (SAPbouiCOM.Grid)list.Items.Item("1003").Specific;
                // The key column Code is shown before the query's own Title column.
                Assert.Equal(new[] { "Code", "Title" }, grid.Columns.Cast<SAPbouiCOM.GridColumn>().Select(c => c.UniqueID));

                // Clicking the row header at row 1 selects the second row, Nut, in title order.
                grid.Columns.Item("RowsHeader").Click(1);
                // Button 3 on the calling form chooses nothing. Only button 3 on the list chooses
                // and closes it.
                app.Forms.Item("BLT_DLG4").Items.Item("3").Click();
                Assert.Empty(chosen);
                list.Items.Item("3").Click();

                Assert.DoesNotContain(app.Forms.Cast<SAPbouiCOM.Form>(), f => f.UniqueID == list.UniqueID);
                Assert.Equal(new Dictionary<string, string> { { "Code", parts["Nut"] }, { "Title", "Nut" } }, chosen.Single().Values);
                Assert.Equal("BLT_DLG4 txtPart", chosen.Single().FormUid + " " + chosen.Single().ItemUid);
                // A known code neither opens the list nor adds to chosen, as the count of 2
                // further down shows.
                cfl.ShowChooseFromList(parts["Bolt"]);
                Assert.DoesNotContain(app.Forms.Cast<SAPbouiCOM.Form>(), f => f.UniqueID == list.UniqueID);
                cfl.SQL = query;
                // ShowSelectFromList opens the list with Nut's row already selected.
                cfl.ShowSelectFromList(parts["Nut"]);
                Assert.True(((SAPbouiCOM.Grid)app.Forms.Item(list.UniqueID).Items.Item("1003").Specific).Rows.IsSelected(1));
                app.Forms.Item(list.UniqueID).Items.Item("3").Click();
                Assert.Equal(2, chosen.Count);
                Assert.Equal("Nut", chosen.Last().Values["Title"]);
            }
            finally
            {
                form.Close();
                if (app.Forms.Cast<SAPbouiCOM.Form>().Any(f => f.UniqueID == "SWACFL" + cfl.ChooseFromListID)) app.Forms.Item("SWACFL" + cfl.ChooseFromListID).Close();
            }
        }
#pragma warning restore 618

        [Fact]
        public void DbUpdateWarningAsksOnceAndKeepsTheAnswer()
        {
            var app = Client.App;
            try
            {
                // MessageBoxAnswer sets the button the test client answers with, and LastMessage
                // holds the last text shown.
                app.MessageBoxAnswer = 2;
                Assert.True(MessageBox.ShowDBUpdateWarning());
                Assert.StartsWith("Please backup your company database", app.LastMessage);
                // After another message, the warning is asked again with a different answer. It
                // still returns true and shows nothing new, so the first answer is kept.
                MessageBox.Show("Next", "OK");
                app.MessageBoxAnswer = 1;
                Assert.True(MessageBox.ShowDBUpdateWarning());
                Assert.Equal("Next", app.LastMessage);
            }
            finally
            {
                // The answer is put back so later tests start from 0.
                app.MessageBoxAnswer = 0;
            }
        }

        [Fact]
        public void BrowserPopupsAreQueuedOnlyInTheWebViewAndReachTheFrontEndInOrder()
        {
            // Outside the web view, both popup calls throw.
            Assert.Throws<OperationNotAllowedException>(() => BrowserPopupWindow.OpenUrl("http://127.0.0.1/help"));
            Assert.Throws<OperationNotAllowedException>(() => BrowserPopupWindow.OpenPrintPreview("report.pdf"));
            Global.View = Global.ViewState.WEB;
            try
            {
                // In the web view, popups are queued in call order, and the front end's XML lists
                // them as type and value.
                BrowserPopupWindow.OpenPrintPreview("report.pdf");
                BrowserPopupWindow.OpenUrl("http://127.0.0.1/help");
                var doc = new XmlDocument();
                doc.LoadXml(new WebConnector().GetGUIXml());
                Assert.Equal(new[] { "Preview report.pdf", "Link http://127.0.0.1/help" },
                    doc.SelectNodes("sapb1/popups/popup").Cast<XmlElement>().Select(p => p.GetAttribute("type") + " " + p.GetAttribute("value")));
            }
            finally
            {
                // Emptying the queue and restoring the SAP view keep the popups and the view from
                // reaching later tests.
                BrowserPopupWindow.ClearPopups();
                Global.View = Global.ViewState.SAP;
            }
        }
    }
}
