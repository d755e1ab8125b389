/*
 * Reads and writes values on a client form by placeholder string. The public GetFormData and
 * SetFormData ask PlaceHolderParser whether the placeholder names a datasource field or a form
 * item, then pass the parsed parts to private overloads. Those overloads first find which form
 * holds the target, either the form itself or its UDF form, and then read or write a system
 * datasource at offset 0, or an item according to its type. Number and currency values that are
 * read are split by FormatValue, using settings that AdminInfo loads once from the database and
 * keeps for the rest of the process.
 */
using System;
using BelreLio.UI.Components;
using BelreLio.UI;
using BelreLio.Utils;

namespace BelreLio.UI.FormData
{
    /// <summary>
    /// Helper class for retrieval/insertion of data based on string placeholder syntax
    /// </summary>
    class FormDataHelper
    {
        /// <summary>
        /// Caches the decimal separator, the thousands separator and the currency-side flag from
        /// the first OADM row. The query runs only on the first GetInstance call and the values are
        /// kept for the life of the process, so later changes in the database are not seen.
        /// </summary>
        private class AdminInfo
        {
            /// <summary>
            /// Null until the first number or currency format is requested, then set once by
            /// GetInstance.
            /// </summary>
            private static AdminInfo instance;
            public string DecSep { get; set; }
            public string ThousSep { get; set; }
            public bool CurOnRight { get; set; }

            public static AdminInfo GetInstance()
            {
                if (instance == null)
                    instance = new FormDataHelper.AdminInfo();

                return instance;
            }

            private AdminInfo()
            {
                // Uses bracketed identifiers for the default database type; for HANA these are
                // replaced below with double-quoted ones, because HANA SQL does not accept
                // brackets.
                string query = "SELECT TOP 1 [DecSep], [ThousSep], [CurOnRight] FROM [OADM]";

                if (Global.DbType == Global.DATABASE.HANA)
                    query = "SELECT TOP 1 \"DecSep\", \"ThousSep\", \"CurOnRight\" FROM \"OADM\"";

                using (var dr = SQL.ExecuteReader(query))
                {
                    // If OADM has no row, DecSep and ThousSep stay null and CurOnRight stays
                    // false, so FormatValue then treats the currency symbol as standing on the
                    // left.
                    if (dr.Read())
                    {
                        this.DecSep = dr[0].ToString();
                        this.ThousSep = dr[1].ToString();
                        // Only the exact string "Y" counts as true. Any other value is false,
                        // including a database null, which ToString turns into an empty string.
                        this.CurOnRight = dr[2].ToString() == "Y";
                    }
                }
            }
        }

        /// <summary>
        /// Get Form/Datasource data based on internal SAPBO placeholder syntax
        /// </summary>
        /// <param name="form">Form</param>
        public static string GetFormData(Form form, int row, string placeHolder)
        {
            string value = String.Empty;
            PlaceHolderParser.SyntaxType syntaxType = PlaceHolderParser.GetSyntaxType(placeHolder);

            //placeholder syntax for data retrieval is $[table.field] or $[Item.column.DataFormat(Number|Currency|Date).SpecificRow]
            switch (syntaxType)
            {
                case PlaceHolderParser.SyntaxType.Table: //general table syntax
                    // Example: $[ds.field] yields TableName "ds" and FieldName "field"; the
                    // datasource read itself always uses offset 0.
                    PlaceHolderParser.TableInfo tableInfo = PlaceHolderParser.GetTableInfo(placeHolder);
                    value = GetFormData(form, row, tableInfo.TableName, tableInfo.FieldName);
                    break;

                case PlaceHolderParser.SyntaxType.Form: //item syntax
                    PlaceHolderParser.FormInfo formInfo = PlaceHolderParser.GetFormInfo(placeHolder);
                    // A row given in the placeholder replaces the caller's row. Without one,
                    // FormInfo.Row stays -1 and the caller's row is passed on; a negative value
                    // makes grids and matrices fall back to the selected or first row. Example:
                    // $[$12.col.Number.3] uses row 3 whatever the caller passed.
                    if (formInfo.Row >= 0)
                        row = formInfo.Row;
                    value = GetFormData(form, row, formInfo.FieldIndex, formInfo.Column, formInfo.Format);
                    break;
                default:
                    // Reached for SyntaxType.Invalid, that is, when neither placeholder pattern is
                    // found in the string.
                    throw new Exception(String.Format("Invalid placeholder: {0}", placeHolder));
            }

            return value;
        }

