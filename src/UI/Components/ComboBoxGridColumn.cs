using System;
using System.Collections.Generic;
using System.Xml;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Combo-box column. Adds a display mode, the list of valid values, select handlers, and typed
	/// cells whose selection is a ValidValue.
	/// </summary>
	public class ComboBoxGridColumn : GridColumn
	{
    private IComboBoxGridColumn internalColumn = null;

    internal ComboBoxGridColumn(Grid grid, IComboBoxGridColumn internalColumn) : base(grid, internalColumn)
		{
			this.internalColumn = internalColumn;
		}

		public new ComboBoxGridCells Cells
		{
			get
			{
				return internalColumn.Cells;
			}
		}

		public DisplayTypes DisplayType
		{
			get
			{
				return internalColumn.DisplayType;
			}
			set
			{
				internalColumn.DisplayType = value;
			}
		}

		/// <summary>
		/// There is no setter, so callers edit the returned list rather than replace it.
		/// </summary>
		public ValidValues ValidValues
		{
			get
			{
				return internalColumn.ValidValues;
			}
		}

    /// <summary>
    /// Adds a ComboBox Select handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_Select(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent)
    {
      // Goes through the inherited AddHandler, so select handlers are keyed to this column, its
      // grid and its form just like the base handlers.
      AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a ComboBox Select handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_Select(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent, ComboSelectEventHandler afterEvent)
    {
      AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
      AddHandler(new ComboSelectContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, ComboSelectEventHandler eventHandler)
    {
      RemoveHandler(new ComboSelectContainer(formMode, false, eventHandler));
    }

    #region Code Generation Region

    /// <summary>
    /// Writes only the valid values, under the node passed in. When reached through
    /// SpecificGridColumn from GridColumn.ToFrameworkXml, that node is the new column element,
    /// which already carries the common attributes.
    /// </summary>
    internal override void ToFrameworkXml(XmlNode columnNode)
    {
      this.internalColumn.ValidValues.ToFrameworkXml(columnNode);
    }

	  #endregion

    /// <summary>
    /// Hides the indexer and GetEnumerator so that foreach over Cells yields ComboBoxGridCell;
    /// Count still comes from the base.
    /// </summary>
    public class ComboBoxGridCells : GridColumn.GridCells
    {
      private IComboBoxGridCells internalCells;

      internal ComboBoxGridCells(IComboBoxGridCells internalCells)
        : base(internalCells)
      {
        this.internalCells = internalCells;
      }

      public new ComboBoxGridCell this[int cellIndex]
      {
        get
        {
          return internalCells[cellIndex];
        }
      }

      public new IEnumerator<ComboBoxGridCell> GetEnumerator()
      {
        return internalCells.GetEnumerator();
      }
    }

    public class ComboBoxGridCell : GridColumn.GridCell, IValue
    {
      private IComboBoxGridCell internalCell;

      internal ComboBoxGridCell(IComboBoxGridCell internalCell)
        : base(internalCell)
      {
        this.internalCell = internalCell;
      }

      /// <summary>
      /// Returns the ValidValue of a combobox for a certain cell.
      /// </summary>
      /// <returns>A ValidValue object of the currently selected value within that cell.</returns>
      [Obsolete("Use ComboBoxGridCell.SelectedValue")]
      public ValidValue GetSelectedValue()
      {
        // Both obsolete members route through SelectedValue, so old and new callers share one
        // path.
        return this.SelectedValue;
      }

      /// <summary>
      /// Sets the ValidValue of a combobox for a certain cell.
      /// </summary>
      /// <param name="validValue">The ValidValue object that should be selected for that cell</param>
      [Obsolete("Use ComboBoxGridCell.SelectedValue")]
      public void SetSelectedValue(ValidValue validValue)
      {
        this.SelectedValue = validValue;
      }

      /// <summary>
      /// Gets or sets the selected valid value for this cell.
      /// </summary>
      public ValidValue SelectedValue
      {
        get
        {
          return internalCell.SelectedValue;
        }
        set
        {
          internalCell.SelectedValue = value;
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

		public enum DisplayTypes
		{
			Value, Description, Both
		}
  }
}
