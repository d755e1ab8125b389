/*
 * Writes values into the items of a form loaded from XML, then reads them back by expanding
 * [%type;item;column;row;K] placeholders in query text. The ParameterWriter and ParameterReader
 * calls work on edit texts, a combo box, a check box, a grid bound to a data table and a matrix
 * bound to OCRD. Reading formats each value by its type letter, and an item type neither side
 * handles throws.
 */
using System;
using BelreLio.UI.Components;
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Values written to form items and read back into query text ([%type;item;column;row;K]).</summary>
    public class ParameterTests
    {
        /// <summary>
        /// Template for the form, with its uid filled in by string.Format. Item type 16 is used for
        /// edit texts and columns, and 113, 121, 116, 128 and 127 are the combo, check box, link,
        /// grid and matrix.
        /// </summary>
        private const string ParameterForm = @"<?xml version=""1.0"" encoding=""utf-16""?>
<Application><forms><action type=""add""><form FormType=""BLTEST_PAR"" uid=""{0}"" title=""Parameters"" visible=""1"" width=""300"" height=""200"">
<datasources><dbdatasources><action type=""add""><datasource tablename=""OCRD""/></action></dbdatasources>
<datatables><action type=""add""><datatable uid=""DT_ROWS""><columns><column uid=""Name"" maxlength=""20""/></columns></datatable></action></datatables></datasources>
<items><action type=""add"">
<item uid=""txtName"" type=""16"" width=""80"" height=""14""/>
<item uid=""txtAmt"" type=""16"" width=""80"" height=""14""/>
<item uid=""txtEmpty"" type=""16"" width=""80"" height=""14""/>
<item uid=""cmbKind"" type=""113"" width=""80"" height=""14""><specific><ValidValues><action type=""add"">
<ValidValue value=""C"" description=""Customer""/><ValidValue value=""S"" description=""Supplier""/></action></ValidValues></specific></item>
<item uid=""chkActive"" type=""121"" width=""80"" height=""14""><specific caption=""Active"" val_on=""Y"" val_off=""N""/></item>
<item uid=""lnkCard"" type=""116"" width=""10"" height=""10""/>
<item uid=""grdRows"" type=""128"" width=""80"" height=""40""><specific DataTable=""DT_ROWS""/></item>
<item uid=""mtxCards"" type=""127"" top=""25"" width=""280"" height=""120""><specific><columns><action type=""add"">
<column uid=""colCode"" type=""16"" title=""Code""><databind databound=""1"" table=""OCRD"" alias=""CardCode""/></column>
<column uid=""colName"" type=""16"" title=""Name""><databind databound=""1"" table=""OCRD"" alias=""CardName""/></column>
</action></columns></specific></item>
</action></items></form></action></forms></Application>";

        [Fact]
        public void ValuesWrittenToAFormAreReadBackIntoQueryText()
        {
            var app = Client.App;
            Form form = Form.GetFormFromXML(string.Format(ParameterForm, "BLT_PAR1"));
            try
            {
                SystemDatasource cards = SystemDatasource.GetFromUID(form, "OCRD");
                // Two records give the matrix rows 1 and 2 to write into.
                cards.InsertRecord(0);
                cards.InsertRecord(1);
                ParameterWriter.WriteFormParameter("BLT_PAR1", "txtName", "O'Brien");
                ParameterWriter.WriteFormParameter(form, "txtAmt", "1'234.50 CHF");
                ParameterWriter.WriteFormParameter(form, "chkActive", "Y");
                // Matrix row 2 is the second row, and it reaches datasource record 1, as the
                // assertion below checks.
                ParameterWriter.WriteFormParameter(form, "mtxCards", "colName", 2, "Zweite AG");
                ((SAPbouiCOM.ComboBox)app.Forms.Item("BLT_PAR1").Items.Item("cmbKind").Specific).Select("S", SAPbouiCOM.BoSearchKey.psk_ByValue);

                // A and N format text and numbers, S reads a combo's description, and K reads its
                // key.
                string query = ParameterReader.ReplaceStringParameter("BLT_PAR1", "WHERE \"CardName\" IN ([%A;txtName], [%A;mtxCards;colName;2]) AND \"Balance\" > [%N;txtAmt] + [%N;txtEmpty]"
                    + " AND \"CardType\" = [%A;cmbKind;;;K] AND \"Active\" = [%A;chkActive] -- [%S;cmbKind] [%A]");

                // O'Brien is quoted with its apostrophe doubled. "1'234.50 CHF" becomes 1234.50
                // and the empty txtEmpty becomes 0. The combo gives 'S' by key and Supplier as
                // description, and a bare [%A] expands to nothing.
                Assert.Equal("WHERE \"CardName\" IN ('O''Brien', 'Zweite AG') AND \"Balance\" > 1234.50 + 0 AND \"CardType\" = 'S' AND \"Active\" = 'Y' -- Supplier ", query);
                Assert.Equal("Zweite AG", cards.GetValue("CardName", 1));
                DataTable.GetFromUID(form, "DT_ROWS").Rows.Add();
                DataTable.GetFromUID(form, "DT_ROWS").Rows.Add();
                // Grid rows are written by 1-based number here, so row 1 is the first of the two
                // rows added above.
                ParameterWriter.WriteFormParameter(form, "grdRows", "Name", 1, "Erste");
                // With no row given, the first row's value is read back; row 2 was never written,
                // so it reads as ''.
                Assert.Equal("'Erste' ''", ParameterReader.ReplaceStringParameter("BLT_PAR1", "[%A;grdRows;Name] [%A;grdRows;Name;2]"));
                // The link button is not handled by reader or writer, and both calls throw
                // Exception.
                Assert.Throws<Exception>(() => ParameterReader.ReadFormParameter(form, "lnkCard"));
                Assert.Throws<Exception>(() => ParameterWriter.WriteFormParameter(form, "lnkCard", "C0001"));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
