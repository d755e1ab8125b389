using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI.EventHandling.ItemEvents;
using System.Xml;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Text-edit column. Adds choose-from-list and link settings, key-down, validate and
	/// choose-from-list handlers, and typed cells that can press their link.
	/// </summary>
	public class TextEditGridColumn : GridColumn
	{
    private ITextEditGridColumn internalColumn = null;

		internal TextEditGridColumn(Grid grid, ITextEditGridColumn internalColumn) : base(grid, internalColumn)
		{
			this.internalColumn = internalColumn;
		}

		/// <summary>
		/// Hides the base Cells. Through a GridColumn reference the untyped GridCells is returned.
		/// </summary>
		public new TextEditGridCells Cells
		{
			get
			{
				return internalColumn.Cells;
			}
		}

		public string ChooseFromListAlias
		{
			get
			{
				return internalColumn.ChooseFromListAlias;
			}
			set
			{
				internalColumn.ChooseFromListAlias = value;
			}
		}

		public string ChooseFromListUID
		{
			get
			{
				return internalColumn.ChooseFromListUID;
			}
			set
			{
				internalColumn.ChooseFromListUID = value;
			}
		}

		public string LinkObjectType
		{
			get
			{
				return internalColumn.LinkObjectType;
			}
			set
			{
				internalColumn.LinkObjectType = value;
			}
		}

    /// <summary>
    /// Adds a KeyDown handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent)
    {
      // KeyDown, Validate and ChooseFromList handlers are offered only on text-edit columns. They
      // go through the inherited AddHandler and so carry the same column, grid and form ids as the
      // base handlers.
      AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a KeyDown handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent, KeyDownEventHandler afterEvent)
    {
      AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
      AddHandler(new KeyDownContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, KeyDownEventHandler eventHandler)
    {
      RemoveHandler(new KeyDownContainer(formMode, false, eventHandler));
    }

    /// <summary>
    /// Adds a TextEdit Validate handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent)
    {
      AddHandler(new ValidateContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a TextEdit Validate handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent, ValidateEventHandler afterEvent)
    {
      AddHandler(new ValidateContainer(formMode, true, beforeEvent));
      AddHandler(new ValidateContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, ValidateEventHandler eventHandler)
    {
      RemoveHandler(new ValidateContainer(formMode, false, eventHandler));
    }

    /// <summary>
    /// Adds a TextEdit ChooseFromList handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent)
    {
      AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a TextEdit ChooseFromList handler for this item.
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent, ChooseFromListEventHandler afterEvent)
    {
      AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
      AddHandler(new ChooseFromListContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, ChooseFromListEventHandler eventHandler)
    {
      RemoveHandler(new ChooseFromListContainer(formMode, false, eventHandler));
    }

    /// <summary>
    /// Adds a GotFocus event handler for this column.
    /// </summary>
    /// <remarks>As of B1 version 861275, textbox controls in a grid cell do not issue a got focus event.
    /// Instead, now one can attach the got focus event to the entire cell through the <see cref="Components.GridColumn">GridColumn</see> class.</remarks>
    [Obsolete("Use the GotFocus() method on the GridColumn class")]
    public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent)
    {
      // Registers the same GotFocusContainer as GridColumn.AddHandler_GotFocus, so switching to
      // the base method leaves registration unchanged. Removal goes through
      // GridColumn.RemoveHandler.
      AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a gotfocus event handler for this column.
    /// </summary>
    [Obsolete("Use the GotFocus() method on the GridColumn class")]
    public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent, GotFocusEventHandler afterEvent)
    {
      AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
      AddHandler(new GotFocusContainer(formMode, false, afterEvent));
    }

    /// <summary>
    /// Adds a lostfocus event handler for this column.
    /// </summary>
    /// <remarks>As of B1 version 861275, textbox controls in a grid cell do not issue a lost focus event.
    /// Instead, now one can attach the lost focus event to the entire cell through the <see cref="Components.GridColumn">GridColumn</see> class.</remarks>
    [Obsolete("Use the LostFocus() method on the GridColumn class")]
    public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent)
    {
      // Registers the same LostFocusContainer as GridColumn.AddHandler_LostFocus. Removal goes
      // through GridColumn.RemoveHandler.
      AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a LostFocus event handler for this column.
    /// </summary>
    [Obsolete("Use the LostFocus() method on the GridColumn class")]
    public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent, LostFocusEventHandler afterEvent)
    {
      AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
      AddHandler(new LostFocusContainer(formMode, false, afterEvent));
    }

    #region Code Generation Region

    /// <summary>
    /// Adds only the link attribute. When reached through SpecificGridColumn from
    /// GridColumn.ToFrameworkXml, parentNode is the column element, so the attribute sits beside
    /// the common ones rather than in a child element.
    /// </summary>
    internal override void ToFrameworkXml(XmlNode parentNode)
    {
      XmlAttribute attr = parentNode.OwnerDocument.CreateAttribute("linkedobjecttype");
      // The attribute is spelled linkedobjecttype while the property is LinkObjectType. Anything
      // reading this XML relies on that exact attribute name.
      attr.Value = this.LinkObjectType;
      parentNode.Attributes.Append(attr);
    }

    #endregion

    /// <summary>
    /// Hides the indexer and GetEnumerator so that foreach over Cells yields TextEditGridCell;
    /// Count still comes from the base.
    /// </summary>
    public class TextEditGridCells : GridColumn.GridCells
    {
      private ITextEditGridCells internalCells;

      internal TextEditGridCells(ITextEditGridCells internalCells)
        : base(internalCells)
      {
        this.internalCells = internalCells;
      }

      public new TextEditGridCell this[int cellIndex]
      {
        get
        {
          return internalCells[cellIndex];
        }
      }

      public new IEnumerator<TextEditGridCell> GetEnumerator()
      {
        return internalCells.GetEnumerator();
      }
    }

    public class TextEditGridCell : GridColumn.GridCell, IValue
    {
      private ITextEditGridCell internalCell;

      internal TextEditGridCell(ITextEditGridCell internalCell)
        : base(internalCell)
      {
        this.internalCell = internalCell;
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

      public void PressLink()
      {
        internalCell.PressLink();
      }
    }
  }
}
