using System;
using System.Collections.Generic;
using BelreLio.UI.Components;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Combo selections, right clicks, saved records, focus changes, resizing and browsed records in the client reach the form's handlers.</summary>
    public class ClientEventTests
    {
        [Fact]
        public void ComboSelectionRightClickAndFormDataReachTheirHandlers()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_EVT", "BLT_EVT");
            ComboBox kind = ComboBox.CreateNew("cmbKind");
            kind.ValidValues = ValidValues.CreateNew();
            kind.ValidValues.Add("C", "Customer");
            form.AddItem(kind);
            form.AddItem(Button.CreateNew("1"));
            form.Load();
            var seen = new List<string>();
            try
            {
                // The after handler reads the combo's value back through the framework, so "select
                // after C" shows that the client's selection has reached the framework control by
                // the time the after event runs.
                ComboBox.GetFromUID(form, "cmbKind").AddHandler_Select(ModeComponent.FormModes.ALL,
                    e => seen.Add("select before"), e => seen.Add("select after " + ComboBox.GetFromUID(e.Form, "cmbKind").Value));
                form.AddHandler_RightClick(e => seen.Add("right click before " + e.FormUID), e => seen.Add("right click after"));
                form.AddHandler_FormData(Form.FormDataType.ADD, e => seen.Add("add before"), e => seen.Add("add after"));
                // Setting ExecuteSAPAction to false in the before handler is expected to stop the
                // update. The expected list ends with "update before" and no "update after", and
                // the form is asserted to be still in UPDATE mode.
                form.AddHandler_FormData(Form.FormDataType.UPDATE, e => { seen.Add("update before"); e.ExecuteSAPAction = false; }, e => seen.Add("update after"));

                var client = app.Forms.Item("BLT_EVT");
                ((SAPbouiCOM.ComboBox)client.Items.Item("cmbKind").Specific).Select("C", SAPbouiCOM.BoSearchKey.psk_ByValue);
                // The client gets two right clicks, first on the form and then on the combo, but
                // the expected list holds only one pair from the form's handler, so only one of
                // them is expected to reach it.
                client.RightClick();
                client.Items.Item("cmbKind").RightClick();
                // The framework form's mode decides which form data event a click on item "1"
                // raises: ADD mode gives the ADD pair, UPDATE mode the UPDATE one.
                form.Mode = ModeComponent.FormModes.ADD;
                client.Items.Item("1").Click();
                form.Mode = ModeComponent.FormModes.UPDATE;
                client.Items.Item("1").Click();

                Assert.Equal(new[] { "select before", "select after C", "right click before BLT_EVT", "right click after", "add before", "add after", "update before" }, seen);
                Assert.Equal(ModeComponent.FormModes.UPDATE, form.Mode);
            }
            finally
            {
                form.RemoveAllHandlers();
                form.Close();
            }
        }

        [Fact]
        public void FocusChangesAndResizingReachTheirHandlers()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_FOCUS", "BLT_FOCUS");
            string[] fields = { "txtA", "txtB", "txtC" };
            foreach (string uid in fields) form.AddItem(TextEdit.CreateNew(uid));
            form.Load();
            var seen = new List<string>();
            try
            {
                foreach (string uid in fields)
                {
                    // Each of the three fields gets both handlers, so the expected list shows
                    // every focus move between them.
                    TextEdit.GetFromUID(form, uid).AddHandler_GotFocus(ModeComponent.FormModes.ALL, e => seen.Add("got before " + e.ItemUID), e => seen.Add("got after " + e.ItemUID));
                    TextEdit.GetFromUID(form, uid).AddHandler_LostFocus(ModeComponent.FormModes.ALL, e => seen.Add("lost before " + e.ItemUID), e => seen.Add("lost after " + e.ItemUID));
                }
                form.AddHandler_Resize(ModeComponent.FormModes.ALL, e => seen.Add("resize before"), e => seen.Add("resize after " + form.Width));

                var client = app.Forms.Item("BLT_FOCUS");
                // Setting the active item gives txtA focus while no field loses it, hence only the
                // got pair for txtA.
                client.ActiveItem = "txtA";
                // A focus move interleaves the events: both before events (lost for the old field,
                // got for the new) run first, then the after events in the same order. For
                // example: lost before txtA, got before txtB, lost after txtA, got after txtB.
                client.Items.Item("txtB").Click();
                ((SAPbouiCOM.EditText)client.Items.Item("txtC").Specific).TypeIn("x");
                // Typing into txtC has moved focus there from txtB in the same interleaved order.
                // Setting the client width raises the resize pair, and the after handler reads 420
                // from the framework form, so the new width is visible by then.
                client.Width = 420;

                Assert.Equal(new[] { "got before txtA", "got after txtA", "lost before txtA", "got before txtB", "lost after txtA", "got after txtB",
                    "lost before txtB", "got before txtC", "lost after txtB", "got after txtC", "resize before", "resize after 420" }, seen);
            }
            finally
            {
                form.RemoveAllHandlers();
                form.Close();
            }
        }

        [Fact]
        public void BrowsedRecordsLoadIntoTheFormAndReachTheDataLoadHandler()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_BROWSE", "BLT_BROWSE");
            SystemDatasource ocrd = SystemDatasource.CreateNew();
            ocrd.UniqueID = "OCRD";
            form.AddSystemDatasource(ocrd);
            TextEdit name = TextEdit.CreateNew("txtName");
            name.DataBind = DataBind.CreateNew();
            // Binding with a table ties txtName to the CardName field of OCRD, so the field shows
            // whichever OCRD record the form is on.
            name.DataBind.SetBind(true, "CardName", "OCRD");
            form.AddItem(name);
            form.Load();
            var seen = new List<string>();
            try
            {
                SystemDatasource cards = SystemDatasource.GetFromUID(form, "OCRD");
                // The records are cleared, then each name is appended. InsertRecord(Size) adds at
                // the end, and Size - 1 is the offset of that new record, giving 0 Muster AG, 1
                // Beispiel GmbH, 2 Exemple SA.
                cards.Clear();
                foreach (string card in new[] { "Muster AG", "Beispiel GmbH", "Exemple SA" })
                {
                    cards.InsertRecord(cards.Size);
                    cards.SetValue("CardName", cards.Size - 1, card);
                }
                // The before handler sees the record still shown and the after handler sees the
                // one moved to, so each activation adds one before/after pair.
                form.AddHandler_FormData(Form.FormDataType.LOAD, e => seen.Add("before " + TextEdit.GetFromUID(form, "txtName").Value),
                    e => seen.Add("after " + TextEdit.GetFromUID(form, "txtName").Value));

                // The expected list traces the shown offset through the four activations as 0 to
                // 2, 2 to 1, 1 to 0 and 0 to 1; the first entry shows that the form starts on
                // offset 0.
                foreach (string menu in new[] { "1291", "1289", "1290", "1288" }) app.ActivateMenuItem(menu);

                Assert.Equal(new[] { "before Muster AG", "after Exemple SA", "before Exemple SA", "after Beispiel GmbH",
                    "before Beispiel GmbH", "after Muster AG", "before Muster AG", "after Beispiel GmbH" }, seen);
            }
            finally
            {
                form.RemoveAllHandlers();
                form.Close();
            }
        }
    }
}
