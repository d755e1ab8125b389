using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;
using BelreLio.UI.MenuBase;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP form type.
	/// 
	/// The form is mostly only a container for item objects.
	/// </summary>
	internal class FormWeb : IForm
	{
		#region Variables

		/// <summary>
		/// Holds all created form objects used when handling events and raising form events.
		/// </summary>
		private static Dictionary<string, Form> forms = new Dictionary<string, Form>();

		/// <summary>
		/// Static dictionary used to keep track of how many open forms of each type there are.
		/// </summary>
		private static Dictionary<string, int> typeCount = new Dictionary<string, int>();


		/// <summary>
		/// Form with which this implementation is associated
		/// </summary>
		protected Form form;

		/// <summary>
		/// Unique ID of the active item in the form. Should not be confused with selected.
		/// </summary>
		protected string activeItem = "";

		/// <summary>
		/// Whether or on SAP should auto manage the form
		/// </summary>
		protected bool autoManaged = false;

		/// <summary>
		/// Border style enum
		/// </summary>
		protected Form.FormBorderStyle borderStyle;

		/// <summary>
		/// Forms client height
		/// </summary>
		protected int clientHeight = 500;

		/// <summary>
		/// Forms client width
		/// </summary>
		protected int clientWidth = 500;

		/// <summary>
		/// Unique id of the default button
		/// </summary>
		protected string defaultButton = "";

		/// <summary>
		/// Total height of this form
		/// </summary>
		protected int height = 500;

		/// <summary>
		/// Total width of this form
		/// </summary>
		protected int width = 500;

		/// <summary>
		/// Forms left position
		/// </summary>
		protected int left = 0;

		/// <summary>
		/// Forms top position
		/// </summary>
		protected int top = 0;

		/// <summary>
		/// The menu associated with this form.
		/// </summary>
		protected Menu menu = null;

		/// <summary>
		/// Modal?
		/// </summary>
		protected bool modal = false;

		/// <summary>
		/// Component mode, no form modes ALL can ever be assigned.
		/// </summary>
		protected ModeComponent.FormModes mode = ModeComponent.FormModes.OK;

		/// <summary>
		/// The level of the panes containing the columns.
		/// </summary>
		protected int paneLevel = 0;

		/// <summary>
		/// Forms title.
		/// </summary>
		protected string title = "";

		/// <summary>
		/// Visible?
		/// </summary>
		protected bool visible = true;

		/// <summary>
		/// Form state enum
		/// </summary>
		protected Form.FormStateEnum state = Form.FormStateEnum.Restore;

		/// <summary>
		/// Form items. These are also stored on the form.
		/// </summary>
		protected List<Item> items;

		/// <summary>
		/// Form groups. These are also stored on the form.
		/// </summary>
		protected List<Group> groups;

		/// <summary>
		/// User data sources. These are also stored on the form.
		/// </summary>
		protected List<UserDatasource> userDatasources;

		/// <summary>
		/// System data sources. These are also stored on the form.
		/// </summary>
		protected List<SystemDatasource> systemDatasources;

		/// <summary>
		/// Query data sources. These are also stored on the form.
		/// </summary>
		protected List<DataTable> dataTables;

		/// <summary>
		/// Cache of items
		/// </summary>
		protected BelreLio.Utils.CacheList<string, Item> itemCache;

		/// <summary>
		/// Cache of user data sources
		/// </summary>
		protected BelreLio.Utils.CacheList<string, UserDatasource> userDataSourceCache;

		/// <summary>
		/// Cache of system data sources
		/// </summary>
		protected BelreLio.Utils.CacheList<string, SystemDatasource> systemDataSourceCache;

		/// <summary>
		/// Cache of query data sources
		/// </summary>
		protected BelreLio.Utils.CacheList<string, DataTable> dataTableCache;

		/// <summary>
		/// Whether the current form is new or not.
		/// </summary>
		protected bool isNew = true;

		/// <summary>
		/// Unique id of the selected form. Not to be confused with active.
		/// </summary>
		public static string SelectedFormUniqueId
		{
			// Static, so one selected form is shared by every web form in the process.
			get { return FormWeb.selectedFormUniqueId; }
		}

		/// <summary>
		/// Current selected form
		/// </summary>
		private static string selectedFormUniqueId = "";

		/// <summary>
		/// Gets a list of all forms.
		/// 
		/// If a form is removed from the returned list, it does not affect the actual list.
		/// </summary>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static List<Form> GetForms()
		{
			// Returns a copy, so callers can change it or close forms while looping over it. A
			// synchronized static method locks on the type.
			List<Form> toReturn = new List<Form>();
			foreach (var item in FormWeb.forms.Values)
			{
				toReturn.Add(item);
			}

			return toReturn;
		}

		/// <summary>
		/// Return a form from the unique id of it.
		/// 
		/// If the form does not exist, this will throw an exception.
		/// </summary>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static Form GetForm(string uniqueId)
		{
			// An unknown id throws KeyNotFoundException. Use FormExists first when the id may be
			// absent.
			return FormWeb.forms[uniqueId];
		}

		/// <summary>
		/// Test if a form exists.
		/// </summary>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		public static bool FormExists(string uniqueId)
		{
			return FormWeb.forms.ContainsKey(uniqueId);
		}

		/// <summary>
		/// Simply calls close on the form. This will trigger the MenuClose event
		/// </summary>
		/// <param name="uniqueId"></param>
		public static void CloseForm(string uniqueId)
		{
			// Unknown ids are ignored instead of throwing.
			if (FormWeb.FormExists(uniqueId))
			{
				FormWeb.GetForm(uniqueId).Close();
			}
		}

		/// <summary>
		/// Will close all forms, one by one.
		/// </summary>
		public static void CloseAllForms()
		{
			// This loops over a copy because Close removes entries from forms. Looping over forms
			// directly would fail once it changes during the loop.
			List<Form> forms = FormWeb.GetForms();
			foreach (var item in forms)
			{
				item.Close();
			}
		}
		#endregion

		#region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="form">Form with which this implementation is associated.</param>
        /// <param name="items">List of items.</param>
        /// <param name="groups">List of groups.</param>
        /// <param name="userDatasources">List of user data sources.</param>
        /// <param name="systemDatasources">List of system data sources.</param>
        /// <param name="dataTables">List of data tables.</param>
        public FormWeb(Form form, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables)
		{
			this.form = form;
			this.items = items;
			this.groups = groups;
			this.userDatasources = userDatasources;
			this.systemDatasources = systemDatasources;
			this.dataTables = dataTables;

            // The lookup delegates read the lists given to the constructor. Those lists are held
            // by reference, not copied.
            this.itemCache = new CacheList<string, Item>(new CacheList<string, Item>.SingleValue(GetSingleItem), new CacheList<string, Item>.ValueList(GetAllItems));
            this.userDataSourceCache = new CacheList<string, UserDatasource>(new CacheList<string, UserDatasource>.SingleValue(GetSingleUserDataSource), new CacheList<string, UserDatasource>.ValueList(GetAllUserDataSources));
            this.systemDataSourceCache = new CacheList<string, SystemDatasource>(new CacheList<string, SystemDatasource>.SingleValue(GetSingleSystemDataSource), new CacheList<string, SystemDatasource>.ValueList(GetAllSystemDataSources));
            this.dataTableCache = new CacheList<string, DataTable>(new CacheList<string, DataTable>.SingleValue(GetSingleDataTable), new CacheList<string, DataTable>.ValueList(GetAllDataTables));
		}
		#endregion

		#region Form registration
		/// <summary>
		/// Adds the current instance to the list of instances when defining the object.
		/// 
		/// If for some reason you override this when defining your form, you need to call this in the constructor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void AddFormToList()
		{
			// A form is registered once per UniqueID. Calling this again with the same id leaves
			// typeCount unchanged.
			if (!forms.ContainsKey(this.UniqueID))
			{
				forms.Add(this.UniqueID, this.form);
				// typeCount counts registered forms per Type. For example, two open forms of one
				// type give 2, and closing one leaves 1.
				if (typeCount.ContainsKey(this.Type))
		    	{
		    		typeCount[this.Type] = typeCount[this.Type] + 1;
		    	}
		    	else
		    	{
					typeCount.Add(this.Type, 1);
				}
			}
		}
		#endregion

		#region IForm implementation
		/// <summary>
		/// Load form.
		/// </summary>
		/// <param name="alreadyLoaded"></param>
		public bool Load(bool alreadyLoaded)
		{
			// An already loaded form gets true back without another FORM_LOAD event. Update
			// depends on this.
			if (alreadyLoaded)
			{
				return true;
			}
			// Registration comes before the load event so handlers can already find this form
			// through GetForm.
			AddFormToList();

			// Returns true whatever the load handlers return.
			ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(form.Type, form.UniqueID, "", "", -1, SAPbouiCOM.BoEventTypes.et_FORM_LOAD, false, form.Mode, true);

			return true;
		}

		/// <summary>
		/// Close form. This will trigger events appropriately. This will not delete the form, but close it.
		/// </summary>
		public void Close()
		{
			// Closing a form that is not registered does nothing and raises no events.
			if (forms.ContainsKey(this.UniqueID))
			{
				// A handler returning false stops the close. The unload event is then skipped, and
				// the form stays registered and counted.
				bool exception = !ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(form.Type, form.UniqueID, "", "", -1, SAPbouiCOM.BoEventTypes.et_FORM_CLOSE, false, form.Mode, true);
				if (!exception)
				{
					exception = !ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(form.Type, form.UniqueID, "", "", -1, SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD, false, form.Mode, true);
				}
				if (!exception)
		    	{
					// The count can drop to zero, and the key for this Type stays in typeCount.
					forms.Remove(this.UniqueID);
					if (typeCount.ContainsKey(this.Type))
		    		{
		    			typeCount[this.Type] = typeCount[this.Type] - 1;
		    		}
		    	}
			}
		}

		/// <summary>
		/// Enable a menu item in this form.
		/// 
		/// Not yet implemented.
		/// </summary>
		/// <param name="menuUID"></param>
		/// <param name="enableFlag"></param>
		public void EnableMenu(string menuUID, bool enableFlag)
		{
		}

		/// <summary>
		/// Freeze a form. Does not do anything.
		/// </summary>
		/// <param name="newVal"></param>
		public void Freeze(bool newVal)
		{
		}

		/// <summary>
		/// Converts the form to an xml string.
		/// </summary>
		/// <returns>The form as an xml formatted string.</returns>
		public string GetAsXML()
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// The declaration has to precede the root element. The form writes itself under a
			// lower-case forms node.
			xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-16", null));
			System.Xml.XmlNode applicationNode = xmlDoc.CreateElement("Application");
			xmlDoc.AppendChild(applicationNode);
			System.Xml.XmlNode formsNode = xmlDoc.CreateElement("forms");
			applicationNode.AppendChild(formsNode);
			form.ToXml(formsNode, xmlDoc);

			return xmlDoc.OuterXml;
		}

		/// <summary>
		/// Resets the menu status to normal on all clicked menu items.
		/// </summary>
		public void ResetMenuStatus()
		{
		}

		/// <summary>
		/// Selects the form.
		/// 
		/// E.g. brings it to front.
		/// </summary>
		public void Select()
		{
			// Only the id is recorded. From now on every other form's Selected returns false.
			FormWeb.selectedFormUniqueId = this.UniqueID;
		}

		/// <summary>
		/// Updates the form
		/// </summary>
		public void Update()
		{
			// Load(true) returns at once, so an update raises no event and changes no
			// registration.
			this.Load(true);
		}


		/// <summary>
		/// Save an xml copy of the form to a file.
		/// </summary>
		/// <param name="path">Path to file, and file name</param>
		public void SaveToXml(string path)
		{
			System.IO.StreamWriter file = null;
			try
			{
				// Writes to path, replacing any file already there.
				file = new System.IO.StreamWriter(path, false, System.Text.Encoding.Unicode);
				file.Write(GetAsXML());
			}
			catch (Exception exp)
			{
				// Any failure, including a failure to open the file, surfaces as IOException with
				// the message. The original exception is not chained.
				throw new System.IO.IOException("Could not save form: " + exp.Message);
			}
			finally
			{
				// The file is closed even when writing throws.
				if (file != null)
				{
					file.Close();
				}
			}
		}

        /// <summary>
        /// Test if item can be gotten from this form
        /// </summary>
        /// <param name="itemUID">Unique id of the item</param>
        /// <returns>true if item can be gotten, otherwise false.</returns>
        public bool ContainsItem(string itemUID)
        {
            try
            {
                // Any exception from the lookup counts as "not contained", not only a missing id.
                Item.GetFromUID(this.form, itemUID);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

		#region Cache methods
		private Item GetSingleItem(string uniqueId)
        {
            Item toReturn = null;
            // Linear scan where the first match wins. Returns null when no item has this id.
            foreach (Item item in this.items)
            {
                if (item.UniqueID == uniqueId)
                {
                    toReturn = item;
                    break;
                }
            }
            return toReturn;
        }

        private Dictionary<string, Item> GetAllItems()
        {
            Dictionary<string, Item> toReturn = new Dictionary<string, Item>();
			foreach (Item item in this.items)
			{
				// Dictionary.Add throws on a duplicate key, so item ids must be unique within the
				// list.
				toReturn.Add(item.UniqueID, item);
			}
            return toReturn;
        }

        private UserDatasource GetSingleUserDataSource(string uniqueId)
        {
            UserDatasource toReturn = null;
            foreach (UserDatasource item in this.userDatasources)
            {
                if (item.UniqueID == uniqueId)
                {
                    toReturn = item;
                    break;
                }
            }
            return toReturn;
        }

        private Dictionary<string, UserDatasource> GetAllUserDataSources()
        {
            Dictionary<string, UserDatasource> toReturn = new Dictionary<string, UserDatasource>();
			foreach (UserDatasource item in this.userDatasources)
			{
				// Duplicate data source ids make Add throw here as well.
				toReturn.Add(item.UniqueID, item);
			}
            return toReturn;
        }

        private SystemDatasource GetSingleSystemDataSource(string uniqueId)
        {
            SystemDatasource toReturn = null;
            foreach (SystemDatasource item in this.systemDatasources)
            {
                if (item.UniqueID == uniqueId)
                {
                    toReturn = item;
                    break;
                }
            }
            return toReturn;
        }

		private Dictionary<string, SystemDatasource> GetAllSystemDataSources()
		{
            Dictionary<string, SystemDatasource> toReturn = new Dictionary<string, SystemDatasource>();
			foreach (SystemDatasource item in this.systemDatasources)
			{
				// Duplicate data source ids make Add throw here as well.
				toReturn.Add(item.UniqueID, item);
			}
            return toReturn;
		}

        private DataTable GetSingleDataTable(string uniqueId)
        {
            DataTable toReturn = null;
            foreach (DataTable item in this.dataTables)
            {
                if (item.UniqueID == uniqueId)
                {
                    toReturn = item; 
                    break;
                }
            }
            return toReturn;
        }

		private Dictionary<string, DataTable> GetAllDataTables()
		{
            Dictionary<string, DataTable> toReturn = new Dictionary<string, DataTable>();
			foreach (DataTable item in this.dataTables)
			{
				// Duplicate data table ids make Add throw here as well.
				toReturn.Add(item.UniqueID, item);
			}
            return toReturn;
		}

		/// <summary>
		/// Update the cache lists. This will fetch item information from the form again on all cache lists.
		/// </summary>
		public void UpdateCache()
        {
            // All four caches are refilled from the lists held by this instance.
            this.itemCache.UpdateCache();
            this.userDataSourceCache.UpdateCache();
            this.systemDataSourceCache.UpdateCache();
            this.dataTableCache.UpdateCache();
        }

		#endregion
		#endregion

		#region FormItem interface
		/// <summary>
		/// Whether the current form is new or not.
		/// </summary>
        public bool IsNew
        {
            get { return this.isNew; }
            set { this.isNew = value; }
        }
		
		/// <summary>
		/// Unique ID of the active item in the form. Should not be confused with selected.
		/// </summary>
		public string ActiveItem
		{
			get { return this.activeItem; }
			set { this.activeItem = value; }
		}

		/// <summary>
		/// Gets/Sets whether the UI API is responsible for auto-managing a form according to the recommendations. The default setting is FALSE.
		/// </summary>
		public bool AutoManaged
		{
			get { return this.autoManaged; }
			set { this.autoManaged = value; }
		}

		/// <summary>
		/// Type of form's border.
		/// </summary>
		public Form.FormBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set { this.borderStyle = value; }
		}

		/// <summary>
		/// Gets/Sets the form's inner height, in pixels.
		/// </summary>
		public int ClientHeight
		{
			get { return this.clientHeight; }
			set { this.clientHeight = value; }
		}

		/// <summary>
		/// Client width
		/// </summary>
		public int ClientWidth
		{
			get { return this.clientWidth; }
			set { this.clientWidth = value; }
		}

        /// <summary>
        /// The data browser for the current form.
        /// </summary>
        public DataBrowser DataBrowser
        {
            get { 
                // Web mode has no data browser, so this is always null.
                return null;
            }
        }

		/// <summary>
		/// Datatables used by this form.
		/// </summary>
		public Utils.CacheList<string, DataTable> DataTables
		{
			get { return this.dataTableCache; }
		}

		/// <summary>
		/// Gets/sets the unique ID of the form button to which an Enter key is associated.
		/// </summary>
		public string DefButton
		{
			get { return this.defaultButton; }
			set { this.defaultButton = value; }
		}

		/// <summary>
		/// Gets a collection of radio button groups on the form.
		/// </summary>
		public List<Group> Groups
		{
			get { return this.groups; }
		}

		/// <summary>
		/// Gets/sets the total form height (including margins and borders), in pixels. Invalid resizing is limited to lower and upper bounds. 
		/// </summary>
		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

		/// <summary>
		/// Indicates whether a system form is required.
		/// </summary>
		public bool IsSystem
		{
			// A web form is never a system form.
			get { return false; }
		}		

		/// <summary>
		/// This is a unique name among many InputForm base class items.
		/// 
		/// Naming convention (to preserve uniqueness): 
		/// General form info goes with the form base item type, 
		/// 
		/// ex='framework_medium_form' 
		/// 
		/// and the uid used to locate it.
		/// 
		/// ex='frmm_123'
		/// 
		/// and the FormInfo struct has its own uid which is more unique so that at least one form can be closed independently of the rest.
		/// </summary>
		public Utils.CacheList<string, Item> Items
		{
			get {
                return this.itemCache;
			}
		}

		/// <summary>
		/// Gets/sets the form's left position relative to the screen upper left corner.
		/// </summary>
		public int Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		/// <summary>
		/// Gets/sets the form's menu.
		/// 
		/// Not yet supported.
		/// </summary>
        public Menu Menu
        {
            get {
                return null;
            }
            set {
                this.menu = value;
            }
        }

        #region Modal
		/// <summary>
		/// Whether or not the form is a modal form.
		/// 
		/// Not yet supported.
		/// </summary>
        public bool Modal 
        {
            get {
                return this.modal;
            }
		}
        #endregion

		/// <summary>
		/// ActivationModeEnum parameter.
		/// </summary>
        public ModeComponent.FormModes Mode
        {
            get { return this.mode; }
            set {
                // ALL is meant only for event filters. Assigning it throws, and the previous mode
                // is kept.
                if (value == ModeComponent.FormModes.ALL)
                {
                    throw new ArgumentException("Mode ALL can not be assigned to a form. Mode All can only be used for events.");
                }
                this.mode = value;
            }
        }

		/// <summary>
		/// The level of the panes containing the columns.
		/// </summary>
		public int PaneLevel
		{
			get { return this.paneLevel; }
			set { this.paneLevel = value; }
		}

		/// <summary>
		/// Gets whether a form is selected.
		/// </summary>
		/// <returns>The flag indicating whether a form is selected.</returns>
		public bool Selected
		{
			get {
				// While no form has been selected, every form reports itself selected. After a
				// Select, only the form with the matching id does.
				return string.IsNullOrEmpty(FormWeb.selectedFormUniqueId) || FormWeb.selectedFormUniqueId == this.UniqueID;
			}
		}

		/// <summary>
		/// Gets/sets the form mode flag. 
		/// </summary>
		/// <returns>The state of the form. <see cref="FormStates"/></returns>
		public Form.FormStateEnum State
		{
			get { return this.state; }
			set { this.state = value; }
		}

		/// <summary>
		/// Gets/sets a set of form adjustments that the application should automatically make. These adjustments make form handling easier, whether you manage the form interface or let the UI API do it after connecting to SAP Business One. You should use this to auto-meet the standards of the SAP Business One user interface or if in web mode to adjust the form size to that of the screen.
		/// </summary>
		public Form.AutoFormMode SupportedModes
		{
			get { return this.supportedModes; }
			set { this.supportedModes = value; }
		}

		/// <summary>
		/// Gets a collection of the form's system data sources.
		/// </summary>
		public Utils.CacheList<string, SystemDatasource> SystemDataSources
		{
			get { return this.systemDataSourceCache; }
		}

		/// <summary>
		/// Gets/sets the form caption.
		/// </summary>
		public string Value
		{
			get { return this.title; }
			set { this.title = value; }
		}

        #region Top
        /// <summary>
        /// Gets/sets the form's top position.
        /// </summary>
        public int Top 
        {
            get {
                return this.top;
            }
            set {
                this.top = value;
            }
        }
        #endregion

		/// <summary>
		/// Current type count
		/// </summary>
        public int TypeCount
		{
			// Throws KeyNotFoundException if no form of this Type was ever registered through
			// AddFormToList.
			get { return typeCount[this.Type]; }
		}

		/// <summary>
		/// Gets/sets the type of form (with an associated XML file)
		/// </summary>
        public string Type 
        {
            get {
                // typeCount is keyed by this value at registration and at close, so it should not
                // change while the form is registered.
                return this.typeEx;
            }
            set {
                this.typeEx = value;
            }
        }

		/// <summary>
		/// Not supported
		/// </summary>
        public Form UDFForm
        {
            get { 
                // Always throws, because web mode has no UDF form.
                throw new OperationNotAllowedException("Can not access an udf form in Web mode");
            }
        }

		/// <summary>
		/// Unique id of this form
		/// </summary>
        public string UniqueID
        {
            get {
                return this.uID;
            }
            set {
                // The registry is keyed by the id at registration. Changing it after Load means
                // Close no longer finds the entry.
                this.uID = value;
            }
        }

		/// <summary>
		/// Collection of user data sources on the form
		/// </summary>
		public Utils.CacheList<string, UserDatasource> UserDataSources
		{
			get { return this.userDataSourceCache; }
		}

		/// <summary>
		/// Gets/sets whether the form is visible within the SAP Business One screen area.
		/// </summary>
        public bool Visible 
        {
            get {
                return this.visible;
            }
            set {
                this.visible = value;
            }
        }

		/// <summary>
		/// Forms width
		/// </summary>
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		/// <summary>
		/// Unique id
		/// </summary>
        protected string uID = "";

		/// <summary>
		/// Type
		/// </summary>
        protected string typeEx = "";

		/// <summary>
		/// Supported modes
		/// </summary>
        protected Form.AutoFormMode supportedModes = Form.AutoFormMode.All;
		#endregion
	}
}
