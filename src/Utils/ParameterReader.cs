using System;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SAPbouiCOM;
using fwUI = BelreLio.UI.Components;
using fm = BelreLio.Messaging;

using sBo = SAPbobsCOM;
using System.Collections.Generic;

namespace BelreLio.Utils
{
    /// <summary>
    /// Class for ParameterReader
    /// </summary>
    public class ParameterReader
    {
		#region reading parameter from form

		/// <summary>
		/// returns the string from the form item
		/// </summary>
		/// <param name="formUID">string</param>
		/// <param name="itemUID">string</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(string formUID, string itemUID) {
			// The formUID overloads look the form up by UID. An empty column and row 0 mean the
			// item is read as a plain field, not as a cell.
			fwUI.Form frm = fwUI.Form.GetFormFromUID(formUID);
			fwUI.Item item = frm.Items[itemUID];
			return ReadFormParameter(frm, item, "", 0);
		}

		/// <summary>
		/// returns the string from the form item
		/// </summary>
		/// <param name="form">swiss-form to read from</param>
		/// <param name="itemUID">string</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(fwUI.Form form, string itemUID) {
			fwUI.Item item = form.Items[itemUID];
			return ReadFormParameter(form, item, "", 0);
		}

		/// <summary>
		/// returns the string from the form item
		/// </summary>
		/// <param name="form">swiss-form</param>
		/// <param name="item">swiss-item</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(fwUI.Form form, fwUI.Item item) {
			return ReadFormParameter(form, item, "", 0);
		}

		/// <summary>
		/// returns the string from the form and grid item (no integration)
		/// </summary>
		/// <param name="formUID">string</param>
		/// <param name="itemUID">string</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <returns>string</returns>
		public static string ReadFormParameter( string formUID, string itemUID, string colUID, int row) {
			fwUI.Form frm = fwUI.Form.GetFormFromUID(formUID);
			fwUI.Item item = frm.Items[itemUID];
			return ReadFormParameter(frm, item, colUID, row);
		}

		/// <summary>
		/// returns the string from the form and grid item (no integration)
		/// </summary>
		/// <param name="form">form</param>
		/// <param name="itemUID">string</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(fwUI.Form form, string itemUID, string colUID, int row) {
			fwUI.Item item = form.Items[itemUID];
			return ReadFormParameter(form, item, colUID, row);
		}

		/// <summary>
		/// returns the string from the form and grid item (no integration)
		/// </summary>
		/// <param name="form">swiss-form to read from</param>
		/// <param name="item">swiss-item</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(fwUI.Form form, fwUI.Item item, string colUID, int row)
		{
			return ReadFormParameter(form, item, colUID, row, false);
		}

		/// <summary>
		/// returns the string from the form and grid item (no integration)
		/// </summary>
		/// <param name="form">swiss-form to read from</param>
		/// <param name="item">swiss-item</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <param name="getKey">bool</param>
		/// <returns>string</returns>
		public static string ReadFormParameter(fwUI.Form form, fwUI.Item item, string colUID, int row, bool getKey)
		{
			//CheckBox
			if ( item is fwUI.CheckBox ) {
				// Check boxes return their bound ValOn or ValOff text instead of a bool, so the
				// result can go straight into query text.
				if (((fwUI.CheckBox)item).Checked == false)
					return ((fwUI.CheckBox)item).ValOff;
				else
					return ((fwUI.CheckBox)item).ValOn;
			}

			if ( item is fwUI.OptionButton ) {
				if ( ((fwUI.OptionButton)item).Selected == false )
					return ((fwUI.OptionButton)item).ValOff;
				else
					return ((fwUI.OptionButton)item).ValOn;
			}

			//GridItem
			if ( item is fwUI.Grid ) {
				fwUI.Grid grid = (fwUI.Grid)item;
				fwUI.GridColumn gc = grid.Columns[colUID];

				// Combo columns return the Description of the selected entry, or its Value when
				// getKey is set. No selection returns "" instead of null.
				if ( gc.Type == fwUI.GridColumn.Types.ComboBox ) {
					fwUI.ComboBoxGridColumn cgc = (fwUI.ComboBoxGridColumn)gc.SpecificGridColumn;

					// The row is 1-based here. Cells is indexed with row - 1, so row 1 reads the
					// first cell.
					if (cgc.Cells[row - 1].SelectedValue != null)
					{
						if (!getKey)
							return cgc.Cells[row - 1].SelectedValue.Description;
						else
							return cgc.Cells[row - 1].SelectedValue.Value;
					}
					else
						return "";

				}

				return ((fwUI.Grid)item).GetValue(colUID, row - 1);

			}

			if (item is fwUI.Matrix) {
				fwUI.Matrix mtx = (fwUI.Matrix)item;
				// For a matrix, the Specific object of the cell decides whether it is read as a
				// combo box. Row 1 is cell index 0.
				object specific = mtx.Columns[colUID].Cells[row - 1].Specific;

				//ComboBox
				if (specific is SAPbouiCOM.ComboBox) {
					if (((SAPbouiCOM.ComboBox)specific).Selected != null)
					{
						if (!getKey)
							return ((SAPbouiCOM.ComboBox)specific).Selected.Description;
						else
							return ((SAPbouiCOM.ComboBox)specific).Selected.Value;
					}
					else
						return "";
				}

				return mtx.GetDisplayValue(colUID, row - 1);
			}

			//aggregate
			if ( item is fwUI.TextEdit )
				return ((fwUI.TextEdit)item).DisplayValue;

			//combobox
			if ( item is fwUI.ComboBox ) {
				if (((fwUI.ComboBox)item).Selected != null)
				{
					if (!getKey)
						return ((fwUI.ComboBox)item).Selected.Description;
					else
						return ((fwUI.ComboBox)item).Selected.Value;
				}
				
				return "";
			}

			// IValue is the last fallback. TextEdit and ComboBox are tested first, so they return
			// their display text or description instead of the raw Value.
			if ( item is fwUI.IValue )
				return ((fwUI.IValue)item).Value;

			// An unsupported item type throws instead of returning an empty string.
			throw new Exception("Can not read parameter: Item type not supported.");
		}

		#endregion

		#region string-parameters

		/// <summary>
		/// Resolves the String Parameters. Rows will be ignored
		/// </summary>
		/// <param name="formUID">string: Form-UID</param>
		/// <param name="input">string: string to parse</param>
		public static string ReplaceStringParameter(string formUID, string input)
		{
			// Row 1 is the default row for placeholders that name a grid or matrix column but give
			// no row.
			return ReplaceStringParameter(formUID, 1, input);
		}
		
		/// <summary>
		/// Resolves the String Parameters
		/// </summary>
		/// <param name="formUID">string: Form-UID</param>
		/// <param name="row">int: used row for grids or matrixs</param>
		/// <param name="input">string: String to Parse</param>
		/// <returns></returns>
		public static string ReplaceStringParameter(string formUID, int row, string input)
		{

			// The cache lives for one call only. A placeholder text that occurs several times is
			// read from the form once. The key is the whole inner text, so the same field with a
			// different row is read again.
			Dictionary<string, string> cacheList = new Dictionary<string, string>();

			fwUI.Form frm = fwUI.Form.GetFormFromUID(formUID);
			fwUI.Form udfForm = null;
			// When the form type starts with "-", all fields are read from its UDFForm instead.
			if (frm.Type.StartsWith("-"))
				frm = frm.UDFForm;

			// The pattern matches "[%" up to the next "]". The Substring below strips those three
			// characters: "[%N;edt1]" (9 chars) gives Substring(2, 6) = "N;edt1".
			string regEx = @"\[{1}\%{1}[^\]]*\]{1}";
			Regex reg = new Regex(regEx);
			return reg.Replace(input, (Match match) =>
			{

				string public_part = match.Value.Substring(2, (match.Value.Length - 3));

				//Sind schon geladen:
				if (cacheList.ContainsKey(public_part))
					return cacheList[public_part];

				// The format is type;item[;column[;row[;K]]]. Fewer than two parts gives "". A
				// non-numeric row part makes int.Parse throw. A parsed row is assigned to the
				// captured row parameter, so it also applies to later placeholders in the same
				// input that give no row.
				var items = public_part.Split(';');
				if (items.Length >= 2)
				{
					//Feldtyp: N=numerisch, A = Alphanumerisch, S=String, D=Datumsfeld
					string dataType = items[0];

					//UID des Formularfeldes
					string item = items[1];

					//UID des Grid-Feldes
					string column = items.Length >= 3 ? items[2] : "";

					//Aktuelle Zeile im Grid
					row = (items.Length >= 4 && items[3] != "") ? int.Parse(items[3]) : row;

					//Dient dazu auf den ValueKey zuzugreifen.
					bool getKey = (items.Length >= 5 && items[4] == "K")					
						;


					fwUI.Form readForm = frm;

					//Special:
					if (item.StartsWith("U_"))
					{
						// The UDF form is resolved once per call and reused. If UDFForm throws,
						// the error is logged and udfForm stays null.
						if (udfForm == null)
						{
							if (frm.Type.StartsWith("-"))
								udfForm = frm;
							else
							{
								try
								{
									udfForm = frm.UDFForm;
								}
								catch (Exception ex)
								{
									fm.Debug.WriteMessage("No UDF Form for this parameter(" + frm.Type + "): " + ex.Message, fm.Debug.DebugLevel.Exception);
								}
							}
						}
						readForm = udfForm;
					}

					string data = ReadFormParameter(readForm, readForm.Items[item], column, row, getKey);

					//Nachbearbeitung der Daten:
					if (dataType == "N")
					{
						// N: an empty value becomes "0". Otherwise only the first number is kept,
						// so "1'234.50 CHF" becomes "1234.50".
						if (string.IsNullOrEmpty(data))
							data = "0";
						else
							data = ExtractNumber(data);
					}

					// A: the value becomes a quoted SQL literal with single quotes doubled, so
					// O'Brien becomes 'O''Brien'. Other types, such as S, are inserted unchanged.
					if (dataType == "A")
						data = "'" + data.Replace("'", "''") + "'";

					// D: the value is quoted the same way and wrapped with style 120.
					if (dataType == "D")
						data = "CONVERT(datetime, '" + data.Replace("'", "''") + "',120)";

					// Add cannot meet a duplicate key, because cached keys return before reaching
					// this line.
					cacheList.Add(public_part, data);

					return data;
				}

				//String wurde nicht interpretiert!

				cacheList.Add(public_part, "");

				return "";
			});
		}

		
		#endregion

		#region extract number

		/// <summary>
		/// Extracts the first number from a String<br/>
		/// Returns Zero if there is no number
		/// </summary>
		/// <param name="input"></param>
		/// <returns>number as string</returns>
		public static string ExtractNumber(string input) {
			// The grouping and decimal symbols are fixed and do not follow the current culture.
			const string strMiGrouSymbol = "'";
			const string strMiDecimSymbol = ".";

			// Spaces and apostrophes are removed before matching. The pattern takes an optional
			// minus, digits, and an optional dot followed by at least one digit: "-1'200.5kg"
			// gives "-1200.5" and ".5" stays ".5".
			Match mat = Regex.Match(input.Replace(" ", "").Replace(strMiGrouSymbol, ""), @"-{0,1}[\d]*[" + (strMiDecimSymbol == "." ? "\\" : "") + strMiDecimSymbol + "]{0,1}\\d+", RegexOptions.CultureInvariant);
			// Empty input, or input with no digit, gives "0".
			if (string.IsNullOrEmpty(input) || mat.Success == false)
				return "0";
			else
				return mat.Value;
		}
		#endregion
	}
}
