using System;
using System.Collections.Generic;
using BelreLio.UI.Components;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Combo selections, right clicks and saved records in the client reach the form's handlers.</summary>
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
                ComboBox.GetFromUID(form, "cmbKind").AddHandler_Select(ModeComponent.FormModes.ALL,
                    e => seen.Add("select before"), e => seen.Add("select after " + ComboBox.GetFromUID(e.Form, "cmbKind").Value));
                form.AddHandler_RightClick(e => seen.Add("right click before " + e.FormUID), e => seen.Add("right click after"));
                form.AddHandler_FormData(Form.FormDataType.ADD, e => seen.Add("add before"), e => seen.Add("add after"));
                form.AddHandler_FormData(Form.FormDataType.UPDATE, e => { seen.Add("update before"); e.ExecuteSAPAction = false; }, e => seen.Add("update after"));

                var client = app.Forms.Item("BLT_EVT");
                ((SAPbouiCOM.ComboBox)client.Items.Item("cmbKind").Specific).Select("C", SAPbouiCOM.BoSearchKey.psk_ByValue);
                client.RightClick();
                client.Items.Item("cmbKind").RightClick();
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
    }
}
