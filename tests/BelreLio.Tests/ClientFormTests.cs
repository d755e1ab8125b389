using System;
using System.Linq;
using BelreLio.UI.Components;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Forms built with the framework and loaded into the client.</summary>
    public class ClientFormTests
    {
        [Fact]
        public void FormWithEveryItemKindLoadsIntoTheClientAndKeepsItsValues()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_ALL", "BLT_ALL");
            form.Value = "All items";
            UserDatasource ud = UserDatasource.CreateNew("UD_NAME");
            ud.Value = "Preset";
            form.AddUserDatasource(ud);
            SystemDatasource ocrd = SystemDatasource.CreateNew();
            ocrd.UniqueID = "OCRD";
            form.AddSystemDatasource(ocrd);

            TextEdit name = TextEdit.CreateNew("txtName");
            name.DataBind = DataBind.CreateNew();
            // Binding with no table ties the field to the user data source UD_NAME, so it starts
            // with the preset value and writes to it.
            name.DataBind.SetBind(true, "UD_NAME");
            TextEdit cardName = TextEdit.CreateNew("txtCard");
            cardName.DataBind = DataBind.CreateNew();
            cardName.DataBind.SetBind(true, "CardName", "OCRD");
            // Only txtCard gets a colour. The client is expected to hold it as 255, the Win32 form
            // of red (red + green*256 + blue*65536 with 255, 0, 0), and to hold txtName's unset
            // colour as -1.
            cardName.ForegroundColor = System.Drawing.Color.Red;
            name.Active = true;
            ComboBox kind = ComboBox.CreateNew("cmbKind");
            kind.ValidValues = ValidValues.CreateNew();
            kind.ValidValues.Add("C", "Customer");
            kind.ValidValues.Add("S", "Supplier");
            OptionButton optA = OptionButton.CreateNew("optA");
            OptionButton optB = OptionButton.CreateNew("optB");
            Folder tab1 = Folder.CreateNew("tab1");
            tab1.Pane = 1;
            Folder tab2 = Folder.CreateNew("tab2");
            tab2.Pane = 2;
            Rectangle rect = Rectangle.CreateNew();
            rect.UniqueID = "rect";
            // The array gives the order in which items are added, and the client is asserted to
            // list its items in this same order.
            Item[] items = { name, cardName, ExtendedTextEdit.CreateNew("txtNote"), Label.CreateNew("lblName"), Button.CreateNew("btnOk"), kind,
                CheckBox.CreateNew("chkActive"), optA, optB, tab1, tab2, LinkedButton.CreateNew("lnkCard"), PictureBox.CreateNew("picLogo"),
                rect, Grid.CreateNew("grdLines") };
            foreach (Item i in items) form.AddItem(i);
            // Putting both option buttons in one group makes them exclusive, so selecting optB
            // later clears optA.
            Group options = new Group();
            options.Items.Add(optA);
            options.Items.Add(optB);
            form.AddGroup(options);
            form.Load();

            SAPbouiCOM.Form client = app.Forms.Item("BLT_ALL");
            Assert.Equal("All items", client.Title);
            Assert.Equal(items.Select(i => i.UniqueID), client.Items.Cast<SAPbouiCOM.Item>().Select(i => i.UniqueID));
            // Looking an item up again by UID must give the class it was created as, and the very
            // form instance that loaded it.
            foreach (Item i in items) Assert.Equal(i.GetType(), Item.GetFromUID(form, i.UniqueID).GetType());
            foreach (Item i in items) Assert.Same(form, Item.GetFromUID(form, i.UniqueID).Form);
            Assert.Equal("txtName", client.ActiveItem);
            Assert.Equal(new[] { -1, 255 }, new[] { client.Items.Item("txtName").ForeColor, client.Items.Item("txtCard").ForeColor });
            // The client's -1 for txtName comes back to the framework as Color.Empty.
            Assert.Equal(System.Drawing.Color.Empty, Item.GetFromUID(form, "txtName").ForegroundColor);

            Assert.Equal("Preset", client.DataSources.UserDataSources.Item("UD_NAME").ValueEx);
            // Writing the field's value writes its bound user data source, which is then read from
            // the client side.
            TextEdit.GetFromUID(form, "txtName").Value = "Hans";
            Assert.Equal("Hans", client.DataSources.UserDataSources.Item("UD_NAME").ValueEx);
            // A record is inserted first so that offset 0, which the assert reads, exists for the
            // bound field to write into.
            SystemDatasource.GetFromUID(form, "OCRD").InsertRecord(0);
            TextEdit.GetFromUID(form, "txtCard").Value = "Muster AG";
            Assert.Equal("Muster AG", SystemDatasource.GetFromUID(form, "OCRD").GetValue("CardName", 0));
            ComboBox.GetFromUID(form, "cmbKind").Select("S", ComboBox.SearchKey.ByValue);
            Assert.Equal("Supplier", ComboBox.GetFromUID(form, "cmbKind").Selected.Description);
            // Remove(0) removes by position: the first value, C, goes, and only S is left.
            ComboBox.GetFromUID(form, "cmbKind").ValidValues.Remove(0);
            Assert.Equal(new[] { "S" }, ComboBox.GetFromUID(form, "cmbKind").ValidValues.Values.Select(v => v.Value));
            CheckBox.GetFromUID(form, "chkActive").Checked = true;
            Assert.True(((SAPbouiCOM.CheckBox)client.Items.Item("chkActive").Specific).Checked);
            OptionButton.GetFromUID(form, "optA").Selected = true;
            OptionButton.GetFromUID(form, "optB").Selected = true;
            Assert.False(OptionButton.GetFromUID(form, "optA").Selected);
            // Selecting tab2 moves the form to that folder's Pane, 2.
            Folder.GetFromUID(form, "tab2").Select();
            Assert.Equal(2, form.PaneLevel);

            form.Mode = ModeComponent.FormModes.ADD;
            Assert.Equal(SAPbouiCOM.BoFormMode.fm_ADD_MODE, client.Mode);
            // Freeze(true) is expected as one level in the client's FrozenCount, and Freeze(false)
            // undoes it before the form closes.
            form.Freeze(true);
            Assert.Equal(1, client.FrozenCount);
            form.Freeze(false);
            form.Close();
            Assert.DoesNotContain(app.Forms.Cast<SAPbouiCOM.Form>(), f => f.UniqueID == "BLT_ALL");
        }

        [Fact]
        public void AFormKeepsItsModeAndHandlersUntilItReallyClosesInTheClient()
        {
            var app = Client.App;
            var seen = new System.Collections.Generic.List<string>();
            Form form = Form.CreateNewForm("BLTEST_CLS", "BLT_CLS");
            // The mode is set before Load and is expected in the client as find mode once the form
            // is loaded.
            form.Mode = ModeComponent.FormModes.FIND;
            form.AddItem(Button.CreateNew("btnGo"));
            form.Load();
            Assert.Equal(SAPbouiCOM.BoFormMode.fm_FIND_MODE, app.Forms.Item("BLT_CLS").Mode);
            // The handler lets a close go through only once more than one press is recorded; with
            // none recorded, the framework's Close below is refused and the form stays open.
            form.AddHandler_Close(ModeComponent.FormModes.ALL, e => e.ExecuteSAPAction = seen.Count > 1);
            // No before handler is passed, so only the after event records a press.
            Button.GetFromUID(form, "btnGo").AddHandler_ItemPressed(ModeComponent.FormModes.ALL, null, e => seen.Add("pressed " + e.FormUID));

            // This close is refused because nothing is recorded yet, so the two clicks below still
            // reach the open form and its handler, giving two entries.
            form.Close();
            app.Forms.Item("BLT_CLS").Items.Item("btnGo").Click();
            app.Forms.Item("BLT_CLS").Items.Item("btnGo").Click();
            // With two entries recorded, the client's own close now goes through.
            app.Forms.Item("BLT_CLS").Close();
            // This is a new form under the same UID. Its click is expected to add nothing, because
            // the expected list holds only the two earlier presses.
            Form again = Form.CreateNewForm("BLTEST_CLS", "BLT_CLS");
            again.AddItem(Button.CreateNew("btnGo"));
            again.Load();
            app.Forms.Item("BLT_CLS").Items.Item("btnGo").Click();
            again.Close();
            Assert.Equal(new[] { "pressed BLT_CLS", "pressed BLT_CLS" }, seen);
        }

        /// <summary>
        /// A batch XML template whose form uid is the {0} placeholder filled by string.Format, so
        /// the text holds no other braces. txtQty is bound to the user data source UD_QTY (empty
        /// table), two matrix columns are bound to OCRD fields, and the third column is unbound
        /// with its own valid values.
        /// </summary>
        internal const string BatchForm = @"<?xml version=""1.0"" encoding=""utf-16""?>