        /// <summary>
        /// Set Form/Datasource data based on internal SAPBO placeholder syntax
        /// </summary>
        /// <param name="form">Form</param>
        public static void SetFormData(Form form, int row, string placeHolder, string value)
        {
            PlaceHolderParser.SyntaxType syntaxType = PlaceHolderParser.GetSyntaxType(placeHolder);

            //placeholder syntax for data retrieval is $[table.field] or $[Item.column.DataFormat(Number|Currency|Date).SpecificRow]
            switch (syntaxType)
            {
                case PlaceHolderParser.SyntaxType.Table: //general table syntax
                    PlaceHolderParser.TableInfo tableInfo = PlaceHolderParser.GetTableInfo(placeHolder);
                    SetDatasource(form, row, tableInfo.TableName, tableInfo.FieldName, value);
                    break;

                case PlaceHolderParser.SyntaxType.Form: //item syntax
                    PlaceHolderParser.FormInfo formInfo = PlaceHolderParser.GetFormInfo(placeHolder);
                    if (formInfo.Row >= 0)
                        row = formInfo.Row;
                    // Unlike the read path, the placeholder's format segment is not passed on
                    // here; the value is written as given.
                    SetFormData(form, row, formInfo.FieldIndex, formInfo.Column, value);
                    break;
                default:
                    throw new Exception(String.Format("Invalid placeholder: {0}", placeHolder));
            }
        }

        #region GET

        /// <summary>
        /// Trim strips whitespace at both ends of the value, not only the trailing padding.
        /// </summary>
        private static string GetFormData(Form form, int row, string tableName, string fieldName)
        {
            form = GetDatasourceForm(form, tableName);
            if (form == null)
                throw new Exception(String.Format("Invalid datasource: {0}", tableName));

            SystemDatasource ds = form.SystemDataSources[tableName];

            return ds.GetValue(fieldName, 0).Trim(); // Appears to contain whitespaces at the end
        }

        /// <summary>
        /// Returns the item's text after FormatValue has applied the placeholder's format.
        /// Checkboxes instead return ValOn or ValOff without formatting, and any other item type
        /// throws.
        /// </summary>
        private static string GetFormData(Form form, int row, string fieldIndex, string fieldColumn, string fieldFormat)
        {
            form = GetItemForm(form, fieldIndex);
            if (form == null)
                throw new Exception(String.Format("Invalid item: {0}", fieldIndex));

            string value = String.Empty;
            Item item = form.Items[fieldIndex];

            switch (item.Type)
            {
                case Item.ItemType.TextEdit:
                    value = FormatValue(((TextEdit)item).Value, fieldFormat);
                    break;
                case Item.ItemType.ComboBox:
                    value = FormatValue(((ComboBox)item).Value, fieldFormat);
                    break;
                case Item.ItemType.ExtendedTextEdit:
                    value = FormatValue(((ExtendedTextEdit)item).Value, fieldFormat);
                    break;
                case Item.ItemType.Grid:
                    Grid grid = (Grid)item;
                    // A negative row means none was given, so the first selected grid row in row
                    // order is used, or row 0 when nothing is selected. A row that was given is
                    // used unchanged, unlike in the matrix case.
                    if (row < 0)
                        row = (grid.SelectedRows.Count > 0) ? grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder) : 0; //safety net for cases where form data is fetched before any row is selected (e.g. default form data)

                    value = FormatValue(grid.GetValue(fieldColumn, row), fieldFormat);
                    break;
                case Item.ItemType.Matrix:
                    Matrix matrix = (Matrix)item;

                    // A row that is given, or one found as selected, is lowered by one before
                    // GetValue. Example: placeholder row 3, or a selected row reported as 3, reads
                    // matrix index 2. With no selection the first row, 0, is used, and a matrix
                    // without rows gets -1.
                    if (row < 0)
                    {
                        row = matrix.SelectedRows.GetNextSelected(0, Matrix.SelectedMatrixRows.OrderTypes.RowOrder); //safety net for cases where form data is fetched before any row is selected (e.g. default form data)
                        if (row < 0)
                        {
                            row = (matrix.Rows.Count > 0) ? 0 : -1; //if no rows have been selected but there are rows, point to first row
                        }
                        else
                        {
                            row = row - 1;
                        }
                    }
                    else
                    { 
                        row = row - 1; //for some reason, matrix rows start at 1 when $[DocumentRowNum] (which would normally point at Row = 0) is specified in placeholder
                    }

                    value = FormatValue(matrix.GetValue(fieldColumn, row), fieldFormat);
                    break;
                case Item.ItemType.CheckBox:
                    // Bypasses FormatValue: the stored on or off value is returned as it is.
                    value = ((CheckBox)item).Checked ? ((CheckBox)item).ValOn : ((CheckBox)item).ValOff;
                    break;
                default:
                    throw new Exception(String.Format("Item type not supported: {0}", item.Type.ToString()));
            }

