using System;
using System.Collections.Generic;
using SAPbouiCOM;
using System.Text;
using BelreLio.Messaging;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;
using System.IO;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Represents a Form on the GUI of SAP
    /// </summary>
    class FormSAP : IForm
    {
        /// <summary>
        /// Wraps a form that is already open in the client. Almost every member reads or writes
        /// sapForm directly, so values are live and nothing is held back until a later Load. The
        /// lists passed in hold objects still waiting to be bound to the client form.
        /// </summary>
        protected Form form;
        protected Form udfForm;

        protected SAPbouiCOM.Form sapForm;
        protected Menu menu;


        protected List<Item> items;
        protected List<Group> groups;
        protected List<UserDatasource> userDatasources;
        protected List<SystemDatasource> systemDatasources;
        protected List<DataTable> dataTables;

        #region Caches

        protected CacheList<string, Item> itemCache;
        protected CacheList<string, UserDatasource> userDataSourceCache;
        protected CacheList<string, SystemDatasource> systemDataSourceCache;
        protected CacheList<string, DataTable> dataTableCache;

        #endregion

        /// <summary>
        /// Creates a new instance of the FormSAP class, which represents a Form within the SAP application
        /// </summary>
        /// <param name="form">The corresponding Form object of the wrapper library</param>
        /// <param name="sapForm">The corresponding Form object of the sap form</param>
        /// <param name="items">A list with items that should be added to the form when it is loaded</param>
        /// <param name="groups">A list with groups that should be added to the form when it is loaded.</param>
        /// <param name="userDatasources">List with UserDatasources objects that should be added to the form when it is loaded.</param>
        /// <param name="systemDatasources">List with SystemDatasources objects that should be added to the form when it is loaded.</param>
        /// <param name="dataTables">List with DataTables objects that should be added to the form when it is loaded.</param>
        public FormSAP(Form form, SAPbouiCOM.Form sapForm, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables)
        {
            this.form = form;
            this.sapForm = sapForm;

            // The menu wrapper is created once, here. The Menu setter always throws, so this
            // object stays the form's menu for the lifetime of the wrapper.
            this.menu = Menu.GetFromSAPObject(sapForm.Menu, "5888");



            this.items = items;
            this.groups = groups;
            this.userDatasources = userDatasources;
            this.systemDatasources = systemDatasources;
            this.dataTables = dataTables;


            // Each cache gets a loader for a single key and a loader for everything; the private
            // Get* methods below are those loaders.
            itemCache = new CacheList<string, Item>(GetSingleItem, GetAllItems);
            userDataSourceCache = new CacheList<string, UserDatasource>(GetSingleUserDataSource, GetAllUserDataSources);
            systemDataSourceCache = new CacheList<string, SystemDatasource>(GetSingleSystemDataSource, GetAllSystemDataSources);
            dataTableCache = new CacheList<string, DataTable>(GetSingleDataTable, GetAllDataTables);
        }


        /// <summary>
        /// Loads the form into B1. When the form does already exist, the form will not be created, otherwise it gets created
        /// </summary>
        /// <returns>a boolean indicating that the form is loaded</returns>
        public bool Load(bool alreadyLoaded)
        {
            try
            {
                // When GetStateVisibility() is false, nothing is sent to the client and the
                // caller's alreadyLoaded flag is returned unchanged.
                if (form.GetStateVisibility())
                {
                    XmlDocument xDoc = new XmlDocument();
                    // OuterXml is a .NET string, which is UTF-16 text, so the declaration states
                    // utf-16 to match the string that is passed on.
                    xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-16", null));
                    XmlNode xApplication = xDoc.CreateElement("Application");
                    xDoc.AppendChild(xApplication);
                    XmlNode xForms = xDoc.CreateElement("forms");
                    xApplication.AppendChild(xForms);

                    // form.ToXml appends the form's own description beneath the Application/forms
                    // nodes built above.
                    form.ToXml(xForms, xDoc);
                    B1Connector b1Connector = B1Connector.GetB1Connector();
                    string s = xDoc.OuterXml;
                    b1Connector.Application.LoadBatchActions(ref s);


                    // The form can only be found in the client after LoadBatchActions has
                    // returned, so it is looked up here and not earlier. The bindings below all
                    // resolve their unique IDs against the form found here.
                    form.SAPObject = b1Connector.Application.Forms.Item(UniqueID);
                    // Only items whose GetStateVisibility() is true are looked up in the client
                    // and given a SAPObject and Form. The other items are left unbound but are
                    // still removed by the Clear below.
                    foreach (Item i in items)
                    {
                        if (i.GetStateVisibility())
                        {
                            i.SAPObject = SAPObject.Items.Item(i.UniqueID);
                            i.Form = form;
                        }
                    }
                    // Data sources and data tables are bound without any visibility check, so each
                    // one's UniqueID has to exist on the loaded form. A failed lookup aborts the
                    // rest of the binding through the catch below.
                    foreach (SystemDatasource sds in systemDatasources)
                    {
                        sds.SAPObject = SAPObject.DataSources.DBDataSources.Item(sds.UniqueID);
                    }
                    foreach (UserDatasource uds in userDatasources)
                    {
                        uds.SAPObject = SAPObject.DataSources.UserDataSources.Item(uds.UniqueID);
                    }
                    foreach (DataTable dtable in dataTables)
                    {
                        dtable.SAPObject = SAPObject.DataSources.DataTables.Item(dtable.UniqueID);
                    }

                    // These are the same list instances the constructor received, so clearing them
                    // empties them for the caller too. Because of this, a later Load binds only
                    // objects added after this call and does not look up the earlier ones again.
                    items.Clear();
                    groups.Clear();
                    userDatasources.Clear();
                    systemDatasources.Clear();
                    dataTables.Clear();

                    return true;
                }
                return alreadyLoaded;
            }
            catch (Exception e)
            {
                // Any failure while building, loading or binding is logged and then rethrown as
                // CouldNotCreateObjectException. Only the message of the original exception is
                // carried over.
                Debug.WriteMessage(e.Message, Debug.DebugLevel.Exception);
                throw new CouldNotCreateObjectException("Could not load new form: " + e.Message);
            }
        }

        /// <summary>
        /// close the form
        /// </summary>
        public void Close()
        {
            this.sapForm.Close();
        }

        /// <summary>
        /// Enables or disables a specific menu entry
        /// </summary>
        /// <param name="menuUID">the uniqueID of the menu i want to disable</param>
        /// <param name="enableFlag">true to enable, false to disable</param>
        public void EnableMenu(string menuUID, bool enableFlag)
        {
            this.sapForm.EnableMenu(menuUID, enableFlag);
        }

        /// <summary>
        /// freezes the form, no changes can occure to it when it is frozen
        /// </summary>
        /// <param name="newVal">true to freeze, false to unfreeze</param>
        public void Freeze(bool newVal)
        {
            this.sapForm.Freeze(newVal);
        }

        /// <summary>
        /// Returns this form and its UserDataSources as an xml string.
        /// The return value can be used to copy a form with all its datasources.
        /// </summary>
        /// <returns>a string containing the form info in xml format</returns>
        public string GetAsXML()
        {
            return sapForm.GetAsXML();
        }

        /// <summary>
        /// This method resets the menu status
        /// </summary>
        public void ResetMenuStatus()
        {
            sapForm.ResetMenuStatus();
        }

        /// <summary>
        /// select this form
        /// </summary>
        public void Select()
        {
            sapForm.Select();
        }

        /// <summary>
        /// restores the original form (does not load it)
        /// </summary>
        public void Update()
        {
            // Pending objects are loaded and bound first, and only then is the client form
            // refreshed, so the refresh includes them.
            Load(true);
            sapForm.Update();
        }

        /// <summary>
        /// Saves the form in an xml format to the specified file.
        /// XML can be used to create a copy of the form with all its datasources
        /// </summary>
        /// <param name="path">The path of the new file</param>
        public void SaveToXml(String path)
        {
            StreamWriter outStream = null;
            try
            {
                // An existing file at path is overwritten. Any failure, including one from
                // GetAsXML, is rethrown as IOException, and the finally block closes the writer
                // whether or not writing succeeded.
                outStream = new StreamWriter(path);
                outStream.Write(GetAsXML());
            }
            catch (Exception e) { throw new IOException("Could not save form: " + e.Message); }
            finally { if (outStream != null) outStream.Close(); }
        }

        /// <summary>
        /// Checks if an item exists on the given form.
        /// </summary>
        /// <param name="itemUID">The unique ID of the item which should be checked</param>
        /// <returns>true if the item exists, false if it does not exist</returns>
        public bool ContainsItem(string itemUID)
        {
            // Every exception from the lookup counts as "not found", including failures that have
            // nothing to do with the item being missing.
            try
            {
                Item checkItem = Item.GetFromUID(form, itemUID);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Used to store the items in the cache</summary>
        private Item GetSingleItem(string uniqueId)
        {
            return Item.GetFromUID(form, uniqueId);
        }

        /// <summary>Used to fill the cache with all items found on the sap form</summary>
        private Dictionary<string, Item> GetAllItems()
        {
            Dictionary<string, Item> itemList = new Dictionary<string, Item>();

            if (sapForm.Items.Count != 0)
            {
                // The Count check skips the enumeration when the form has no items. Any item whose
                // wrapper cannot be built is left out, and so is any duplicate UniqueID, because
                // Add throws and the exception is caught. The dictionary can therefore hold fewer
                // entries than the form has items.
                foreach (SAPbouiCOM.Item sapItem in sapForm.Items)
                {
                    try
                    {
                        itemList.Add(sapItem.UniqueID, Item.GetFromSAPObject(form, sapItem));
                    }
                    catch (Exception)
                    {
                        //ignore failed casts
                    }
                }
            }
            return itemList;
        }


        /// <summary>used to store userdatasources in the cache</summary>
        private UserDatasource GetSingleUserDataSource(string uniqueId)
        {
            return UserDatasource.GetFromUID(form, uniqueId);
        }

        /// <summary>
        /// Used to fill the cache with all UserDatasources found on the sap form
        /// </summary>
        private Dictionary<string, UserDatasource> GetAllUserDataSources()
        {
            Dictionary<string, UserDatasource> userDatasourceList = new Dictionary<string, UserDatasource>();

            // Count is read again on every pass. A duplicate UniqueID makes Add throw, and that
            // exception is not caught here.
            for (int i = 0; i < sapForm.DataSources.UserDataSources.Count; i++)
            {
                UserDataSource sapUDataSource = sapForm.DataSources.UserDataSources.Item(i);
                UserDatasource userDataSource = UserDatasource.GetFromSAPObject(sapUDataSource);
                userDatasourceList.Add(userDataSource.UniqueID, userDataSource);
            }
            return userDatasourceList;
        }

        /// <summary>used to store systemdatasources in the cache</summary>
        private SystemDatasource GetSingleSystemDataSource(string uniqueId)
        {
            return SystemDatasource.GetFromUID(form, uniqueId);
        }

        /// <summary>
        /// Fills the cache with all System Datasources found on the sap form
        /// </summary>
        private Dictionary<string, SystemDatasource> GetAllSystemDataSources()
        {
            Dictionary<string, SystemDatasource> systemDatasourceList = new Dictionary<string, SystemDatasource>();

            for (int i = 0; i < sapForm.DataSources.DBDataSources.Count; i++)
            {
                DBDataSource sapDataSource = sapForm.DataSources.DBDataSources.Item(i);
                SystemDatasource systemDataSource = SystemDatasource.GetFromSAPObject(form, sapDataSource);
                systemDatasourceList.Add(systemDataSource.UniqueID, systemDataSource);
            }
            return systemDatasourceList;
        }

        /// <summary>Used to store DataTables in the cahce</summary>
        private DataTable GetSingleDataTable(string uniqueId)
        {
            return DataTable.GetFromUID(form, uniqueId);
        }

        /// <summary>Used to fill the cache with all DataTables found on the sap form</summary>
        private Dictionary<string, DataTable> GetAllDataTables()
        {
            Dictionary<string, DataTable> dataTableList = new Dictionary<string, DataTable>();

            for (int i = 0; i < sapForm.DataSources.DataTables.Count; i++)
            {
                SAPbouiCOM.DataTable sapDataTable = sapForm.DataSources.DataTables.Item(i);
                DataTable dataTable = DataTable.GetFromSAPObject(sapDataTable);
                dataTableList.Add(dataTable.UniqueID, dataTable);
            }
            return dataTableList;
        }

        /// <summary>
        /// Clear caches
        /// </summary>
        public void UpdateCache()
        {
            // Call this after the client form has changed outside these caches, for example when
            // items were added by the client or by a Load.
            itemCache.UpdateCache();
            userDataSourceCache.UpdateCache();
            systemDataSourceCache.UpdateCache();
            dataTableCache.UpdateCache();
        }

        /// <summary>
        /// The corresponding SAPForm object
        /// </summary>
        internal SAPbouiCOM.Form SAPObject
        {
            get { return sapForm; }
        }

        /// <summary>
        /// The unqiue id of the active item. The active item is the item which the user currently uses or the item which was not assigned to
        /// be moved forward by default.
        /// </summary>
        /// <exception cref="BelreLio.UI.Exceptions.FormNotActiveException">When the form is not the active one</exception>
        public string ActiveItem
        {
            get
            {
                try
                {
                    return sapForm.ActiveItem;
                }
                catch (Exception e)
                {
                    Debug.WriteMessage(e.Message, Debug.DebugLevel.Exception);
                    throw new FormNotActiveException("Form is not active: " + e.Message);
                }
            }
            set
            {
                try
                {
                    sapForm.ActiveItem = value;
                }
                catch (Exception e)
                {

                    Debug.WriteMessage(e.Message, Debug.DebugLevel.Exception);
                    // The exception type is chosen from the message text. Any message containing
                    // "Invalid" becomes NoSuchItemException, and every other failure becomes
                    // FormNotActiveException, whatever the real cause was.
                    if (e.Message.Contains("Invalid"))
                    {
                        throw new NoSuchItemException("The item specified by your value does not exist on the form: " + e.Message);
                    }
                    else
                    {
                        throw new FormNotActiveException("Form is not active: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies whether the add-on handles the form navigation and redraw events automatically or not
        /// </summary>
        public bool AutoManaged
        {
            get { return sapForm.AutoManaged; }
            set { sapForm.AutoManaged = value; }
        }

        /// <summary>
        /// The borderstyle of the form. You can change this only before loading the form. After
        /// a form has already been loaded you can not change the borderstyle.
        /// </summary>
        public Form.FormBorderStyle BorderStyle
        {
            get { return (Form.FormBorderStyle)sapForm.BorderStyle; }
            // The border style is fixed once the form is loaded, so setting it always throws, even
            // when the value is unchanged.
            set { throw new OperationNotAllowedException("Cannot set the borderstyle when the form already exists in SAP!"); }
        }

        /// <summary>
        /// The height of the forms displayable area in pixels
        /// </summary>
        public int ClientHeight
        {
            get
            {
                return sapForm.ClientHeight;
            }
            set
            {
                sapForm.ClientHeight = value;
            }
        }

        /// <summary>
        /// The width of the forms displayable area in pixels
        /// </summary>
        public int ClientWidth
        {
            get
            {
                return sapForm.ClientWidth;
            }
            set
            {
                sapForm.ClientWidth = value;
            }
        }

        /// <summary>
        /// The form's DataBrowser object
        /// </summary>
        public DataBrowser DataBrowser
        {
            // Each read creates a new wrapper around the client's DataBrowser.
            get { return new DataBrowser(sapForm.DataBrowser); }
        }

        /// <summary>
        /// The form's DataTable collection
        /// </summary>
        public CacheList<string, DataTable> DataTables
        {
            get { return dataTableCache; }
        }

        /// <summary>
        /// The form's UserDataSource collection
        /// </summary>
        public CacheList<string, UserDatasource> UserDataSources
        {
            get { return userDataSourceCache; }
        }

        /// <summary>
        /// The default button. Important: Update the value of the property immediately before performing an action which opens the form
        /// </summary>
        public string DefButton
        {
            get { return sapForm.DefButton; }
            set { sapForm.DefButton = value; }
        }

        /// <summary>
        /// Gets all groupd on the sap form
        /// </summary>
        public List<Group> Groups
        {
            get
            {
                List<Group> groupList = new List<Group>();
                //load xml into memory
                XmlDocument doc = new XmlDocument();
                // Groups are not cached. Every read serialises the whole client form and walks
                // each action element whose type is "group".
                doc.LoadXml(GetAsXML());

                MemoryStream memoryStream = new MemoryStream();
                //create reader object for the xml document
                XmlTextWriter tw = new XmlTextWriter(memoryStream, Encoding.Unicode);
                doc.WriteTo(tw);
                tw.Flush();
                // After writing, the stream's position is at its end. A fresh stream over the
                // copied bytes starts at position 0, so the reader sees the whole document. The
                // writer is closed only after the copy has been taken.
                memoryStream = new MemoryStream(memoryStream.ToArray());
                tw.Close();

                XmlReader reader = new XmlTextReader(memoryStream);

                //move to first action node
                while (reader.ReadToFollowing("action"))
                {
                    //check for groups
                    if (reader.GetAttribute("type") == "group")
                    {
                        //read contents
                        XmlReader subTree = reader.ReadSubtree();
                        Group newGroup = new Group();

                        while (subTree.ReadToFollowing("item"))
                        {
                            string uid = reader.GetAttribute("uid");
                            // Item entries without a uid attribute are skipped. A group with no
                            // matching entries is still added, with an empty Items list.
                            if (uid != null)
                                newGroup.Items.Add(Item.GetFromUID(form, uid));
                        }
                        groupList.Add(newGroup);
                    }
                }
                reader.Close();
                return groupList;
            }
        }

        /// <summary>
        /// Retrieves or sets the overall height in pixels
        /// </summary>
        public int Height
        {
            get
            {
                return sapForm.Height;
            }
            set
            {
                sapForm.Height = value;
            }
        }

        /// <summary>
        /// Specifies whether the form is a Web-based SAP Business One System form or a user-defined form.
        /// </summary>
        public bool IsSystem
        {
            get { return sapForm.IsSystem; }
        }

        /// <summary>
        /// Gets the form's Items collection. The collection may be empty
        /// </summary>
        public CacheList<string, Item> Items
        {
            get { return itemCache; }
        }

        /// <summary>
        /// Sets/Gets the horizontal scrolling offset in pixels
        /// </summary>
        public int Left
        {
            get
            {
                return sapForm.Left;
            }
            set
            {
                sapForm.Left = value;
            }
        }

        /// <summary>
        /// Gets/Sets the menu of the form
        /// </summary>
        public Menu Menu
        {
            get
            {
                return menu;
            }
            set
            {
                throw new OperationNotAllowedException("invalid operation on unloaded forms");
            }
        }

        /// <summary>
        /// Specifies whether the form is modal.
        /// </summary>
        public bool Modal
        {
            get { return sapForm.Modal; }
        }

        /// <summary>
        /// pecifies the mode in which the form is running 
        /// </summary>
        public ModeComponent.FormModes Mode
        {
            get
            {
                return (ModeComponent.FormModes)sapForm.Mode;
            }
            set
            {
                // ALL is rejected before the client form is touched, so the form's mode stays as
                // it was.
                if (value == ModeComponent.FormModes.ALL)
                    throw new ArgumentException("Mode ALL can not be assigned to a form. Mode All can only be used for events.");
                sapForm.Mode = (BoFormMode)value;
            }
        }

        /// <summary>
        /// Retrieves or sets the focus pane on the form
        /// </summary>
        public int PaneLevel
        {
            get
            {
                return sapForm.PaneLevel;
            }
            set
            {
                sapForm.PaneLevel = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the form is the active one. When there are multiple forms opened in the same SAP client or system you should use this method to check if you are currently editing the form which you want to.
        /// </summary>
        public bool Selected
        {
            get { return sapForm.Selected; }
        }

        /// <summary>
        /// Specifies the current state of the form. The states can be the following: full screen, minimized and restored.
        /// </summary>
        public Form.FormStateEnum State
        {
            get
            {
                return (Form.FormStateEnum)sapForm.State;
            }
            set
            {
                sapForm.State = (BoFormStateEnum)value;
            }
        }

        /// <summary>
        /// Retrieves the supported modes of the form
        /// </summary>
        public Form.AutoFormMode SupportedModes
        {
            // A C# cast between an enum and an int always succeeds, so flag combinations and
            // undefined values pass through unchanged in both directions.
            get { return (Form.AutoFormMode)sapForm.SupportedModes; }
            set { sapForm.SupportedModes = (int)value; }
        }

        /// <summary>
        /// Collection of the SystemDatasource objects bound to the form.
        /// </summary>
        public CacheList<string, SystemDatasource> SystemDataSources
        {
            get { return systemDataSourceCache; }
        }

        /// <summary>
        /// Retrieves or sets the form's caption
        /// </summary>
        public string Value
        {
            get
            {
                return sapForm.Title;
            }
            set
            {
                sapForm.Title = value;
            }
        }

        /// <summary>
        /// Sets/Gets the form's vertical scrolling offset in pixels
        /// </summary>
        public int Top
        {
            get
            {
                return sapForm.Top;
            }
            set
            {
                sapForm.Top = value;
            }
        }

        /// <summary>
        /// The occurrence of the form which is being displayed
        /// </summary>
        public int TypeCount
        {
            get
            {
                return sapForm.TypeCount;
            }
        }

        /// <summary>
        /// returns the type of form (modul id) (string)
        /// </summary>
        public string Type
        {
            get
            {
                return sapForm.TypeEx;
            }
            set
            {
                throw new OperationNotAllowedException("It is not allowed to change this property!");
            }
        }

        /// <summary>
        /// The form's associated UDF Form object
        /// </summary>
        /// <exception cref="CouldNotCreateObjectException">When the UDFForm object could not be instantiated</exception>
        public Form UDFForm
        {
            get
            {
                // A type starting with "-" means this form is the UDF form itself. The partner
                // form then has the same type without the dash and the same TypeCount. For
                // example, Type "-X1" with TypeCount 2 looks up type "X1", occurrence 2.
                if (this.Type.StartsWith("-"))
                {
                    if (udfForm == null)
                    {
                        try
                        {
                            udfForm = Form.GetFormFromType(this.Type.Substring(1), this.TypeCount);
                        }
                        catch (Exception)
                        {
                            throw new CouldNotCreateObjectException("Could not create the corresponding main form to this udf form.");
                        }
                    }

                }
                else
                {
                    // If menu entry 6913 is not checked, it is activated first. The cached udfForm
                    // is then dropped so that it is looked up again rather than reused.
                    MenuItem miUDFFormActivated = MenuItem.GetFromUID("6913");

                    if (!miUDFFormActivated.Checked)
                    {
                        miUDFFormActivated.Activate();
                        udfForm = null;
                    }
                    if (udfForm == null)
                    {
                        try
                        {
                            // For example, Type "X1" with TypeCount 2 looks up type "-X1",
                            // occurrence 2. The result is cached in udfForm, so later reads do not
                            // look it up again unless the branch above resets it.
                            udfForm = Form.GetFormFromType("-" + this.Type, this.TypeCount);
                        }
                        catch (Exception)
                        {
                            throw new CouldNotCreateObjectException("Could not create the corresponding udf form.");
                        }
                    }
                }
                return udfForm;
            }
        }

        /// <summary>
        /// The unique ID of the form
        /// </summary>
        public string UniqueID
        {
            get
            {
                return this.sapForm.UniqueID;
            }
            set
            {
                // The unique ID comes from the client form and is read-only here.
                throw new OperationNotAllowedException("It is not allowed to change this property!");
            }
        }

        /// <summary>
        /// Toggles the visibility state of the form to visible or hidden
        /// </summary>
        public bool Visible
        {
            get
            {
                return sapForm.Visible;
            }
            set
            {
                sapForm.Visible = value;
            }
        }

        /// <summary>
        /// Sets/Gets the width
        /// </summary>
        public int Width
        {
            get
            {
                return sapForm.Width;
            }
            set
            {
                sapForm.Width = value;
            }
        }
    }
}
