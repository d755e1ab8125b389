using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.Utils;
using BelreLio.UI.Exceptions;
using System.Xml;
using System.Globalization;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Represents a Grid.
	/// Usable for webclient and native client.
	/// </summary>
	public class Grid : Item, ICacheable
	{
		/// <summary>
		/// Determines if the Grid is created from referencing a form or
		/// if it has been added to a form.
		/// The implementation of the Grid depends on the usage.
		/// </summary>
		/// <param name="createdFromUid">
		/// Determines if the Grid is created from referencing a form or
		/// if it has been added to a form.
		/// The implementation of the Grid depends on the usage.
		/// </param>
		public Grid(bool createdFromUid)
			: base(createdFromUid, ItemType.Grid)
		{
			// The constructor builds the internal grid without a native SAP grid. The SAPObject
			// setter later replaces it with one wrapping the native control, and every member
			// below uses whichever implementation is current.
			internalGrid = Global.Factories.Grid_GetInternal(this, null);
		}

		#region factory methods

		/// <summary>
		/// Creates a new Grid.
		/// </summary>
		/// <returns>A Grid.</returns>
		public static Grid CreateNew()
		{
			return Global.Factories.Grid_CreateNew();
		}

		/// <summary>
		/// Creates a new Grid.
		/// </summary>
		/// <param name="uniqueId">The uniqueId.</param>
		/// <returns>A Grid.</returns>
		public static Grid CreateNew(string uniqueId)
		{
			return Global.Factories.Grid_CreateNew(uniqueId);
		}

		/// <summary>
		/// Gets a Grid from a form.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="uniqueId">The Grid's SAP object unique id.</param>
		/// <returns>A Grid.</returns>
		public static Grid GetFromUID(Form form, string uniqueId)
		{
			return Global.Factories.Grid_GetFromUID(form, uniqueId);
		}

		/// <summary>
		/// Helper method to get a Grid from a SAP object.
		/// </summary>
		/// <param name="form">The Form.</param>
		/// <param name="item">The Item.</param>
		/// <returns>A Grid.</returns>
		internal static Grid GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return Global.Factories.Grid_GetFromSAPObject(form, item);
		}

		/// <summary>
		/// Creates a Grid from xml.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="node">The node.</param>
		/// <returns>A Grid.</returns>
		internal static Grid GetFromXML(Form form, XmlNode node)
		{
			return Global.Factories.Grid_GetFromXML(form, node);
		}

		#endregion

		#region methods

		/// <summary>
		/// Automaticly resizes the columns to fit its data.
		/// </summary>
		public void AutoResizeColumns()
		{
			internalGrid.AutoResizeColumns();
		}

		/// <summary>
		/// Gets the data table row index by a grid row index.
		/// </summary>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <returns></returns>
		public int GetDataTableRowIndex(int gridRowIndex)
		{
			return internalGrid.GetDataTableRowIndex(gridRowIndex);
		}

		/// <summary>
		/// Updates the cache and releases unnecessary resources.
		/// </summary>
		public void UpdateCache()
		{
			internalGrid.UpdateCache();
		}

		#region SetValue

		/// <summary>
		/// Gets the value as a string by a columns unique id and grid row index.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <returns>The value as a string.</returns>
		public string GetValue(string columnUniqueId, int gridRowIndex)
		{
			return internalGrid.GetValue(columnUniqueId, gridRowIndex);
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, string value)
		{
			internalGrid.SetValue(columnUniqueId, gridRowIndex, value);
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, decimal value)
		{
			// Invariant culture keeps the decimal point a '.' whatever the user's locale, so
			// 1234.5m is always written as "1234.5", never "1234,5".
			internalGrid.SetValue(columnUniqueId, gridRowIndex, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, double value)
		{
			// Same rule as the decimal overload: a double such as 0.25 is written as "0.25" under
			// every culture.
			internalGrid.SetValue(columnUniqueId, gridRowIndex, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, int value)
		{
			// Invariant culture means no group separators, so 12000 is written as "12000".
			internalGrid.SetValue(columnUniqueId, gridRowIndex, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, DateTime value)
		{
			// Dates are written as eight digits, year then month then day, with no separators. The
			// time of day is dropped, so two values on the same day write the same text.
			internalGrid.SetValue(columnUniqueId, gridRowIndex, value.ToString("yyyyMMdd"));
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <param name="value">The value.</param>
		/// <param name="isMoney">if set to <c>true</c> [is money].</param>
		public void SetValue(string columnUniqueId, int gridRowIndex, string value, bool isMoney)
		{
			// Without the money flag the plain string overload writes the text unchanged.
			if (!isMoney)
			{
				SetValue(columnUniqueId, gridRowIndex, value);
				return;
			}

			// The text is read in the SAP money format, and only the parsed CurrencyAmount reaches
			// the cell.
			Utils.Misc.Money money = Utils.Misc.ConvertStringToMoney(value, Utils.Misc.FORMAT.SAP);
			internalGrid.SetValue(columnUniqueId, gridRowIndex, money.CurrencyAmount);
		}

		#endregion

		#region GetValue

		/// <summary>
		/// Gets the value as decimal by a column unique id and grid row index.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <returns></returns>
		public decimal GetValueAsDecimal(string columnUniqueId, int gridRowIndex)
		{
			string val = internalGrid.GetValue(columnUniqueId, gridRowIndex);
			// Parsing uses the current culture, so the cell text must follow its separators. Empty
			// or unreadable text makes decimal.Parse throw FormatException, and a number beyond
			// the decimal range throws OverflowException.
			return decimal.Parse(val, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the value as date time by a column unique id and grid row index.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <returns></returns>
		public DateTime GetValueAsDate(string columnUniqueId, int gridRowIndex)
		{
			string val = internalGrid.GetValue(columnUniqueId, gridRowIndex);
			// DateTime.Parse reads the text with the current culture; empty or unreadable text
			// throws FormatException.
			return DateTime.Parse(val);
		}

		/// <summary>
		/// Gets the value as money by a column unique id and grid row index.
		/// </summary>
		/// <param name="columnUniqueId">The column unique id.</param>
		/// <param name="gridRowIndex">Index of the grid row.</param>
		/// <returns></returns>
		public Utils.Misc.Money GetValueAsMoney(string columnUniqueId, int gridRowIndex)
		{
			string val = internalGrid.GetValue(columnUniqueId, gridRowIndex);
			return Utils.Misc.ConvertStringToMoney(val, Utils.Misc.FORMAT.CURRENT);
		}

		#endregion

		#region ExecuteQuery

		/// <summary>
		/// Executes the query and clears the GridSelectedRows.
		/// </summary>
		/// <param name="query">The query.</param>
		public void ExecuteQuery(string query)
		{
			// The query runs first and the selection is cleared afterwards, because row indexes
			// selected in the old result would point at unrelated rows of the new one.
			internalGrid.ExecuteQuery(query);

			// Clear the row selection...
			SelectedRows.Clear();
		}

		#endregion

		#endregion

		#region GetSapObject

		/// <summary>
		/// Gets the Sap object.
		/// </summary>
		/// <typeparam name="T">The type of SAP object.</typeparam>
		/// <returns></returns>
		public override T GetSapObject<T>()
		{
			// This works only while the internal grid is the SAP-backed implementation; any other
			// implementation makes the cast to GridSAP throw InvalidCastException. T must also
			// match the stored SAP object's type, or the second cast throws.
			return (T)(object)((GridSAP)internalGrid).SAPObject;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the SAP object.
		/// </summary>
		/// <value>
		/// The SAP object.
		/// </value>
		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				// We are not allowed to set an SAP object from the web...
				if (Global.View != Global.ViewState.SAP)
					throw new OperationNotAllowedException("Can not set SAP object in Web mode");

				// The base item takes the SAP object first. The internal grid built in the
				// constructor is then replaced by one wrapping value.Specific, so value must not
				// be null. Specific must be a SAPbouiCOM.Grid or the cast throws
				// InvalidCastException.
				base.SAPObject = value;
				
				internalGrid = Global.Factories.Grid_GetInternal(this, (SAPbouiCOM.Grid)value.Specific);
			}
		}

		/// <summary>
		/// Gets or sets the data table.
		/// </summary>
		/// <value>
		/// The data table.
		/// </value>
		public DataTable DataTable
		{
			get { return internalGrid.DataTable; }
			set { internalGrid.DataTable = value; }
		}

		/// <summary>
		/// Gets or sets the collapse level.
		/// </summary>
		/// <value>
		/// The collapse level.
		/// </value>
		public int CollapseLevel
		{
			get { return internalGrid.CollapseLevel; }
			set { internalGrid.CollapseLevel = value; }
		}

		/// <summary>
		/// Gets or sets the selection mode.
		/// </summary>
		/// <value>
		/// The selection mode.
		/// </value>
		public SelectionModes SelectionMode
		{
			get { return internalGrid.SelectionMode; }
			set { internalGrid.SelectionMode = value; }
		}

		/// <summary>
		/// Gets or sets the width of the row headers.
		/// </summary>
		/// <value>
		/// The width of the row headers.
		/// </value>
		public int RowHeadersWidth
		{
			get { return internalGrid.RowHeadersWidth; }
			set { internalGrid.RowHeadersWidth = value; }
		}

		/// <summary>
		/// Returns a Dictionary int the form of 'dictionary[UniqueID] = GridColumn'
		/// of all GridColumns in this Grid.
		/// </summary>
		/// <returns>A Dictionary of GridColumns in the form of 'dictionary[UniqueID] = GridColumn'.</returns>
		[Obsolete("Use the property .Columns!!!")]
		public Dictionary<string, GridColumn> GetAllColumns()
		{
			// A new dictionary is built on every call, so adding or removing its entries does not
			// change the grid's columns.
			Dictionary<string, GridColumn> dict = new Dictionary<string, GridColumn>();

			// The cache is refreshed first so the dictionary reflects the grid's current columns,
			// not a stale snapshot.
			Columns.UpdateCache();

			foreach (GridColumn c in Columns.Values)
			{
				// Dictionary.Add throws ArgumentException if two columns report the same UniqueID.
				dict.Add(c.UniqueID, c);
			}

			return dict;
		}

		/// <summary>
		/// Gets the columns.
		/// </summary>
		/// <value>
		/// The columns.
		/// </value>
		public CacheList<string, GridColumn> Columns
		{
			get
			{
				return internalGrid.Columns;
			}
		}

		/// <summary>
		/// Gets the rows.
		/// </summary>
		/// <value>
		/// The rows.
		/// </value>
		public GridRows Rows
		{
			get
			{
				return internalGrid.Rows;
			}
		}

		#region selected rows
		/// <summary>
		/// Gets the selected rows.
		/// </summary>
		/// <value>
		/// The selected rows.
		/// </value>
		public SelectedGridRows SelectedRows
		{
			get
			{
				return internalGrid.SelectedRows;
			}
		}

		#endregion

		#region web related...

		/// <summary>
		/// -1 means no row is being edited in the web client. ToSpecificFrameworkXml emits the
		/// value once and then resets it to -1.
		/// </summary>
		private int webEditIndex = -1;
		/// <summary>
		/// Gets or sets the index of the web edit.
		/// </summary>
		/// <value>
		/// The index of the web edit.
		/// </value>
		public int WebEditIndex
		{
			get { return webEditIndex; }
			set { webEditIndex = value; }
		}

		/// <summary>
		/// Both web row flags start as true and are written to the framework XML as lowercase
		/// "true" or "false".
		/// </summary>
		private bool webAddRow = true;
		/// <summary>
		/// Gets or sets a value indicating whether [web add row].
		/// </summary>
		/// <value>
		///   <c>true</c> if [web add row]; otherwise, <c>false</c>.
		/// </value>
		public bool WebAddRow
		{
			get { return webAddRow; }
			set { webAddRow = value; }
		}

		private bool webRemoveRow = true;
		/// <summary>
		/// Gets or sets a value indicating whether [web remove row].
		/// </summary>
		/// <value>
		///   <c>true</c> if [web remove row]; otherwise, <c>false</c>.
		/// </value>
		public bool WebRemoveRow
		{
			get { return webRemoveRow; }
			set { webRemoveRow = value; }
		}

		#endregion

		#endregion

		#region handlers

		#region Click

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_Click(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent)
		{
			// With a single handler, it is registered as the before event and no after handler is
			// added.
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_Click(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent, UI.EventHandling.ItemEvents.ClickEventHandler afterEvent)
		{
			// The before container is added ahead of the after container; the two differ only in
			// the true/false flag.
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
		}

		#endregion

		#region DoubleClick

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent, UI.EventHandling.ItemEvents.DoubleClickEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
		}

		#endregion

		#region ItemPressed

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent, UI.EventHandling.ItemEvents.ItemPressedEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, false, afterEvent));
		}

		#endregion

		#region GotFocus

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_GotFocus(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.GotFocusEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_GotFocus(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.GotFocusEventHandler beforeEvent, UI.EventHandling.ItemEvents.GotFocusEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.GotFocusContainer(formMode, false, afterEvent));
		}

		#endregion

		#region LostFocus

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_LostFocus(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.LostFocusEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_LostFocus(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.LostFocusEventHandler beforeEvent, UI.EventHandling.ItemEvents.LostFocusEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.LostFocusContainer(formMode, false, afterEvent));
		}

		#endregion

		#region Link Pressed

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.LinkPressedEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.LinkPressedEventHandler beforeEvent, UI.EventHandling.ItemEvents.LinkPressedEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.LinkPressedContainer(formMode, false, afterEvent));
		}

		#endregion

		#region Collapse Pressed

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_CollapsePressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.CollapsePressedEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_CollapsePressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.CollapsePressedEventHandler beforeEvent, UI.EventHandling.ItemEvents.CollapsePressedEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.CollapsePressedContainer(formMode, false, afterEvent));
		}

		#endregion

		#region Validate

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_Validate(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ValidateEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ValidateContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_Validate(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ValidateEventHandler beforeEvent, UI.EventHandling.ItemEvents.ValidateEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ValidateContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.ValidateContainer(formMode, false, afterEvent));
		}

		#endregion

		/// <summary>
		/// Adds the on right click handler.
		/// </summary>
		/// <param name="beforeEvent">The before event.</param>
		public void AddHandler_RightClick(UI.EventHandling.ItemEvents.RightClickEventHandler beforeEvent)
		{
			// Right-click handlers take no form mode. They are registered directly in the shared
			// ItemBase registry instead of through AddHandler, keyed by form and item unique ids.
			var container = new UI.EventHandling.ItemEvents.RightClickContainer(true, beforeEvent);
			// Both ids are copied at registration, so the container keeps the ids the grid had
			// when this ran.
			container.FormUID = this.FormUniqueId;
			container.ItemUID = UniqueID;

			UI.ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
		}

		/// <summary>
		/// Adds the on right click handler.
		/// </summary>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_RightClick(UI.EventHandling.ItemEvents.RightClickEventHandler beforeEvent, UI.EventHandling.ItemEvents.RightClickEventHandler afterEvent)
		{
			var container = new UI.EventHandling.ItemEvents.RightClickContainer(true, beforeEvent);
			container.FormUID = this.FormUniqueId;
			container.ItemUID = UniqueID;

			UI.ItemBase.ItemBase.Instance.RightClickEvents.Register(container);

			// A second container, flagged false, carries the after handler, and each container is
			// registered separately.
			container = new UI.EventHandling.ItemEvents.RightClickContainer(false, afterEvent);
			container.FormUID = this.FormUniqueId;
			container.ItemUID = UniqueID;

			UI.ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
		}

		#endregion

		#region Xml serialization

		/// <summary>
		/// Serializes the specific Item into xml.
		/// </summary>
		/// <param name="parentNode">The parent node to append the serialized xml representation of the specific Item to.</param>
		/// <param name="xdoc">The XmlDocument.</param>
		/// <returns>The XmlNode that represents the serialized xml representation of the specific Item.</returns>
		protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode node = base.ToSpecificXml(parentNode, xdoc);
			XmlAttribute attr;

			// The enum is stored as its number, so Single is written as "2".
			attr = xdoc.CreateAttribute("SelectionMode");
			attr.Value = ((int)SelectionMode).ToString();
			node.Attributes.Append(attr);

			// The DataTable is stored by its UniqueID only, or as an empty string when no table is
			// bound. FromSpecificXml does not read this attribute back.
			attr = xdoc.CreateAttribute("DataTable");
			// Well this can not realy be recreated from a node...

			if (DataTable != null)
				attr.Value = DataTable.UniqueID;
			else
				attr.Value = "";

			node.Attributes.Append(attr);

			attr = xdoc.CreateAttribute("CollapseLevel");
			attr.Value = CollapseLevel.ToString();
			node.Attributes.Append(attr);

			XmlNode rowHeadersNode = xdoc.CreateElement("RowHeaders");
			attr = xdoc.CreateAttribute("Width");
			attr.Value = RowHeadersWidth.ToString();
			rowHeadersNode.Attributes.Append(attr);
			node.AppendChild(rowHeadersNode);

			// The GridColumns element is appended empty; column definitions are not serialized
			// here.
			XmlNode colsNode = xdoc.CreateElement("GridColumns");
			node.AppendChild(colsNode);

			return node;
		}

		/// <summary>
		/// Froms the specific XML.
		/// </summary>
		/// <param name="node">The node.</param>
		protected override void FromSpecificXml(XmlNode node)
		{
			// Each attribute is optional; when one is absent, the current value is kept.
			if (node.Attributes["CollapseLevel"] != null)
			{
				try
				{
					// A non-numeric value is rethrown as a FormatException that names the
					// attribute. A number beyond the int range throws OverflowException, which is
					// not caught here.
					CollapseLevel = int.Parse(node.Attributes["CollapseLevel"].Value);
				}
				catch (FormatException)
				{
					throw new FormatException("The CollapseLevel attribute has a wrong number format");
				}
			}

			// SelectSingleNode with a bare name matches only a direct child RowHeaders element.
			XmlNode rowHeaders = node.SelectSingleNode("RowHeaders");
			if (rowHeaders != null)
			{
				if (rowHeaders.Attributes["Width"] != null)
				{
					try
					{
						RowHeadersWidth = int.Parse(rowHeaders.Attributes["Width"].Value);
					}
					catch (FormatException)
					{
						throw new FormatException("The RowHeaders.width attribute has a wrong number format");
					}
				}
			}

		}

		/// <summary>
		/// Appends the framework specific xml serialization to an Item node..
		/// </summary>
		/// <param name="itemNode">The item node we are append the framework specific xml serialization to..</param>
		protected override void ToSpecificFrameworkXml(XmlNode itemNode)
		{
			XmlDocument xdoc = itemNode.OwnerDocument;

			XmlAttribute attr = xdoc.CreateAttribute("rowsheaderwidth");
			attr.Value = RowHeadersWidth.ToString();
			itemNode.Attributes.Append(attr);

			// The edit index is emitted once and then reset to -1, so the next serialization
			// reports no edit row unless WebEditIndex is set again.
			attr = itemNode.OwnerDocument.CreateAttribute("editindex");
			attr.Value = WebEditIndex.ToString();
			itemNode.Attributes.Append(attr);
			WebEditIndex = -1;

			// Lowercase literals are written here, rather than the "True" or "False" that
			// bool.ToString would give.
			attr = itemNode.OwnerDocument.CreateAttribute("addrow");
			attr.Value = WebAddRow ? "true" : "false";
			itemNode.Attributes.Append(attr);

			attr = itemNode.OwnerDocument.CreateAttribute("removerow");
			attr.Value = WebRemoveRow ? "true" : "false";
			itemNode.Attributes.Append(attr);

			// We are only going to create a named serialization
			// that supports selections..
			XmlElement gridColumns = xdoc.CreateElement("columns");
			itemNode.AppendChild(gridColumns);

			// The row count comes from the last column enumerated. With no columns it stays 0 and
			// the rows element is written empty. Every column needs at least that many cells,
			// because each row reads Cells[i] from every column.
			int count = 0;
			// Columns are written before rows, and each row lists its cells in the same column
			// order. For example, 2 columns of 3 cells give a columns element with 2 entries, then
			// 3 row elements with 2 cell elements each.
			foreach (KeyValuePair<string, GridColumn> kv in Columns)
			{
				GridColumn col = kv.Value;
				count = col.Cells.Count;
				col.ToFrameworkXml(gridColumns);
			}

			XmlElement gridRows = xdoc.CreateElement("rows");
			itemNode.AppendChild(gridRows);

			for(int i=0; i<count; i++)
			{
				// Create a row..
				XmlElement gridRow = xdoc.CreateElement("row");
				gridRows.AppendChild(gridRow);
				// Only selected rows get a selected="true" attribute; unselected rows carry no
				// attribute rather than "false". The cell index i serves as the grid row index for
				// this check.
				if (Rows.IsSelected(i))
				{
					XmlAttribute rowSelectedAttribute = xdoc.CreateAttribute("selected");
					rowSelectedAttribute.Value = "true";
					gridRow.Attributes.Append(rowSelectedAttribute);
				}

				// Create a cells node in which the column is stored
				// + the value for this column.
				XmlElement gridRowCells = xdoc.CreateElement("cells");
				gridRow.AppendChild(gridRowCells);

				foreach (KeyValuePair<string, GridColumn> kv in Columns)
				{
					GridColumn col = kv.Value;

					XmlElement gridRowCell = xdoc.CreateElement("cell");

					XmlAttribute gridRowAttribute = xdoc.CreateAttribute("uid");
					gridRowAttribute.Value = col.UniqueID;
					gridRowCell.Attributes.Append(gridRowAttribute);

					gridRowAttribute = xdoc.CreateAttribute("value");
					// Each cell holds its column's uid and that column's cell text for row i.
					gridRowAttribute.Value = col.Cells[i].Value;
					gridRowCell.Attributes.Append(gridRowAttribute);

					gridRowCells.AppendChild(gridRowCell);
				}

			}

		}

		#endregion

		#region props

		/// <summary>
		/// Represents the rows of a grid
		/// </summary>
		public class GridRows
		{
			/// <summary>
			/// The public row and selection classes only forward to the internal implementations
			/// they are given.
			/// </summary>
			private IGridRows internalRows;

			internal GridRows(IGridRows internalRows)
			{
				this.internalRows = internalRows;
			}


			/// <summary>
			/// Collapses all rows.
			/// </summary>
			public void CollapseAll()
			{
				internalRows.CollapseAll();
			}

			/// <summary>
			/// Collapses the grid row with the specified row index
			/// </summary>
			/// <param name="rowIndex"></param>
			public void Collapse(int rowIndex)
			{
				internalRows.Collapse(rowIndex);
			}

			/// <summary>
			/// Expands all rows.
			/// </summary>
			public void ExpandAll()
			{
				internalRows.ExpandAll();
			}

			/// <summary>
			/// Expands the grid row with the spsecified row index
			/// </summary>
			/// <param name="rowIndex"></param>
			public void Expand(int rowIndex)
			{
				internalRows.Expand(rowIndex);
			}

			/// <summary>
			/// Gets the parent row's index with respect to the grid row
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">The 0-based index of the grid</param>
			public int GetParentRowIndex(int rowIndex)
			{
				return internalRows.GetParentRowIndex(rowIndex);
			}

			/// <summary>
			/// Checks whether the selected grid row is expanded
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">The 0-based index of the grid</param>
			public bool IsExpanded(int rowIndex)
			{
				return internalRows.IsExpanded(rowIndex);
			}

			/// <summary>
			/// Checks whether the grid row with the specified row index has collapsible rows
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">The 0-based index of the grid</param>
			public bool IsLeaf(int rowIndex)
			{
				return internalRows.IsLeaf(rowIndex);
			}

			/// <summary>
			/// Gets a value indicating whether the row is selected.
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">The 0-based index of the grid</param>
			public bool IsSelected(int rowIndex)
			{
				return internalRows.IsSelected(rowIndex);
			}

			/// <summary>
			/// Gets the row count.
			/// </summary>
			public int Count
			{
				get
				{
					return internalRows.Count;
				}
			}
		}

		/// <summary>
		/// Represents a selected grid row
		/// </summary>
		public class SelectedGridRows
		{
			private ISelectedGridRows internalSelectedRows;
			internal SelectedGridRows(ISelectedGridRows internalSelectedRows)
			{
				this.internalSelectedRows = internalSelectedRows;
			}

			/// <summary>
			/// Selects the grid row.
			/// </summary>
			/// <param name="rowIndex">Internal grid row index of the row to be selected</param>
			public void Add(int rowIndex)
			{
				internalSelectedRows.Add(rowIndex);
			}

			/// <summary>
			/// Selects the grid row.
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">Internal grid row index of the first row to be selected</param>
			/// <param name="rowCount">Count of rows to be selected starting from the first retrieved through the rowIndex parameter</param>
			public void Add(int rowIndex, int rowCount)
			{
				internalSelectedRows.Add(rowIndex, rowCount);
			}

			/// <summary>
			/// Deselects row.
			/// </summary>
			/// <returns></returns>
			/// <param name="rowIndex">Internal row index.</param>
			public void Remove(int rowIndex)
			{
				internalSelectedRows.Remove(rowIndex);
			}

			/// <summary>
			/// Gets the selected row index according to the selection order type
			/// </summary>
			/// <returns></returns>
			/// <param name="index">Order index</param>
			/// <param name="orderType">Order type</param>
			public int RowIndex(int index, OrderTypes orderType)
			{
				return internalSelectedRows.RowIndex(index, orderType);
			}

			/// <summary>
			/// Gets the selected row Index.
			/// </summary>
			/// <returns></returns>
			/// <param name="index">Selection order index</param>
			public int RowIndex(int index)
			{
				return internalSelectedRows.RowIndex(index, OrderTypes.SelectionOrder);
			}

			/// <summary>
			/// Deselects all selected rows.
			/// </summary>
			public void Clear()
			{
				internalSelectedRows.Clear();
			}

			/// <summary>
			/// Gets the number of the selected grid rows.
			/// </summary>
			public int Count
			{
				get
				{
					return internalSelectedRows.Count;
				}
			}

			/// <summary>
			/// Specifies which order type to use when retrieving the selected row
			/// </summary>
			public enum OrderTypes
			{
				/// <summary>
				/// Grid row order retrieval
				/// </summary>
				SelectionOrder = 0,
				/// <summary>
				/// Selection order retrieval
				/// </summary>
				RowOrder = 1
			}
		}

		#endregion

		/// <summary>
		/// Specifies the selection mode
		/// </summary>
		public enum SelectionModes
		{
			/// <summary>
			/// No selection
			/// </summary>
			None = 0,
			/// <summary>
			/// Auto selection mode
			/// </summary>
			Auto = 1,
			/// <summary>
			/// Single selection
			/// </summary>
			Single = 2,
			/// <summary>
			/// Not supported in the Web-enabled mode
			/// </summary>
			NotSupported = 3
		}

		/// <summary>
		/// This field is set in the constructor and replaced by the SAPObject setter; every grid
		/// member delegates to it.
		/// </summary>
		private IGrid internalGrid;
	}
}
