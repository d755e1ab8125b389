using System;
using System.Windows.Forms;

using SAPbouiCOM;
using fwUI = BelreLio.UI.Components;

namespace BelreLio.Utils
{
	/// <summary>
	/// Class for ParameterWriter
	/// </summary>
	public class ParameterWriter
	{
		#region UI

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular
		/// </summary>
		/// <param name="formUID">string</param>
		/// <param name="itemUID">string</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(string formUID, string itemUID, string value)
		{
			fwUI.Form frm = fwUI.Form.GetFormFromUID(formUID);
			fwUI.Item item = frm.Items[itemUID];
			// An empty column and row 0 mean the item is written as a plain field, not as a cell.
			WriteFormParameter(frm, item, "", 0, value);
		}

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular
		/// </summary>
		/// <param name="form">Swiss-Form</param>
		/// <param name="itemUID">string</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(fwUI.Form form, string itemUID, string value)
		{
			fwUI.Item item = form.Items[itemUID];
			WriteFormParameter(form, item, "", 0, value);
		}

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular
		/// </summary>
		/// <param name="form">Swiss-Form</param>
		/// <param name="item">Swiss-Element</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(fwUI.Form form, fwUI.Item item, string value)
		{
			WriteFormParameter(form, item, "", 0, value);
		}

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular regulärer Feldtyp
		/// </summary>
		/// <param name="formUID">string</param>
		/// <param name="itemUID">string</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(string formUID, string itemUID, string colUID, int row, string value)
		{
			fwUI.Form frm = fwUI.Form.GetFormFromUID(formUID);
			fwUI.Item item = frm.Items[itemUID];
			// For grids and matrices the row is 1-based and written at row - 1.
			WriteFormParameter(frm, item, colUID, row, value);
		}

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular regulärer Feldtyp
		/// </summary>
		/// <param name="form">Swiss-Form</param>
		/// <param name="itemUID">string</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(fwUI.Form form, string itemUID, string colUID, int row, string value)
		{
			fwUI.Item item = form.Items[itemUID];
			WriteFormParameter(form, item, colUID, row, value);
		}

		/// <summary>
		/// Schreibt einen Wert auf das SAP-Formular regulärer Feldtyp
		/// </summary>
		/// <param name="form">Swiss-Form</param>
		/// <param name="item">Swiss-Element</param>
		/// <param name="colUID">string</param>
		/// <param name="row">int</param>
		/// <param name="value">string</param>
		public static void WriteFormParameter(fwUI.Form form, fwUI.Item item, string colUID, int row, string value)
		{
			// The value -1 means the pane level was not changed and needs no restoring.
			int originalLevel = -1;
			// Pane level 0 is left alone. Otherwise, if the item is not on the current pane, the
			// form switches to the item's FromPane for the write.
			if (form.PaneLevel != 0)
			{
				if (form.PaneLevel < item.FromPane || form.PaneLevel > item.ToPane)
				{
					originalLevel = form.PaneLevel;
					form.PaneLevel = item.FromPane;
				}
			}

			//Try to write to field
			try
			{
				//check for CheckBox
				if (item is fwUI.CheckBox)
				{
					((fwUI.CheckBox)item).Checked = ((((fwUI.CheckBox)item).ValOn == value) ? true : false);
				}
				else if (item is fwUI.OptionButton)
				{
					((fwUI.OptionButton)item).Selected = ((((fwUI.OptionButton)item).ValOn == value) ? true : false);
				}
				else if (item is fwUI.Grid)
				{
					//check for Grid
					((fwUI.Grid)item).SetValue(colUID, row - 1, value);
				}
				else if (item is fwUI.Matrix)
				{
					((fwUI.Matrix)item).SetDisplayValue(colUID, row - 1, value);
				}
				else if (item is fwUI.TextEdit)
				{
					((fwUI.TextEdit)item).DisplayValue = value;
				}
				else if (item is fwUI.IValue)
				{
					//check for IValue
					((fwUI.IValue)item).Value = value;
				}
				else
					throw new Exception("Can not read parameter: Item type not supported.");
			}
			catch (Exception ex)
			{
				// Errors whose message contains "editable" are rethrown as ItemNoEditable,
				// carrying the item UID and column. Check boxes and option buttons are cleared for
				// any value other than ValOn.
				if (ex.Message.Contains("editable"))
				{
					throw new UI.Exceptions.ItemNoEditable(ex.Message, item.UniqueID, colUID);
				}
				else
					throw ex;
			}

			// The pane is restored only after a successful write. When the write throws, the form
			// stays on the item's pane.
			if (originalLevel != -1)
				form.PaneLevel = originalLevel;
		}

		#endregion
	}
}
