using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelreLio.UI.FormData
{
    /// <summary>
    /// Utility class for parsing form data placeholder syntax
    /// </summary>
    class PlaceHolderParser
    {
        #region properties

        /// <summary>
        /// $[datasource.field] with word characters only. The pattern is unanchored, so IsMatch is
        /// true wherever the token occurs in the string.
        /// </summary>
        private const string RX_TABLESYNTAX = @"\$\[\w+\.\w+\]"; //format:  $[datasource.field]
        /// <summary>
        /// The leading $ inside the brackets marks an item. The format and the row digits are each
        /// optional. With IgnoreCase, "number" matches as well.
        /// </summary>
        private const string RX_FORMSYNTAX = @"\$\[\$\w+\.\w+(\.Number|\.Currency|\.Date|\.0)?(\.\d+)?\]"; //format: $[item.column.format.row]

        public enum SyntaxType
        {
            Table = 0, //table
            Form = 1, //form items
            Invalid = 2 //invalid
        }

        public class TableInfo
        {
            public string TableName { get; set; }
            public string FieldName { get; set; }
        }

        public class FormInfo
        {
            public string FieldIndex { get; set; }
            public string Column { get; set; }
            public string Format { get; set; }
            /// <summary>
            /// -1 means no row was given.
            /// </summary>
            public int Row { get; set; }
            public enum FieldFormats
            {
                Number = 0,
                Currency,
                Date,
                String
            }

            public FormInfo()
            {
                this.FieldIndex = string.Empty;
                this.Column = string.Empty;
                // "0" is the default format and makes FormatValue return the value unchanged.
                this.Format = "0";
                this.Row = -1;
            }
        }

        #endregion

        public static SyntaxType GetSyntaxType(string placeHolder)
        {
            SyntaxType syntaxType = SyntaxType.Invalid;
            Regex reTable = new Regex(RX_TABLESYNTAX, RegexOptions.IgnoreCase);
            Regex reForm = new Regex(RX_FORMSYNTAX, RegexOptions.IgnoreCase);

            // Table syntax is tested first. A form placeholder cannot match it, because of the $
            // after the bracket.
            if (reTable.IsMatch(placeHolder))
            {
                syntaxType = SyntaxType.Table;
            }
            else if (reForm.IsMatch(placeHolder))
            {
                syntaxType = SyntaxType.Form;
            }

            return syntaxType;
        }

        public static TableInfo GetTableInfo(string placeHolder)
        {
            if (GetSyntaxType(placeHolder) != SyntaxType.Table)
                throw new Exception(String.Format("Invalid syntax: {0}", placeHolder));

            // The string must be just the placeholder. Example: "$[ORDR.DocNum]" (length 14) has
            // the dot at 6, which gives TableName "ORDR" and FieldName Substring(7, 6) "DocNum".
            int index = placeHolder.IndexOf('.');

            return new TableInfo() { TableName = placeHolder.Substring(2, index - 2), FieldName = placeHolder.Substring(index + 1, placeHolder.Length - index - 2) };
        }

        public static FormInfo GetFormInfo(string placeHolder)
        {
            SyntaxType syntaxType = GetSyntaxType(placeHolder);
            if (syntaxType != SyntaxType.Form)
                throw new Exception(String.Format("Invalid syntax: {0}", placeHolder));

            FormInfo formInfo = new FormInfo();
            
            // Example: "$[$38.1.Number.2]" (length 17) has dots at 5, 7 and 14. That gives
            // FieldIndex "38", Column "1", Format "Number" and Row 2.
            int col = placeHolder.IndexOf('.');
            int form = placeHolder.IndexOf('.', col + 1);
            int row = placeHolder.IndexOf('.', form + 1);

            formInfo.FieldIndex = placeHolder.Substring(3, col - 3);
            if (form >= 0) // format was specified in place holder string
            {
                formInfo.Column = placeHolder.Substring(col + 1, form - col - 1);

                if (row >= 0) // row number was specified in place holder string
                {
                    formInfo.Format = placeHolder.Substring(form + 1, row - form - 1);

                    // Note that the row information only applies for grids and matrices. This is the row number inside these forms
                    formInfo.Row = Int32.Parse(placeHolder.Substring(row + 1, placeHolder.Length - row - 2));
                }
                else // row number was not specified
                {
                    string last = placeHolder.Substring(form + 1, placeHolder.Length - form - 2);
                    // a digit segment other than the "0" format is the row number
                    if (last != "0" && Regex.IsMatch(last, @"^\d+$"))
                        formInfo.Row = Int32.Parse(last);
                    else
                        formInfo.Format = last;
                }
            }
            else // format and row number are not specified in placeholder string (should be a TextEdit)
            {
                formInfo.Column = placeHolder.Substring(col + 1, placeHolder.Length - col - 2);
            }

            return formInfo;
        }

        /// <summary>
        /// All table placeholders come first, then form ones, so the list order does not follow
        /// their position in the input.
        /// </summary>
        public static List<string> GetPlaceHolders(string input)
        {
            List<string> placeHolders = new List<string>();

            // Get placeholders of the form $[datasource.field]
            Regex reTable = new Regex(RX_TABLESYNTAX, RegexOptions.IgnoreCase);
            foreach (Match match in reTable.Matches(input))
            {
                placeHolders.Add(match.Value);
            }

            // Get remaining placeholders of the form $[$item.field]
            Regex reForm = new Regex(RX_FORMSYNTAX, RegexOptions.IgnoreCase);
            foreach (Match match in reForm.Matches(input))
            {
                placeHolders.Add(match.Value);
            }

            return placeHolders;
        }

    }
}
