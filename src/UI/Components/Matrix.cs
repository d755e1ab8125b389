using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Represents a Matrix of the native client. A matrix is only reached on a loaded form, so
	/// every member goes to the client's matrix. Row indexes are 0-based, the client's rows
	/// start at 1.
	/// </summary>
	public class Matrix : Item
	{
		internal Matrix(bool createdFromUid)
			: base(createdFromUid, ItemType.Matrix)
		{
		}

		#region factory methods

		/// <summary>
		/// Helper method to get a Matrix from a SAP object.
		/// </summary>
		/// <param name="form">The Form.</param>
		/// <param name="item">The Item.</param>
		/// <returns>A Matrix.</returns>
		internal static Matrix GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			Matrix matrix = new Matrix(true);
			matrix.SAPObject = item;
			matrix.FormUniqueId = form.UniqueID;
			matrix.FormType = form.Type;
			matrix.Form = form;
			return matrix;
		}

		#endregion

		#region methods

		/// <summary>
		/// Gets the value of a text cell.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="rowIndex">The 0-based row index.</param>
		/// <returns>The value as a string.</returns>
		public string GetValue(string columnUniqueId, int rowIndex)
		{
			return ((SAPbouiCOM.EditText)Columns[columnUniqueId].Cells[rowIndex].Specific).Value;
		}

		/// <summary>
		/// Sets the value of a text cell.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="rowIndex">The 0-based row index.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int rowIndex, string value)
		{
			((SAPbouiCOM.EditText)Columns[columnUniqueId].Cells[rowIndex].Specific).Value = value;
		}

		/// <summary>
		/// Gets the text a text cell shows, as TextEdit.DisplayValue does.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="rowIndex">The 0-based row index.</param>
		/// <returns>The displayed text.</returns>
		public string GetDisplayValue(string columnUniqueId, int rowIndex)
		{
			return ((SAPbouiCOM.EditText)Columns[columnUniqueId].Cells[rowIndex].Specific).String;
		}

		/// <summary>
		/// Sets the text a text cell shows, as TextEdit.DisplayValue does.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="rowIndex">The 0-based row index.</param>
		/// <param name="value">The displayed text.</param>
		public void SetDisplayValue(string columnUniqueId, int rowIndex, string value)
		{
			((SAPbouiCOM.EditText)Columns[columnUniqueId].Cells[rowIndex].Specific).String = value;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the columns.
		/// </summary>
		public MatrixColumns Columns
		{
			get { return new MatrixColumns(this); }
		}

		/// <summary>
		/// Gets the rows.
		/// </summary>
		public MatrixRows Rows
		{
			get { return new MatrixRows(SAPMatrix); }
		}

		/// <summary>
		/// Gets the selected rows.
		/// </summary>
		public SelectedMatrixRows SelectedRows
		{
			get { return new SelectedMatrixRows(SAPMatrix); }
		}

		/// <summary>
		/// The client's matrix behind the item.
		/// </summary>
		private SAPbouiCOM.Matrix SAPMatrix
		{
			get { return (SAPbouiCOM.Matrix)SAPObject.Specific; }
		}

		#endregion

		#region handlers

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent)
		{
			AddHandler(new ValidateContainer(formMode, true, beforeEvent));
		}

		#endregion

		#region nested classes

		/// <summary>
		/// The columns of a matrix by unique id.
		/// </summary>
		public class MatrixColumns
		{
			private Matrix matrix;

			internal MatrixColumns(Matrix matrix)
			{
				this.matrix = matrix;
			}

			public MatrixColumn this[string columnUniqueId]
			{
				get { return MatrixColumn.GetFromUID(matrix, columnUniqueId); }
			}
		}

		/// <summary>
		/// The rows of a matrix.
		/// </summary>
		public class MatrixRows
		{
			private SAPbouiCOM.Matrix sapMatrix;

			internal MatrixRows(SAPbouiCOM.Matrix sapMatrix)
			{
				this.sapMatrix = sapMatrix;
			}

			/// <summary>
			/// Gets the row count.
			/// </summary>
			public int Count
			{
				get { return sapMatrix.RowCount; }
			}
		}

		/// <summary>
		/// The selected rows of a matrix.
		/// </summary>
		public class SelectedMatrixRows
		{
			private SAPbouiCOM.Matrix sapMatrix;

			internal SelectedMatrixRows(SAPbouiCOM.Matrix sapMatrix)
			{
				this.sapMatrix = sapMatrix;
			}

			/// <summary>
			/// Gets the first selected row after rowIndex, or -1 when there is none. Unlike the
			/// row indexes of Matrix, these rows start at 1, so rowIndex 0 finds the first one.
			/// </summary>
			/// <param name="rowIndex">The row after which to search.</param>
			/// <param name="orderType">Order type</param>
			public int GetNextSelected(int rowIndex, OrderTypes orderType)
			{
				return sapMatrix.GetNextSelectedRow(rowIndex, (SAPbouiCOM.BoOrderType)orderType);
			}

			/// <summary>
			/// Specifies which order type to use when retrieving the selected row
			/// </summary>
			public enum OrderTypes
			{
				/// <summary>
				/// The order in which the rows were selected
				/// </summary>
				SelectionOrder = 0,
				/// <summary>
				/// The order of the rows in the matrix
				/// </summary>
				RowOrder = 1
			}
		}

		#endregion
	}
}