            return value;
        }

        #endregion


        #region SET

        /// <summary>
        /// Writes the field at offset 0 of the datasource found on the form or its UDF form; the
        /// row argument does not change where the value goes.
        /// </summary>
        private static void SetDatasource(Form form, int row, string tableName, string fieldName, string value)
        {
            form = GetDatasourceForm(form, tableName);
            if (form == null)
                throw new Exception(String.Format("Invalid datasource: {0}", tableName));

            SystemDatasource ds = form.SystemDataSources[tableName];

            ds.SetValue(fieldName, 0, value);
        }

        /// <summary>
        /// Follows the read overload's form lookup and row rules. Checkboxes, however, accept only
        /// their exact on or off values.
        /// </summary>
        private static void SetFormData(Form form, int row, string fieldIndex, string fieldColumn, string value)
        {
            form = GetItemForm(form, fieldIndex);
            if (form == null)
                throw new Exception(String.Format("Invalid item: {0}", fieldIndex));

            Item item = form.Items[fieldIndex];

            switch (item.Type)
            {
                case Item.ItemType.TextEdit:
                    ((TextEdit)item).Value = value;
                    break;
                case Item.ItemType.ExtendedTextEdit:
                    ((ExtendedTextEdit)item).Value = value;
                    break;
                case Item.ItemType.ComboBox:
                    ((ComboBox)item).Value = value;
                    break;
                case Item.ItemType.Grid:
                    Grid grid = (Grid)item;
                    if (row < 0)
                        row = (grid.SelectedRows.Count > 0) ? grid.SelectedRows.RowIndex(0, Grid.SelectedGridRows.OrderTypes.RowOrder) : 0; //safety net for cases where form data is fetched before any row is selected (e.g. default form data)

                    grid.SetValue(fieldColumn, row, value);
                    break;
                case Item.ItemType.Matrix:
                    Matrix matrix = (Matrix)item;

                    if (row < 0)
                    {
                        row = matrix.SelectedRows.GetNextSelected(0, Matrix.SelectedMatrixRows.OrderTypes.RowOrder); //safety net for cases where form data is fetched before any row is selected (e.g. default form data)
                        if (row < 0)
                        {
                            row = (matrix.Rows.Count > 0) ? 0 : -1; //if no rows have been selected but there are rows, point to first row
                        }
                        else
                        {
                            row = row - 1;
                        }
                    }
                    else
                    {
                        row = row - 1; //for some reason, matrix rows start at 1 when $[DocumentRowNum] (which would normally point at Row = 0) is specified in placeholder
                    }

                    // Checkbox columns are set through the cell's SAPbouiCOM checkbox, where "Y"
                    // checks it and any other value clears it; all other column types go through
                    // matrix.SetValue.
                    MatrixColumn column = matrix.Columns[fieldColumn];
                    // Check if the column is a checkbox
                    if (column.Type == MatrixColumn.MatrixItemType.CheckBox)
                        ((SAPbouiCOM.CheckBox)column.Cells[row].Specific).Checked = value == "Y";
                    else
                        matrix.SetValue(fieldColumn, row, value);
                    break;
                case Item.ItemType.CheckBox:
                    CheckBox checkbox = (CheckBox)item;
                    // The comparison is exact and case-sensitive, so a value that matches neither
                    // ValOn nor ValOff throws and the box is not changed.
                    if (value == checkbox.ValOn)
                    {
                        checkbox.Checked = true; 
                    }
                    else if (value == checkbox.ValOff)
                    {
                        checkbox.Checked = false; 
                    }
                    else
                    {
                        throw new Exception(String.Format("Invalid value: {0}, Item: {1}", value, item.UniqueID));
                    }
 
                    break;
                default:
                    throw new Exception(String.Format("Item type not supported: {0}", item.Type.ToString()));
            }
        }

