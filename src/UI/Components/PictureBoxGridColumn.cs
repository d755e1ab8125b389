namespace BelreLio.UI.Components
{
		using SAPbouiCOM;
		using System.Windows.Forms;
        using System.Xml;

	/// <summary>
	/// Represents a picture box grid column.
	/// </summary>
	public class PictureBoxGridColumn : GridColumn
	{
		/// <summary>
		/// Kept with its specific type so Cells can return picture box cells. The base receives the
		/// same object as a plain column.
		/// </summary>
		private IPictureBoxGridColumn internalColumn;

		#region <<-- Constructors -->>
		internal PictureBoxGridColumn(Grid grid, IPictureBoxGridColumn internalColumn)
			: base(grid, internalColumn)
		{
			this.internalColumn = internalColumn;
		}
		#endregion <<-- Constructors -->>

		#region <<-- Properties -->>
		/// <summary>
		/// Gets grid cells in this grid column.
		/// </summary>
		public PictureBoxGridCells Cells { get { return internalColumn.Cells; } }
		#endregion <<-- Properties -->>

		#region <<-- Framework XML Methods -->>
		/// <summary>
		/// Empty override: picture box columns add nothing to framework XML.
		/// </summary>
		internal override void ToFrameworkXml(System.Xml.XmlNode parentNode)
		{
		}
		#endregion <<-- Framework XML Methods -->>

		#region <<-- Nested Classes -->>
		/// <summary>
		/// Represents grid cells collection in a picture box grid column.
		/// </summary>
		public class PictureBoxGridCells : GridColumn.GridCells
		{
			private IPictureBoxGridCells internalCells;

			#region <<-- Constructors -->>
			internal PictureBoxGridCells(IPictureBoxGridCells internalCells)
				: base(internalCells)
			{
				this.internalCells = internalCells;
			}
			#endregion <<-- Constructors -->>
			#region <<-- Methods -->>
			/// <summary>
            /// Gets a cell from a specified index.
			/// </summary>
			/// <param name="cellIndex">Physical grid row index.</param>
			/// <returns>Grid cell at specified row index.</returns>
			public PictureBoxGridCell this[int cellIndex]
			{
				get { return internalCells[cellIndex]; }
			}

			/// <summary>
			/// new hides the base enumerator. foreach over a PictureBoxGridCells variable yields
			/// PictureBoxGridCell, but through a GridCells reference the base enumerator is used.
			/// </summary>
			public new System.Collections.Generic.IEnumerator<PictureBoxGridCell> GetEnumerator()
			{
				return internalCells.GetEnumerator();
			}
			#endregion <<-- Methods -->>
		}

		/// <summary>
		/// Represents a picture box grid cell.
		/// </summary>
		public class PictureBoxGridCell : GridColumn.GridCell, IValue
		{
			private IPictureBoxGridCell internalCell;
			#region <<-- Constructors -->>
			internal PictureBoxGridCell(IPictureBoxGridCell internalCell)
				: base(internalCell)
			{
				this.internalCell = internalCell;
			}
			#endregion <<-- Constructors -->>
			#region <<-- Properties -->>
			/// <summary>
			/// Gets or sets the value for this cell.
			/// </summary>
			public override string Value
			{
				// An override rather than new, so reading Value through a base GridCell reference
				// also reaches the picture box cell.
				get { return internalCell.Value; }
				set { internalCell.Value = value; }
			}
			#endregion <<-- Properties -->>
		}
		#endregion <<-- Nested Classes -->>
	}
}
