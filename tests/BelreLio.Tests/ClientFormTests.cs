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
            form.AddUserDatasource(UserDatasource.CreateNew("UD_NAME"));
            SystemDatasource ocrd = SystemDatasource.CreateNew();
            ocrd.UniqueID = "OCRD";
            form.AddSystemDatasource(ocrd);

            TextEdit name = TextEdit.CreateNew("txtName");
            name.DataBind = DataBind.CreateNew();
            name.DataBind.SetBind(true, "UD_NAME");
            TextEdit cardName = TextEdit.CreateNew("txtCard");
            cardName.DataBind = DataBind.CreateNew();
            cardName.DataBind.SetBind(true, "CardName", "OCRD");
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
            Item[] items = { name, cardName, ExtendedTextEdit.CreateNew("txtNote"), Label.CreateNew("lblName"), Button.CreateNew("btnOk"), kind,
                CheckBox.CreateNew("chkActive"), optA, optB, tab1, tab2, LinkedButton.CreateNew("lnkCard"), PictureBox.CreateNew("picLogo"),
                rect, Grid.CreateNew("grdLines") };
            foreach (Item i in items) form.AddItem(i);
            Group options = new Group();
            options.Items.Add(optA);
            options.Items.Add(optB);
            form.AddGroup(options);
            form.Load();

            SAPbouiCOM.Form client = app.Forms.Item("BLT_ALL");
            Assert.Equal("All items", client.Title);
            Assert.Equal(items.Select(i => i.UniqueID), client.Items.Cast<SAPbouiCOM.Item>().Select(i => i.UniqueID));
            foreach (Item i in items) Assert.Equal(i.GetType(), Item.GetFromUID(form, i.UniqueID).GetType());

            TextEdit.GetFromUID(form, "txtName").Value = "Hans";
            Assert.Equal("Hans", client.DataSources.UserDataSources.Item("UD_NAME").ValueEx);
            SystemDatasource.GetFromUID(form, "OCRD").InsertRecord(0);
            TextEdit.GetFromUID(form, "txtCard").Value = "Muster AG";
            Assert.Equal("Muster AG", SystemDatasource.GetFromUID(form, "OCRD").GetValue("CardName", 0));
            ComboBox.GetFromUID(form, "cmbKind").Select("S", ComboBox.SearchKey.ByValue);
            Assert.Equal("Supplier", ComboBox.GetFromUID(form, "cmbKind").Selected.Description);
            CheckBox.GetFromUID(form, "chkActive").Checked = true;
            Assert.True(((SAPbouiCOM.CheckBox)client.Items.Item("chkActive").Specific).Checked);
            OptionButton.GetFromUID(form, "optA").Selected = true;
            OptionButton.GetFromUID(form, "optB").Selected = true;
            Assert.False(OptionButton.GetFromUID(form, "optA").Selected);
            Folder.GetFromUID(form, "tab2").Select();
            Assert.Equal(2, form.PaneLevel);

            form.Mode = ModeComponent.FormModes.ADD;
            Assert.Equal(SAPbouiCOM.BoFormMode.fm_ADD_MODE, client.Mode);
            form.Freeze(true);
            Assert.Equal(1, client.FrozenCount);
            form.Freeze(false);
            form.Close();
            Assert.DoesNotContain(app.Forms.Cast<SAPbouiCOM.Form>(), f => f.UniqueID == "BLT_ALL");
        }
    }
}
