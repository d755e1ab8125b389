/*
 * Tests how the client's data-bound controls hold and show data, all through the framework's
 * wrapper types. A grid's columns, rows and values come from SQL run against the company database,
 * and edits on the grid reach its data table. A data table built in code is also saved to XML and
 * restored from it. A matrix shows the records of a system datasource and raises combo events.
 * Each test creates or loads its own form and closes it in a finally block, so that a failed
 * assertion leaves no form open.
 */
using System;
using System.Linq;
using BelreLio.UI.Components;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Grids, data tables, DB data sources and matrices of forms in the client.</summary>
    public class ClientDataTests
    {
        [Fact]
        public void GridShowsAQueryOnTheCompanyDatabase()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_GRID", "BLT_GRID");
            // The grid item is added before Load, so it already exists when GetFromUID looks it up
            // by uid.
            form.AddItem(Grid.CreateNew("grdCards"));
            form.Load();
            try
            {
                Grid grid = Grid.GetFromUID(form, "grdCards");
                grid.ExecuteQuery("SELECT \"CardCode\", \"CardName\" FROM \"OCRD\" WHERE \"CardCode\" = 'C0001'");
                // The grid's columns follow the query's select list, in the same order.
                Assert.Equal(new[] { "CardCode", "CardName" }, grid.Columns.Values.Select(c => c.UniqueID));
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Muster AG", grid.GetValue("CardName", 0));
                Assert.Equal(1, grid.Columns["CardName"].Cells.Count);
                // SetValue on the grid writes through to its DataTable, which the next assertion
                // reads back.
                grid.SetValue("CardName", 0, "Muster & Co");
                Assert.Equal("Muster & Co", grid.DataTable.GetValue("CardName", 0));
                Assert.Equal("C0001", grid.DataTable.Columns["CardCode"].Cells[0].Value);
                Assert.Equal(DataColumn.DataColumnTypes.AlphaNumeric, grid.DataTable.Columns["CardCode"].Type);

                // Framework row indexes start at 0, so this selects the single row the query
                // returned.
                grid.SelectedRows.Add(0);
                Assert.True(grid.Rows.IsSelected(0));
                Assert.Equal(0, grid.SelectedRows.RowIndex(0));
                // A new query replaces the grid's columns and rows, and the assertion after it
                // shows the earlier selection is gone too.
                grid.ExecuteQuery("SELECT \"Code\", \"Name\" FROM \"OCRY\" WHERE \"Code\" = 'CH'");
                Assert.False(grid.Rows.IsSelected(0));
                Assert.Equal("Switzerland", grid.GetValue("Name", 0));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DataTableOfAFormHoldsColumnsAndRowsSetByCode()
        {
            var app = Client.App;
            Form form = Form.CreateNewForm("BLTEST_DT", "BLT_DT");
            form.AddDataTable(DataTable.CreateNew("DT_LINES"));
            form.Load();
            try
            {
                DataTable table = DataTable.GetFromUID(form, "DT_LINES");
                table.Columns.Add("Item", DataColumn.DataColumnTypes.AlphaNumeric, 20);
                table.Columns.Add("Qty", DataColumn.DataColumnTypes.Integer);
                // The first Add appends row 0. The values set below go into that row.
                table.Rows.Add();
                table.SetValue("Item", 0, "Screw");
                table.SetValue("Qty", 0, "40");
                // Rows.Add(0) inserts a new empty row at index 0 and moves the filled row to index
                // 1. That is why Item at row 0 is "" and GetValue(1, 1) (column 1, Qty; row 1) is
                // "40".
                table.Rows.Add(0);
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("", table.GetValue("Item", 0));
                Assert.Equal("40", table.GetValue(1, 1));
                Assert.Equal(DataColumn.DataColumnTypes.Integer, DataColumn.GetFromUID(table, "Qty").Type);

                // This is a second lookup of the same uid. After table.Clear, loading the XML into
                // copy brings the rows back, with Screw still at row 1.
                DataTable copy = DataTable.GetFromUID(form, "DT_LINES");
                string xml = table.GetAsXml();
                table.Clear();
                Assert.Equal(0, table.Rows.Count);
                copy.LoadFromXml(xml);
                Assert.Equal("Screw", copy.GetValue("Item", 1));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void MatrixShowsTheRecordsOfItsSystemDatasource()
        {
            var app = Client.App;
            // The form's XML is a template whose uid placeholder is filled here.
            Form form = Form.GetFormFromXML(string.Format(ClientFormTests.BatchForm, "BLT_MTX"));
            try
            {
                SystemDatasource cards = SystemDatasource.GetFromUID(form, "OCRD");
                Assert.Contains(cards.Fields, f => f.Name == "CardName" && f.FieldType == SystemDatasource.Field.FieldsType.AlphaNumeric);
                // Query runs before the records are inserted, so the two InsertRecord calls below
                // set the size to exactly 2.
                cards.Query();
                cards.InsertRecord(0);
                cards.SetValue("CardCode", 0, "C0001");
                cards.SetValue("CardName", 0, "Muster AG");
                cards.InsertRecord(1);
                cards.SetValue("CardCode", 1, "C0002");
                Assert.Equal(2, cards.Size);

                Matrix matrix = (Matrix)Item.GetFromUID(form, "mtxCards");
                // The matrix row count follows the datasource size.
                Assert.Equal(2, matrix.Rows.Count);
                Assert.Equal("Muster AG", matrix.GetValue("colName", 0));
                // Framework matrix row 1 maps to datasource record 1, the second record.
                matrix.SetValue("colName", 1, "Beispiel GmbH");
                Assert.Equal("Beispiel GmbH", cards.GetValue("CardName", 1));
                MatrixColumn code = matrix.Columns["colCode"];
                Assert.Equal("Code", code.Value);
                Assert.Equal("C0002", ((SAPbouiCOM.EditText)code.Cells[1].Specific).Value);
                // Cells[1] is the second row. GetNextSelected then returns 2 because the client's
                // own row numbers start at 1.
                code.Cells[1].Click(MatrixColumn.ClickTypes.Regular, MatrixColumn.Modifier.None);
                Assert.Equal(2, matrix.SelectedRows.GetNextSelected(0, Matrix.SelectedMatrixRows.OrderTypes.RowOrder));

                var seen = new System.Collections.Generic.List<string>();
                MatrixColumn kind = matrix.Columns["colKind"];
                // Selecting in Cells[1] reports e.Row as 2, so the after-handler subtracts 1 to
                // index Cells again.
                kind.AddHandler_ComboSelect(ModeComponent.FormModes.ALL, e => seen.Add("before " + e.ColUID + " " + e.Row), e => seen.Add("after " + ((SAPbouiCOM.ComboBox)kind.Cells[e.Row - 1].Specific).Selected.Value));
                ((SAPbouiCOM.ComboBox)kind.Cells[1].Specific).Select("L", SAPbouiCOM.BoSearchKey.psk_ByValue);
                Assert.Equal(new[] { "before colKind 2", "after L" }, seen);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