<Application><forms><action type=""add""><form FormType=""BLTEST_XML"" uid=""{0}"" title=""From XML"" visible=""1"" left=""10"" top=""10"" width=""300"" height=""200"">
<datasources><dbdatasources><action type=""add""><datasource tablename=""OCRD""/></action></dbdatasources>
<userdatasources><action type=""add""><datasource uid=""UD_QTY"" type=""9"" size=""10""/></action></userdatasources></datasources>
<items><action type=""add"">
<item uid=""txtQty"" type=""16"" left=""5"" top=""5"" width=""80"" height=""14""><specific><databind databound=""1"" table="""" alias=""UD_QTY""/></specific></item>
<item uid=""mtxCards"" type=""127"" left=""5"" top=""25"" width=""280"" height=""120""><specific><columns><action type=""add"">
<column uid=""colCode"" type=""16"" title=""Code""><databind databound=""1"" table=""OCRD"" alias=""CardCode""/></column>
<column uid=""colName"" type=""16"" title=""Name""><databind databound=""1"" table=""OCRD"" alias=""CardName""/></column>
<column uid=""colKind"" type=""113"" title=""Kind""><ValidValues><action type=""add""><ValidValue value=""C"" description=""Customer""/><ValidValue value=""L"" description=""Lead""/></action></ValidValues></column>
</action></columns></specific></item>
</action></items></form></action></forms></Application>";

        [Fact]
        public void FormsComeFromBatchXmlAndAreFoundAgainInTheClient()
        {
            var app = Client.App;
            Form fromXml = Form.GetFormFromXML(string.Format(BatchForm, "BLT_XML1"));
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, string.Format(BatchForm, "ignored"));
            // The file's uid is "ignored"; the UID passed here, BLT_XML2, is the one the form is
            // later found under.
            Form fromFile = Form.GetFormFromFile(file, "BLT_XML2");
            try
            {
                Assert.Equal("From XML", Form.GetFormFromUID("BLT_XML1").Value);
                // Both forms have type BLTEST_XML, and count 2 picks the second one loaded,
                // BLT_XML2.
                Assert.Equal("BLT_XML2", Form.GetFormFromType("BLTEST_XML", 2).UniqueID);
                // The form loaded last is expected to be the active one.
                Assert.Equal("BLT_XML2", Form.GetActiveForm().UniqueID);
                // Both UIDs must be among all listed forms, which may hold others as well.
                Assert.Subset(new System.Collections.Generic.HashSet<string>(Form.GetAllForms().Select(f => f.UniqueID)), new System.Collections.Generic.HashSet<string> { "BLT_XML1", "BLT_XML2" });
                TextEdit.GetFromUID(fromFile, "txtQty").Value = "12";
                Assert.Equal("12", app.Forms.Item("BLT_XML2").DataSources.UserDataSources.Item("UD_QTY").ValueEx);
                // The two forms come from one template but keep separate user data sources: 12
                // written on BLT_XML2 leaves BLT_XML1's field empty.
                Assert.Equal("", TextEdit.GetFromUID(fromXml, "txtQty").Value);
                // An unknown UID is expected to throw rather than give null.
                Assert.Throws<UI.Exceptions.CouldNotCreateObjectException>(() => Form.GetFormFromUID("BLT_NONE"));
            }
            finally
            {
                fromXml.Close();
                fromFile.Close();
            }
        }
    }
}
