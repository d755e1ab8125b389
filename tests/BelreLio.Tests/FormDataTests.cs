/*
 * Each test loads a form from XML whose rows come from the OCRD data source, then resolves
 * placeholders against it with FormDataHelper. Row -1 is passed every time, so only the
 * placeholder text picks the row. $[table.field] reads or writes a data source field. $[$item...]
 * addresses an item: for a text edit or checkbox the extra segments give a column and an optional
 * format, and for a matrix they give a column, an optional format and an optional row. Reads are
 * checked against the shown values, and writes through the raw client objects. Each form is closed
 * in finally.
 */
using System;
using System.Linq;
using BelreLio.UI.Components;
using BelreLio.UI.FormData;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Form data read and written through placeholders ($[table.field], $[$item.column.format.row]).</summary>
    public class FormDataTests
    {
        /// <summary>
        /// Form XML with {0} standing for the form uid, so each test loads its own form. Because
        /// string.Format fills it, the XML must contain no other braces. chkActive and colOk are
        /// the checkboxes: chkActive stores Y when checked and N when not. colCode and colName are
        /// bound to OCRD.
        /// </summary>
        private const string DataForm = @"<?xml version=""1.0"" encoding=""utf-16""?>
<Application><forms><action type=""add""><form FormType=""BLTEST_FD"" uid=""{0}"" title=""Form data"" visible=""1"" width=""300"" height=""200"">
<datasources><dbdatasources><action type=""add""><datasource tablename=""OCRD""/></action></dbdatasources></datasources>
<items><action type=""add"">
<item uid=""txtAmt"" type=""16"" width=""80"" height=""14""/>
<item uid=""chkActive"" type=""121"" width=""80"" height=""14""><specific caption=""Active"" val_on=""Y"" val_off=""N""/></item>
<item uid=""mtxCards"" type=""127"" top=""25"" width=""280"" height=""120""><specific><columns><action type=""add"">
<column uid=""colCode"" type=""16"" title=""Code""><databind databound=""1"" table=""OCRD"" alias=""CardCode""/></column>
<column uid=""colName"" type=""16"" title=""Name""><databind databound=""1"" table=""OCRD"" alias=""CardName""/></column>
<column uid=""colOk"" type=""121"" title=""Ok""/>
</action></columns></specific></item>
</action></items></form></action></forms></Application>";

        /// <summary>
        /// Inserts record 0 (C0001, Muster AG) and record 1 (C0002, Beispiel GmbH). The tests read
        /// them back in matrix rows 1 and 2.
        /// </summary>
        private static Form LoadCards(string uid)
        {
            Form form = Form.GetFormFromXML(string.Format(DataForm, uid));
            SystemDatasource cards = SystemDatasource.GetFromUID(form, "OCRD");
            cards.InsertRecord(0);
            cards.SetValue("CardCode", 0, "C0001");
            cards.SetValue("CardName", 0, "Muster AG");
            cards.InsertRecord(1);
            cards.SetValue("CardCode", 1, "C0002");
            cards.SetValue("CardName", 1, "Beispiel GmbH");
            return form;
        }

        [Fact]
        public void PlaceholdersOfAQueryAreReadFromTheFormAndWrittenBack()
        {
            var app = Client.App;
            Form form = LoadCards("BLT_FD1");
            try
            {
                // "CHF 1'234.50" feeds two placeholders below: the Number format gives 1234.50,
                // without the apostrophe, and the Currency format gives CHF.
                TextEdit.GetFromUID(form, "txtAmt").Value = "CHF 1'234.50";
                string query = "WHERE \"CardName\" = '$[OCRD.CardName]' AND \"Balance\" > $[$txtAmt.0.Number] AND \"Currency\" = '$[$txtAmt.0.Currency]'"
                    + " AND \"Partner\" = '$[$mtxCards.colName.0.2]' AND \"Second\" = '$[$mtxCards.colName.2]' AND \"Active\" = '$[$chkActive.0]'";

                // Placeholders come back in the order they appear in the query, and that order is
                // what the expected array below relies on.
                var values = PlaceHolderParser.GetPlaceHolders(query).Select(p => p + "=" + FormDataHelper.GetFormData(form, -1, p));
                // Matrix row 2 holds record 1, so Beispiel GmbH is returned whether or not a
                // format segment (0) comes before the row. The unchecked checkbox reads as its off
                // value, N.
                Assert.Equal(new[] { "$[OCRD.CardName]=Muster AG", "$[$txtAmt.0.Number]=1234.50", "$[$txtAmt.0.Currency]=CHF",
                    "$[$mtxCards.colName.0.2]=Beispiel GmbH", "$[$mtxCards.colName.2]=Beispiel GmbH", "$[$chkActive.0]=N" }, values);

                // Each write is checked on the client objects, not on the wrapper, so the value
                // must really reach the client.
                FormDataHelper.SetFormData(form, -1, "$[OCRD.CardName]", "Neu AG");
                FormDataHelper.SetFormData(form, -1, "$[$mtxCards.colOk.0.2]", "Y");
                FormDataHelper.SetFormData(form, -1, "$[$chkActive.0]", "Y");
                var client = app.Forms.Item("BLT_FD1");
                Assert.Equal("Neu AG", client.DataSources.DBDataSources.Item("OCRD").GetValue("CardName", 0));
                Assert.True(((SAPbouiCOM.CheckBox)((SAPbouiCOM.Matrix)client.Items.Item("mtxCards").Specific).Columns.Item("colOk").Cells.Item(2).Specific).Checked);
                Assert.True(((SAPbouiCOM.CheckBox)client.Items.Item("chkActive").Specific).Checked);
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>
        /// Without a row segment, a matrix placeholder follows the selected row. Placeholders or
        /// values that cannot be resolved throw.
        /// </summary>
        [Fact]
        public void MatrixPlaceholdersWithoutARowUseTheSelectedRowAndWrongPlaceholdersOrValuesThrow()
        {
            var app = Client.App;
            Form form = LoadCards("BLT_FD2");
            try
            {
                // With no row selected yet, the first row (C0001) is used.
                Assert.Equal("C0001", FormDataHelper.GetFormData(form, -1, "$[$mtxCards.colCode]"));
                ((Matrix)Item.GetFromUID(form, "mtxCards")).Columns["colCode"].Cells[1].Click(MatrixColumn.ClickTypes.Regular, MatrixColumn.Modifier.None);
                // After a click on the second record's cell, the same placeholder returns C0002.
                Assert.Equal("C0002", FormDataHelper.GetFormData(form, -1, "$[$mtxCards.colCode]"));
                // A write with no row also goes to the selected row, and so to data source record
                // 1.
                FormDataHelper.SetFormData(form, -1, "$[$mtxCards.colName]", "Zweite AG");
                Assert.Equal("Zweite AG", SystemDatasource.GetFromUID(form, "OCRD").GetValue("CardName", 1));

                CheckBox.GetFromUID(form, "chkActive").Checked = true;
                // "X" is neither the on value nor the off value, so the write throws and the
                // checkbox stays checked.
                Assert.Throws<Exception>(() => FormDataHelper.SetFormData(form, -1, "$[$chkActive.0]", "X"));
                Assert.True(CheckBox.GetFromUID(form, "chkActive").Checked);
                // A placeholder naming only a table throws, and so does one naming a table the
                // form has no data source for (OCRY).
                Assert.Throws<Exception>(() => FormDataHelper.GetFormData(form, -1, "$[OCRD]"));
                Assert.Throws<Exception>(() => FormDataHelper.GetFormData(form, -1, "$[OCRY.Name]"));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
