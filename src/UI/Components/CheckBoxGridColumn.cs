/*
 * Wraps a checkbox grid column and its cells around internal implementations, on top of the
 * GridColumn base. The column, the cells collection and each cell keep a typed reference to the
 * same object they pass to their base constructor, and every member forwards to it. The new Cells,
 * indexer and GetEnumerator hide the base members so callers get checkbox-typed results.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BelreLio.UI.Components
{
	public class CheckBoxGridColumn : GridColumn
	{
    private ICheckBoxGridColumn internalColumn = null;

    internal CheckBoxGridColumn(Grid grid, ICheckBoxGridColumn internalColumn) : base(grid, internalColumn)
		{
			this.internalColumn = internalColumn;
		}

		public new CheckBoxGridCells Cells
		{
			get
			{
				return internalColumn.Cells;
			}
		}

    #region Code Generation Region

    /// <summary>
    /// Writes nothing, so a checkbox column adds no attributes of its own to the framework XML.
    /// </summary>
    internal override void ToFrameworkXml(XmlNode parentNode)
    {
    }
    
    #endregion

    public class CheckBoxGridCells : GridColumn.GridCells
    {
      private ICheckBoxGridCells internalCells;

      internal CheckBoxGridCells(ICheckBoxGridCells internalCells)
        : base(internalCells)
      {
        this.internalCells = internalCells;
      }

      public new CheckBoxGridCell this[int cellIndex]
      {
        get
        {
          return internalCells[cellIndex];
        }
      }

      public new IEnumerator<CheckBoxGridCell> GetEnumerator()
      {
        return internalCells.GetEnumerator();
      }
    }

    public class CheckBoxGridCell : GridColumn.GridCell, IValue
    {
      private ICheckBoxGridCell internalCell;

      internal CheckBoxGridCell(ICheckBoxGridCell internalCell)
        : base(internalCell)
      {
        this.internalCell = internalCell;
      }

      [Obsolete("Use property Checked instead")]
      public void Check(bool check)
      {
        internalCell.Checked = check;
      }

      [Obsolete("Use property Checked instead")]
      public bool IsChecked()
      {
        return internalCell.Checked;
      }

      /// <summary>
      /// Shares internalCell.Checked with the obsolete Check and IsChecked, so either form sees the
      /// other's changes.
      /// </summary>
      public bool Checked
      {
        get
        {
          return internalCell.Checked;   
        }
        set
        {
          internalCell.Checked = value;
        }
      }

      public override string Value
      {
        get
        {
          return internalCell.Value;
        }
        set
        {
          internalCell.Value = value;
        }
      }
    }
  }
}