        #endregion


        #region helper functions

        /// <summary>
        /// Prefers the form that was passed in and falls back to its UDF form. Returns null when
        /// the item is on neither, which both callers turn into an "Invalid item" exception.
        /// </summary>
        private static Form GetItemForm(Form form, string itemUID)
        {
            Form outputForm = null;

            if (ItemExists(form, itemUID))
            {
                outputForm = form;
            }
            else if (UDFFormExists(form) && ItemExists(form.UDFForm, itemUID))
            {
                outputForm = form.UDFForm;
            }

            return outputForm;
        }

        /// <summary>
        /// Searches the form's system datasources by UniqueID, then those of its UDF form if there
        /// is one, and returns null when nothing matches. The main form is checked first, so a
        /// datasource present on both forms resolves to the main form.
        /// </summary>
        private static Form GetDatasourceForm(Form form, string uniqueId)
        {
            Form outputForm = null;

            foreach (SystemDatasource tbl in form.SystemDataSources.Values)
            {
                if (tbl.UniqueID == uniqueId)
                {
                    outputForm = form;
                    break;
                }
            }
            
            if (outputForm == null && UDFFormExists(form))
            {
                foreach (SystemDatasource tbl in form.UDFForm.SystemDataSources.Values)
                {
                    if (tbl.UniqueID == uniqueId)
                    {
                        outputForm = form.UDFForm;
                        break;
                    }
                }
            }

            return outputForm;
        }

        /// <summary>
        /// Any exception raised while reading UDFForm is treated as there being no UDF form.
        /// </summary>
        private static bool UDFFormExists(Form form)
        {
            try
            {
                return form.UDFForm != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Relies on Item.GetFromUID throwing for an unknown UID. The item it finds is discarded,
        /// and any exception at all, not only a missing item, counts as absent.
        /// </summary>
        private static bool ItemExists(Form form, string itemUID)
        {
            try
            {
                Item item = Item.GetFromUID(form, itemUID);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only "number" and "currency", in any letter case, change the value; other formats such
        /// as "Date" or the default "0" return it unchanged. The value is split at single spaces,
        /// and only exactly two parts are treated as an amount plus a symbol. Example: "12.50 EUR"
        /// with CurOnRight true gives "12.50", passed to NormalizeDecimalString, for number, and
        /// "EUR" for currency. A value with no space or with two spaces is returned as it is.
        /// </summary>
        private static string FormatValue(string value, string fieldFormat)
        {
            string returnValue = String.Empty;

            if (fieldFormat.ToLower() == "number" || fieldFormat.ToLower() == "currency")
            {
                var adminInfo = AdminInfo.GetInstance();
                var values = value.Split(new char[] {' '});

                // Value consists of an amount and a currency symbol
                if (values.Length == 2)
                {
                    if (fieldFormat.ToLower() == "number")
                    {
                        // Take the amount part and normalize its decimal separator
                        returnValue = BelreLio.Utils.Misc.NormalizeDecimalString(adminInfo.CurOnRight ? values[0] : values[1]);
                    }
                    else if (fieldFormat.ToLower() == "currency")
                    {
                        // CurOnRight indicates if the currency symbol is on the right or not
                        returnValue = adminInfo.CurOnRight ? values[1] : values[0];
                    }
                }
                else
                {
                    returnValue = value;
                }
            }
            else
            {
                returnValue = value;
            }

            return returnValue;
        }

        #endregion
    }
}
