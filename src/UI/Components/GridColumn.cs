using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using BelreLio.UI.EventHandling.Global;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Facade over an IGridColumn. Every display setting and value passes straight through to the
	/// wrapped column, so this class keeps no state of its own except its grid and the postback
	/// flag. Typed subclasses hold a second, typed reference to the same wrapped column.
	/// </summary>
	public class GridColumn : Component, IUnique, IValue
	{
		private IGridColumn internalColumn = null;
		protected Grid grid;
    /// <summary>
    /// Kept here rather than on the wrapped column, and defaults to false. Its only use shown is
    /// the dopostback attribute written by ToFrameworkXml.
    /// </summary>
    private bool dopostBack;

    internal IGridColumn InternalColumn
    {
      get
      {
        return internalColumn;
      }
    }

		/// <summary>
		/// Both arguments are stored as given and nothing checks them. A null grid shows up later
		/// as a NullReferenceException in handler registration or XML output, and a null column on
		/// the first property access.
		/// </summary>
		internal GridColumn(Grid grid, IGridColumn internalColumn)
		{
			this.grid = grid;
			this.internalColumn = internalColumn;
		}

    public void ClickOnTitle(ClickTypes clickType, Modifier modifierMask)
    {
      internalColumn.ClickOnTitle(clickType, modifierMask);
    }

    /// <summary>
    /// The shorter overloads fill in Modifier.None, and the parameterless one also fills in
    /// ClickTypes.Regular.
    /// </summary>
    public void ClickOnTitle(ClickTypes clickType)
    {
      internalColumn.ClickOnTitle(clickType, Modifier.None);
    }

    public void ClickOnTitle()
    {
      internalColumn.ClickOnTitle(ClickTypes.Regular, Modifier.None);
    }

		public bool AffectsFormMode
		{
			get
			{
				return internalColumn.AffectsFormMode;
			}
			set
			{
				internalColumn.AffectsFormMode = value;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return internalColumn.BackgroundColor;
			}
			set
			{
				internalColumn.BackgroundColor = value;
			}
		}

		public string Description
		{
			get
			{
				return internalColumn.Description;
			}
			set
			{
				internalColumn.Description = value;
			}
		}

		/// <summary>
		/// Virtual here, but the typed subclasses hide it with new. Code holding a GridColumn
		/// reference therefore gets the untyped GridCells.
		/// </summary>
		public virtual GridColumn.GridCells Cells
		{
			get
			{
				return internalColumn.Cells;
			}
		}

		public bool Editable
		{
			get
			{
				return internalColumn.Editable;
			}
			set
			{
				internalColumn.Editable = value;
			}
		}

		public bool Sortable
		{
			get
			{
				return internalColumn.Sortable;
			}
			set
			{
				internalColumn.Sortable = value;
			}
		}

		public int FontSize
		{
			get
			{
				return internalColumn.FontSize;
			}
			set
			{
				internalColumn.FontSize = value;
			}
		}

		public Color ForegroundColor
		{
			get
			{
				return internalColumn.ForegroundColor;
			}
			set
			{
				internalColumn.ForegroundColor = value;
			}
		}

		public bool RightJustified
		{
			get
			{
				return internalColumn.RightJustified;
			}
			set
			{
				internalColumn.RightJustified = value;
			}
		}

		public FontStyles FontStyle
		{
			get
			{
				return internalColumn.FontStyle;
			}
			set
			{
				internalColumn.FontStyle = value;
			}
		}

		public Types Type
		{
			get
			{
				return internalColumn.Type;
			}
			set
			{
				internalColumn.Type = value;
			}
		}

		public string UniqueID
		{
			get
			{
				return internalColumn.UniqueID;
			}
			set
			{
				internalColumn.UniqueID = value;
			}
		}

		public bool Visible
		{
			get
			{
				return internalColumn.Visible;
			}
			set
			{
				internalColumn.Visible = value;
			}
		}

		public int Width
		{
			get
			{
				return internalColumn.Width;
			}
			set
			{
				internalColumn.Width = value;
			}
		}

		public string Value
		{
			get
			{
				return internalColumn.Value;
			}
			set
			{
				internalColumn.Value = value;
			}
		}

		/// <summary>
		/// Type-specific wrapper. ToFrameworkXml hands it the new column element so it can append
		/// its own attributes there.
		/// </summary>
		public GridColumn SpecificGridColumn
		{
			get
			{
				return internalColumn.SpecificGridColumn;
			}
		}

    /// <summary>
    /// Indicates whether a postback is triggered on change of a cell within the grid.
    /// </summary>
    public bool DoPostBackOnChange
    {
      get
      {
        return dopostBack;
      }
      set
      {
        dopostBack = value;
      }
    }

    /// <summary>
    /// Stamps the container with this column's id, the grid's id, the grid's form type and its form
    /// id before registering. This keys the registration to this exact column. Every typed
    /// AddHandler_ overload, including those in subclasses, funnels through here.
    /// </summary>
    internal void AddHandler(ItemContainer container)
    {
      container.ColUID = UniqueID;
      container.ItemUID = grid.UniqueID;
      container.FormType = grid.FormType;
      container.FormUID = grid.FormUniqueId;
      ItemBase.ItemBase.Instance.ItemEvents.Register(container);
    }

    /// <summary>
    /// Mirror of AddHandler. The same four ids are stamped on the container and also passed
    /// explicitly to DeRegister.
    /// </summary>
    internal void RemoveHandler(ItemContainer container)
    {
      container.ColUID = UniqueID;
      container.ItemUID = grid.UniqueID;
      container.FormType = grid.FormType;
      container.FormUID = grid.FormUniqueId;
      ItemBase.ItemBase.Instance.ItemEvents.DeRegister(grid.FormType, grid.FormUniqueId, grid.UniqueID, UniqueID, container);
    }
    
    /// <summary>
		/// Adds a click handler for this item
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
    public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a click handler for this item
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
    {
      // The two phases go in as two separate containers, the before phase (true) first, then the
      // after phase (false).
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, ClickEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.ClickContainer(formMode, false, eventHandler));
    }

    /// <summary>
		/// Adds a double click handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent)
		{
		  AddHandler(new BelreLio.UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a double click handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent, DoubleClickEventHandler afterEvent)
		{
			AddHandler(new BelreLio.UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, DoubleClickEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, false, eventHandler));
    }
    
    /// <summary>
		/// Adds an ItemPressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
    }

		/// <summary>
		/// Adds an ItemPressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent, ItemPressedEventHandler afterEvent)
    {
	    AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, ItemPressedEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, false, eventHandler));
    }
    
    /// <summary>
		/// Adds a LinkPressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
		public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, LinkPressedEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, true, beforeEvent));
    }

		/// <summary>
		/// Adds a LinkPressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
		public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, LinkPressedEventHandler beforeEvent, LinkPressedEventHandler afterEvent)
    {
		  AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, LinkPressedEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, false, eventHandler));
    }
    
    /// <summary>
		/// Adds a CollapsePressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
		public void AddHandler_CollapsePressed(ModeComponent.FormModes formMode, CollapsePressedEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, true, beforeEvent));
    }

		/// <summary>
		/// Adds a CollapsePressed handler for this item.
		/// </summary>
		/// <param name="formMode">The modemask in which this handler should be executed.</param>
		/// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
		public void AddHandler_CollapsePressed(ModeComponent.FormModes formMode, CollapsePressedEventHandler beforeEvent, CollapsePressedEventHandler afterEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, CollapsePressedEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, false, eventHandler));
    }

    /// <summary>
    /// Adds a GotFocus handler for this item
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a GotFocus handler for this item
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent, GotFocusEventHandler afterEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.GotFocusContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, GotFocusEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.GotFocusContainer(formMode, false, eventHandler));
    }

    /// <summary>
    /// Adds a LostFocus handler for this item
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
    }

    /// <summary>
    /// Adds a LostFocus handler for this item
    /// </summary>
    /// <param name="formMode">The modemask in which this handler should be executed.</param>
    /// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
    public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent, LostFocusEventHandler afterEvent)
    {
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
      AddHandler(new BelreLio.UI.EventHandling.ItemEvents.LostFocusContainer(formMode, false, afterEvent));
    }

    public void RemoveHandler(ModeComponent.FormModes formMode, LostFocusEventHandler eventHandler)
    {
      RemoveHandler(new BelreLio.UI.EventHandling.ItemEvents.LostFocusContainer(formMode, false, eventHandler));
    }

    /// <summary>
		/// Adds a RightClick handler for this item
		/// </summary>
		/// <param name="beforeEvent"></param>
		public void AddHandler_RightClick(RightClickEventHandler beforeEvent)
    {
      // Right-click handlers take no form mode and go to the separate RightClickEvents registry.
      // They are keyed by form id, grid id and column id only; FormType is not set on this
      // container.
      RightClickContainer container = new BelreLio.UI.EventHandling.ItemEvents.RightClickContainer(true, beforeEvent);
      container.FormUID = grid.FormUniqueId;
      container.ItemUID = grid.UniqueID;
		  container.ColUID = UniqueID;
      ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
    }

		/// <summary>
		/// Adds a RightClick handler for this item
		/// </summary>
		/// <param name="beforeEvent"></param>
    /// <param name="afterEvent"></param>
		public void AddHandler_RightClick(RightClickEventHandler beforeEvent, RightClickEventHandler afterEvent)
    {
      RightClickContainer container = new BelreLio.UI.EventHandling.ItemEvents.RightClickContainer(true, beforeEvent);
      container.FormUID = grid.FormUniqueId;
      container.ItemUID = grid.UniqueID;
		  container.ColUID = UniqueID;
      ItemBase.ItemBase.Instance.RightClickEvents.Register(container);

      // A fresh container is created for the after phase, so the two registrations are distinct
      // objects.
      container = new BelreLio.UI.EventHandling.ItemEvents.RightClickContainer(false,  afterEvent);
      container.FormUID = grid.FormUniqueId;
      container.ItemUID = grid.UniqueID;
		  container.ColUID = UniqueID;
      ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
    }

		/// <summary>
		/// Removes all handlers for this column.
		/// </summary>
		public void RemoveAllHandlers()
		{
			// Clears both registries, so handlers added through AddHandler_RightClick are removed
			// along with the item-event handlers of this column.
			ItemBase.ItemBase.Instance.RightClickEvents.DeRegister(grid.FormUniqueId, grid.UniqueID, UniqueID);
			ItemBase.ItemBase.Instance.ItemEvents.DeRegister(grid.FormType, grid.FormUniqueId, grid.UniqueID, UniqueID);
		}

    #region Code Generation Region

    internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
    {

    }

    /// <summary>
    /// Writes one column element under parentNode with the common attributes in a fixed order, then
    /// lets the type-specific column append to that same element. parentNode must belong to a
    /// document, because its OwnerDocument creates every node.
    /// </summary>
    internal override void ToFrameworkXml(XmlNode parentNode)
    {
      XmlDocument xdoc = parentNode.OwnerDocument;

      XmlElement colParentNode = xdoc.CreateElement("column");
      parentNode.AppendChild(colParentNode);

      XmlAttribute attr = xdoc.CreateAttribute("type");
      // Writes the enum name, not its number; a combo-box column writes "ComboBox".
      attr.Value = Type.ToString();
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("uid");
      attr.Value = UniqueID;
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("editable");
      // Writes literal lowercase "true" or "false"; bool.ToString() would give "True" or "False".
      attr.Value = this.Editable ? "true" : "false";
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("visible");
      attr.Value = this.Visible ? "true" : "false";
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("value");
      attr.Value = this.Value.ToString();
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("width");
      // Web columns sized automatically write the marker "default". Every other column writes its
      // width as a number, so 120 becomes "120".
      if (this.InternalColumn is GridColumnWeb && ((GridColumnWeb)this.InternalColumn).AutoWidth)
      {
        attr.Value = "default";
      }
      else
      {
        attr.Value = this.Width.ToString();
      }
      colParentNode.Attributes.Append(attr);

      attr = xdoc.CreateAttribute("dopostback");
      attr.Value = this.DoPostBackOnChange ? "true" : "false";
      colParentNode.Attributes.Append(attr);

      // Runs after the common attributes, so type-specific attributes follow them on the same
      // element.
      this.SpecificGridColumn.ToFrameworkXml(colParentNode);
    }

    #endregion
  
    /// <summary>
    /// Thin wrapper over the wrapped cell list. It does not implement IEnumerable, but the public
    /// GetEnumerator is enough for foreach.
    /// </summary>
    public class GridCells
    {
      private IGridCells internalCells;

      internal GridCells(IGridCells internalCells)
      {
        this.internalCells = internalCells;
      }

      public virtual GridCell this[int cellIndex]
      {
        get
        {
          return internalCells[cellIndex];
        }
      }

      public int Count
      {
        get
        {
          return internalCells.Count;
        }
      }

      public IEnumerator<GridCell> GetEnumerator()
      {
        return internalCells.GetEnumerator();
      }
    }

    /// <summary>
    /// Wraps one cell. Value is virtual so typed cells can route it through their own typed
    /// wrapper.
    /// </summary>
    public class GridCell : IValue
    {
      private IGridCell internalCell;

      internal GridCell(IGridCell internalCell)
      {
        this.internalCell = internalCell;
      }

      /// <summary>
      /// Sets this grid cell as the current row and simulates a click on it.
      /// The specified Modifier Mask will be passed along the Pressed event as a parameter.
      /// Valid values are the ones of the <see cref="GridColumn.Modifier"/> Enumeration.
      /// Multiple modifiers can be masked for the modifier mask by using a `bitwise OR operation <http://msdn.microsoft.com/en-us/library/sbf85k1c.aspx>`_ for enum values, e.g.: modifierMask = Modifier.Alt | Modifier.Ctrl
      /// </summary>
      /// <param name="doubleClick">Indicates whether a normal click (false) or a double click (true) on the column should be simulated.</param>
      /// <param name="modifierMask"></param>
      public void Click(bool doubleClick, GridColumn.Modifier modifierMask)
      {
        internalCell.Click(doubleClick, modifierMask);
      }

      /// <summary>
	    /// Sets this grid cell as the current row and simulates a click on it.
	    /// </summary>
	    /// <param name="doubleClick">Indicates whether a normal click (false) or a double click (true) on the column should be simulated.</param>
	    public void Click(bool doubleClick)
	    {
		    internalCell.Click(doubleClick, Modifier.None);
	    }

      /// <summary>
      /// Sets this grid cell as the current row and simulates a click on it.
      /// </summary>
      public void Click()
      {
		    internalCell.Click(false, Modifier.None);
	    }

      public virtual string Value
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

    public enum ClickTypes
    {
      Regular, Double
    }

    /// <summary>
    /// Flag values, each a power of two, so styles combine with |. For example, Bold | Italic is 3,
    /// and Plain (0) sets no bit.
    /// </summary>
    public enum FontStyles
    {
      Plain = 0, Bold = 1, Italic = 2, Underline = 4, StrikeOut = 8, Shadow = 16, Condense = 32, Extend = 64
    }

    /// <summary>
    /// Bit values combined with |, as the Click summary describes. Alt | Ctrl is 6144, and None (0)
    /// adds nothing.
    /// </summary>
    public enum Modifier
    {
      None = 0, Shift = 512, Alt = 2048, Ctrl = 4096
    }

    public enum Sorting
    {
      ASCENDING, DESCENDING
    }

    /// <summary>
    /// ToFrameworkXml writes these names, not the numbers.
    /// </summary>
    public enum Types
    {
      TextEdit = 16, ComboBox = 113, PictureBox = 117, CheckBox = 121
    }
  }
}
