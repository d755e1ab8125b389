/*
 * The tests switch Global.View to WEB, create forms with Form.CreateNewForm, load them, set values
 * on the form and its items, and check both the in-memory values and the attributes that
 * ToFrameworkXml writes. FrameworkXml wraps a form's output in a fresh "forms" root and picks out
 * the element with the form's uid, so each test reads only its own form. A form is listed by
 * Form.GetAllForms only after Load, and that list is static. Every test therefore closes its forms
 * by uid and sets the view back to SAP in a finally block, so later tests start from the same
 * state.
 */
using System;
using System.Linq;
using System.Xml;
using BelreLio.UI.Components;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>
    /// Forms built in the WEB view, as the web front end sees them through Form.GetAllForms and
    /// the framework XML.
    /// </summary>
    public class WebFormTests
    {
        /// <summary>
        /// ToFrameworkXml appends the form's element under the given parent, and the XPath then
        /// selects it by its uid attribute; if no element matches, the method returns null.
        /// </summary>
        private static XmlElement FrameworkXml(Form form)
        {
            var doc = new XmlDocument();
            var forms = doc.CreateElement("forms");
            doc.AppendChild(forms);
            form.ToFrameworkXml(forms);
            return (XmlElement)forms.SelectSingleNode("form[@uid='" + form.UniqueID + "']");
        }

        /// <summary>
        /// Closes every listed form whose uid matches, and does nothing when none is loaded, so a
        /// finally block can call it whether or not the test got as far as Load.
        /// </summary>
        private static void CloseWebForm(string uid)
        {
            foreach (Form f in Form.GetAllForms().Where(f => f.UniqueID == uid)) f.Close();
        }

        [Fact]
        public void WebFormKeepsItsValuesAndWritesThemToFrameworkXml()
        {
            var app = Client.App;
            // The view is set before CreateNewForm so the form is built for the WEB front end; the
            // finally block puts it back to SAP.
            Global.View = Global.ViewState.WEB;
            try
            {
                Form form = Form.CreateNewForm("WFT_Form", "WFT_F1");
                form.Value = "Web title";
                form.Mode = Form.FormModes.ADD;
                form.PaneLevel = 2;
                form.Width = 640;
                form.Height = 480;
                form.State = Form.FormStateEnum.Maximized;
                form.DefButton = "WFT_OK";
                // Setting properties does not register the form; only Load below adds it to
                // GetAllForms.
                Assert.DoesNotContain(Form.GetAllForms(), f => f.UniqueID == "WFT_F1");

                form.Load();
                Assert.Same(form, Form.GetFormFromUID("WFT_F1"));
                Assert.Contains(form, Form.GetAllForms());
                Assert.Equal(1, form.TypeCount);
                Assert.Throws<ArgumentException>(() => form.Mode = Form.FormModes.ALL);
                Assert.Equal("Web title", form.Value);
                Assert.Equal(Form.FormModes.ADD, form.Mode);
                Assert.Equal(2, form.PaneLevel);
                form.Select();
                Assert.True(form.Selected);
                // SaveToXml writes to a temp file, which is read back and deleted before the
                // assertion, so a failing assertion leaves no file behind.
                string path = System.IO.Path.GetTempFileName();
                form.SaveToXml(path);
                var saved = new XmlDocument();
                saved.Load(path);
                System.IO.File.Delete(path);
                Assert.NotNull(saved.SelectSingleNode("Application/forms"));

                XmlElement x = FrameworkXml(form);
                Assert.Equal("WFT_Form", x.GetAttribute("type"));
                Assert.Equal("Web title", x.GetAttribute("value"));
                // The mode is written as the enum's integer value rather than its name; state
                // below is written the same way, with Maximized expected as "2".
                Assert.Equal(((int)Form.FormModes.ADD).ToString(), x.GetAttribute("mode"));
                Assert.Equal("2", x.GetAttribute("panelevel"));
                Assert.Equal("2", x.GetAttribute("state"));
                Assert.Equal("640", x.GetAttribute("width"));
                Assert.Equal("480", x.GetAttribute("height"));
                Assert.Equal("WFT_OK", x.GetAttribute("defaultbutton"));
                Assert.Equal("true", x.GetAttribute("isnew"));
                Assert.Equal("true", ((XmlElement)x.SelectSingleNode("visibility/WEB")).GetAttribute("visible"));

                // Hiding the form for the WEB view changes two attributes: isnew and the
                // visibility/WEB flag both become "false".
                form.SetStateVisibility(Global.ViewState.WEB, false);
                x = FrameworkXml(form);
                Assert.Equal("false", x.GetAttribute("isnew"));
                Assert.Equal("false", ((XmlElement)x.SelectSingleNode("visibility/WEB")).GetAttribute("visible"));

                int asked = 0;
                // The handler vetoes the first Close and allows the second: ++asked gives 1 on the
                // first call, so 1 > 1 is false, and 2 on the second, so the action runs. The form
                // is therefore still listed after the first Close and gone after the second.
                form.AddHandler_Close(Form.FormModes.ALL, e => e.ExecuteSAPAction = ++asked > 1);
                form.Close();
                Assert.Contains(form, Form.GetAllForms());
                form.Close();
                Assert.Equal(2, asked);
                Assert.DoesNotContain(Form.GetAllForms(), f => f.UniqueID == "WFT_F1");
            }
            finally
            {
                CloseWebForm("WFT_F1");
                Global.View = Global.ViewState.SAP;
            }
        }

        [Fact]
        public void WebItemsKeepTheirValuesAndWriteThemToFrameworkXml()
        {
            var app = Client.App;
            Global.View = Global.ViewState.WEB;
            try
            {
                Form form = Form.CreateNewForm("WFT_Items", "WFT_F2");
                form.Load();
                // The user datasource must be added to the form before SetBind names it by uid.
                // After binding, values flow both ways, from the text edit to the source and back.
                UserDatasource uds = UserDatasource.CreateNew("WFT_UD");
                form.AddUserDatasource(uds);

                TextEdit text = TextEdit.CreateNew("WFT_TXT");
                form.AddItem(text);
                text.DataBind.SetBind(true, "WFT_UD");
                text.Value = "typed";
                Assert.Equal("typed", uds.Value);
                uds.Value = "from source";
                Assert.Equal("from source", text.Value);

                ComboBox combo = ComboBox.CreateNew("WFT_CMB");
                form.AddItem(combo);
                combo.ValidValues.Add("A", "Alpha");
                combo.ValidValues.Add("B", "Beta");
                // No value was selected explicitly; the first valid value added becomes the
                // combo's value.
                Assert.Equal("A", combo.Value);
                // Select finds entries by value by default, by description with
                // SearchKey.ByDescription, or by zero-based index, so index 1 is "B".
                combo.Select("B");
                Assert.Equal("Beta", combo.Selected.Description);
                combo.Select("Alpha", ComboBox.SearchKey.ByDescription);
                Assert.Equal("A", combo.Value);
                combo.Select(1);
                Assert.Equal("B", combo.Value);
                // An unknown key throws CouldNotFindKeyException, and the combo keeps its earlier
                // value.
                Assert.Throws<UI.Exceptions.CouldNotFindKeyException>(() => combo.SelectExclusive("Z"));
                combo.Value = "B";

                CheckBox check = CheckBox.CreateNew("WFT_CHK");
                form.AddItem(check);
                check.Value = "Active";
                check.Checked = true;
                Assert.True(check.Checked);
                var clicks = new System.Collections.Generic.List<string>();
                // Both handlers run in the order they were added. The ALL handler fires in any
                // mode, and the OK handler fires here only because the form is switched to OK
                // first.
                check.AddHandler_Click(ModeComponent.FormModes.ALL, e => clicks.Add("any mode"));
                check.AddHandler_Click(ModeComponent.FormModes.OK, e => clicks.Add("ok mode"));
                form.Mode = Form.FormModes.OK;
                check.Click(Item.ClickType.Regular);
                Assert.Equal(new[] { "any mode", "ok mode" }, clicks);

                OptionButton optA = OptionButton.CreateNew("WFT_OPA");
                OptionButton optB = OptionButton.CreateNew("WFT_OPB");
                form.AddItem(optA);
                form.AddItem(optB);
                optB.GroupWith("WFT_OPA");

                Folder first = Folder.CreateNew("WFT_FLD1");
                first.Pane = 1;
                Folder second = Folder.CreateNew("WFT_FLD2");
                second.Pane = 2;
                form.AddItem(first);
                form.AddItem(second);
                // Selecting a folder sets the form's PaneLevel to that folder's Pane and clears
                // the previous folder's selection, so after both calls only the second is selected
                // and PaneLevel is 2.
                first.Select();
                second.Select();
                Assert.Equal(2, form.PaneLevel);
                Assert.True(second.Selected);
                Assert.False(first.Selected);

                XmlElement x = FrameworkXml(form);
                // Looks up an item element by uid under the form element's items node.
                Func<string, XmlElement> item = uid => (XmlElement)x.SelectSingleNode("items/item[@uid='" + uid + "']");
                Assert.Equal("TextEdit", item("WFT_TXT").GetAttribute("type"));
                Assert.Equal("from source", item("WFT_TXT").GetAttribute("value"));
                Assert.Equal("true", ((XmlElement)item("WFT_TXT").SelectSingleNode("databind")).GetAttribute("bound"));
                Assert.Equal("from source", ((XmlElement)x.SelectSingleNode("datasources/userdatasource[@uid='WFT_UD']")).GetAttribute("value"));
                Assert.Equal("B", item("WFT_CMB").GetAttribute("value"));
                // Valid values are written in insertion order, each with its value and description
                // attributes.
                Assert.Equal(new[] { "A:Alpha", "B:Beta" }, item("WFT_CMB").SelectNodes("validvalues/validvalue").Cast<XmlElement>().Select(v => v.GetAttribute("value") + ":" + v.GetAttribute("description")));
                Assert.Equal("true", item("WFT_CHK").GetAttribute("checked"));
                Assert.Equal("Active", item("WFT_CHK").GetAttribute("value"));
                Assert.Equal(new[] { "WFT_OPA", "WFT_OPA" }, new[] { item("WFT_OPA").GetAttribute("groupname"), item("WFT_OPB").GetAttribute("groupname") });
                Assert.Equal("2", item("WFT_FLD2").GetAttribute("panelevel"));
                Assert.Equal("2", x.GetAttribute("panelevel"));

                // GetFormFromXML builds a form from batch XML with add actions. The specific
                // element's caption becomes the check box's Value, and val_on and val_off become
                // ValOn and ValOff.
                Form fromXml = Form.GetFormFromXML("<Application><forms><action type=\"add\"><form FormType=\"WFT_Xml\" uid=\"WFT_F4\"><items><action type=\"add\">"
                    + "<item uid=\"WFT_XCHK\" type=\"121\"><specific caption=\"Paid\" val_on=\"1\" val_off=\"0\"/></item></action></items></form></action></forms></Application>");
                CheckBox paid = CheckBox.GetFromUID(fromXml, "WFT_XCHK");
                Assert.Equal(new[] { "Paid", "1", "0" }, new[] { paid.Value, paid.ValOn, paid.ValOff });
            }
            finally
            {
                // Both the XML-built form and the hand-built form are closed, because both are
                // listed after this test.
                CloseWebForm("WFT_F4");
                CloseWebForm("WFT_F2");
                Global.View = Global.ViewState.SAP;
            }
        }

        [Fact]
        public void WebGridShowsAQueryAndItsEditsInFrameworkXml()
        {
            var app = Client.App;
            Global.View = Global.ViewState.WEB;
            try
            {
                Form form = Form.CreateNewForm("WFT_Grid", "WFT_F3");
                form.Load();
                Grid grid = Grid.CreateNew("WFT_GRD");
                form.AddItem(grid);
                // The query filters on a single code, so exactly one row comes back.
                string query = "SELECT \"CardCode\" AS \"code\", \"CardName\" AS \"name\" FROM \"OCRD\" WHERE \"CardCode\" = 'C0001'";
                // The selection and collapse level are set before the query so the test can show
                // that ExecuteQuery clears the selection.
                grid.SelectedRows.Add(0);
                grid.CollapseLevel = 1;
                grid.ExecuteQuery(query);
                Assert.Equal(0, grid.SelectedRows.Count);
                Assert.Equal("Muster AG", grid.Columns["name"].Cells[0].Value);

                // Running the query again reuses the data table that the form registers under the
                // grid's uid instead of adding a second one.
                grid.ExecuteQuery(query);
                Assert.Same(grid.DataTable, form.DataTables["WFT_GRD"]);
                // The columns start with RowsHeader, followed by the query's aliases in select
                // order.
                Assert.Equal(new[] { "RowsHeader", "code", "name" }, grid.Columns.Select(c => c.Key));
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Muster AG", grid.GetValue("name", 0));

                grid.DataTable.Rows.Add();
                grid.SetValue("code", 1, "C0002");
                grid.SetValue("name", 1, "Beispiel GmbH");
                Assert.Equal("Beispiel GmbH", grid.DataTable.GetValue("name", 1));
                // A column's Value is its caption and is written as the column element's value
                // attribute.
                grid.Columns["name"].Value = "Name";
                grid.Columns["name"].Width = 120;
                grid.Columns["code"].Sortable = true;
                Assert.True(grid.Columns["code"].Sortable);
                grid.SelectedRows.Add(1);
                Assert.True(grid.Rows.IsSelected(1));
                Assert.False(grid.Rows.IsSelected(0));

                XmlElement g = (XmlElement)FrameworkXml(form).SelectSingleNode("items/item[@uid='WFT_GRD']");
                Assert.Equal("Grid", g.GetAttribute("type"));
                XmlElement name = (XmlElement)g.SelectSingleNode("columns/column[@uid='name']");
                Assert.Equal("Name", name.GetAttribute("value"));
                Assert.Equal("120", name.GetAttribute("width"));
                // A column whose width was never set is written with the literal "default".
                Assert.Equal("default", ((XmlElement)g.SelectSingleNode("columns/column[@uid='code']")).GetAttribute("width"));
                XmlNodeList rows = g.SelectNodes("rows/row");
                Assert.Equal(2, rows.Count);
                Assert.Equal("Muster AG", ((XmlElement)rows[0].SelectSingleNode("cells/cell[@uid='name']")).GetAttribute("value"));
                Assert.Equal("C0002", ((XmlElement)rows[1].SelectSingleNode("cells/cell[@uid='code']")).GetAttribute("value"));
                // An unselected row has no selected attribute at all; XmlElement.GetAttribute
                // returns an empty string for a missing attribute.
                Assert.Equal("", ((XmlElement)rows[0]).GetAttribute("selected"));
                Assert.Equal("true", ((XmlElement)rows[1]).GetAttribute("selected"));
                grid.DataTable.Rows.Clear();
                Assert.Equal(0, grid.DataTable.Rows.Count);
            }
            finally
            {
                CloseWebForm("WFT_F3");
                Global.View = Global.ViewState.SAP;
            }
        }
    }
}
