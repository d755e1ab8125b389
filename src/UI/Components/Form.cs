/*
 * Wraps a form behind an IForm object that a factory supplies, so one public API serves both the
 * client view, bound to a SAPbouiCOM form, and the web view. Nearly every property forwards to
 * that inner object. Static helpers fetch or create forms through the same factory and copy each
 * form's type and unique id into cached fields that handler cleanup relies on later. Items,
 * groups, data sources and data tables gathered in local lists are turned by ToXml into the
 * add-or-update XML a form is built from, and FromXml reads those attributes back. Event handlers
 * go into the shared ItemBase registries stamped with this form's type and id, and are removed on
 * Close in web view or by an unload handler in the client.
 */
using System;
using System.Collections.Generic;
using BelreLio.UI.Exceptions;
using BelreLio.UI.EventHandling;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.Utils;
using System.Xml;
using BelreLio.UI.ItemBase;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Most state lives in the inner IForm. This class keeps only the lists it builds from, the
    /// loaded flag, the toolbar flag and the cached type and id. Every delegated member
    /// dereferences internalForm, so once the SAP object is set to null none of them can be used
    /// until another one is bound.
    /// </summary>
    public class Form : ModeComponent, IValue, ICacheable
    {
        /// <summary>
        /// Bit flags that combine by OR. For example Ok | Find gives 1 + 4 = 5, which ToXml writes
        /// as SupportedModes="5". All is -1, so every bit is set.
        /// </summary>
        public enum AutoFormMode
        {
            All = -1,
            Ok = 1,
            Add = 2,
            Find = 4,
            View = 8
        }
        /// <summary>
        /// ToXml writes the number of the chosen style. FromXml casts whatever number it reads,
        /// without checking that it matches one of these names.
        /// </summary>
        public enum FormBorderStyle
        {
            Sizeable = 0,
            FixedNoTitle = 3,
            Fixed = 4,
            Floating = 6
        }
        /// <summary>
        /// Chooses which data operation a FormData handler is registered for; the value is stored
        /// in the FormDataContainer as given.
        /// </summary>
        public enum FormDataType
        {
            ALL = -1,
            ADD = 33,
            UPDATE = 34,
            DELETE = 35,
            LOAD = 36,
        }
        /// <summary>
        /// ToFrameworkXml writes the state as its number, so 1, 2 or 3.
        /// </summary>
        public enum FormStateEnum
        {
            Minimized = 1,
            Maximized = 2,
            Restore = 3
        }

        /// <summary>
        /// False until Load reports success or a non-null SAP object is bound. ToXml reads it to
        /// choose between an add action with size and position and an update action without them.
        /// </summary>
        protected bool formLoaded = false;

        /// <summary>
        /// Shared by every Form instance and keyed by unique id. It holds the ids whose Close is
        /// currently running, so a second Close for the same id made while the first is still under
        /// way returns at once.
        /// </summary>
        static protected Dictionary<string, Form> formClosingList = new Dictionary<string, Form>();

        internal IForm InternalForm { get { return internalForm; } }
        /// <summary>
        /// Replaced when a SAP object is bound and set to null when it is cleared.
        /// </summary>
        private IForm internalForm;

        /// <summary>
        /// Copies of Type and UniqueID kept apart from the inner form. RemoveAllHandlers uses only
        /// these and does nothing while either one is null. The static getters and the Type and
        /// UniqueID setters fill them; the constructors do not.
        /// </summary>
        private string formType;
        private string formUniqueId;


        /// <summary>
        /// These list instances are passed to the factory by every constructor and again whenever a
        /// SAP object is bound. ToXml walks them in insertion order to build the form XML.
        /// </summary>
        private List<Item> items = new List<Item>();
        private List<Group> groups = new List<Group>();
        private List<UserDatasource> userDatasources = new List<UserDatasource>();
        private List<SystemDatasource> systemDatasources = new List<SystemDatasource>();
        private List<DataTable> dataTables = new List<DataTable>();

        /// <summary>
        /// Held here instead of on the inner form; only ToFrameworkXml reads it.
        /// </summary>
        private bool showtoolbar = true;

        #region Constructors
        /// <summary>
        /// Passes true and no SAP object to the factory, whereas the SAPObject setter passes false
        /// and the bound object. Type and id are written straight to the inner form, so the cached
        /// copies stay null.
        /// </summary>
        internal Form(string type, string uniqueId)
        {
            internalForm = Global.Factories.Form_GetInternal(true, this, null, items, groups, userDatasources, systemDatasources, dataTables);
            internalForm.Type = type;
            internalForm.UniqueID = uniqueId;
        }
        /// <summary>
        /// Same as the two-argument constructor, except that the type is left unset.
        /// </summary>
        internal Form(string uniqueId)
        {
            internalForm = Global.Factories.Form_GetInternal(true, this, null, items, groups, userDatasources, systemDatasources, dataTables);
            internalForm.UniqueID = uniqueId;
        }
        /// <summary>
        /// Leaves both type and id to be set later, for example by FromXml through the Type and
        /// UniqueID setters, which also fill the cached copies.
        /// </summary>
        internal Form()
        {
            internalForm = Global.Factories.Form_GetInternal(true, this, null, items, groups, userDatasources, systemDatasources, dataTables);
        }
        #endregion

        #region static methods
        /// <summary>
        /// Fills the cached type and id from the fetched form, so RemoveAllHandlers can find this
        /// form's registrations.
        /// </summary>
        public static Form GetFormFromUID(string uID)
        {
            Form f = Global.Factories.Form_GetFormFromUID(uID);
            f.formType = f.Type;
            f.formUniqueId = f.UniqueID;
            return f;
        }
        /// <summary>
        /// Reads the unique id of the active form from the connector's application object and wraps
        /// that form through GetFormFromUID.
        /// </summary>
        public static Form GetActiveForm()
        {
            string activeFormUID = B1Connector.GetB1Connector().Application.Forms.ActiveForm.UniqueID;
            return GetFormFromUID(activeFormUID);
        }
        /// <summary>
        /// Passes type and count to the factory unchanged, then caches the returned form's own type
        /// and id.
        /// </summary>
        public static Form GetFormFromType(string type, int count)
        {
            Form f = Global.Factories.Form_GetFormFromType(type, count);
            f.formType = f.Type;
            f.formUniqueId = f.UniqueID;
            return f;
        }
        /// <summary>
        /// The cached fields are read back from the created form rather than copied from the
        /// arguments.
        /// </summary>
        public static Form CreateNewForm(string typeEx, string uID)
        {
            Form f = Global.Factories.Form_CreateNewForm(typeEx, uID);
            f.formType = f.Type;
            f.formUniqueId = f.UniqueID;
            return f;
        }
        public static Form GetFormFromXML(string xmlData)
        {
            Form f = Global.Factories.Form_GetFormFromXML(xmlData);
            f.formType = f.Type;
            f.formUniqueId = f.UniqueID;
            return f;
        }
        public static Form GetFormFromXML(string xmlData, string uniqueId)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlData);

            XmlNode n = doc.SelectSingleNode("/Application/forms/action/form/@uid");
            if (n == null) throw new Exception("Could not assign unique id. Please check the xml format");
            n.Value = uniqueId;

            return GetFormFromXML(doc.OuterXml);
        }
        /// <summary>
        /// Reads the whole file as text and passes it to GetFormFromXML. Any failure while opening
        /// or reading becomes a CouldNotCreateObjectException that carries the original message.
        /// Errors from parsing the XML are not wrapped, because that call sits outside the try.
        /// </summary>
        public static Form GetFormFromFile(string pathToXmlFile)
        {
            string form = "";
            System.IO.StreamReader reader = null;
            try
            {
                reader = new System.IO.StreamReader(pathToXmlFile);
                form = reader.ReadToEnd();
            }
            catch (Exception e)
            {
                throw new CouldNotCreateObjectException("Can not create form: " + e.Message);
            }
            finally
            {
                // Closes the reader whether reading succeeded or not. The reader is still null if
                // its constructor threw.
                if (reader != null)
                    reader.Close();
            }

            return GetFormFromXML(form);
        }
        /// <summary>
        /// Reads the file the same way as the overload above, then replaces the uid in the XML with
        /// uniqueId.
        /// </summary>
        public static Form GetFormFromFile(string pathToXmlFile, string uniqueId)
        {
            string form = "";
            System.IO.StreamReader reader = null;
            try
            {
                reader = new System.IO.StreamReader(pathToXmlFile);
                form = reader.ReadToEnd();
            }
            catch (Exception e)
            {
                throw new CouldNotCreateObjectException("Can not create form: " + e.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return GetFormFromXML(form, uniqueId);
        }
        /// <summary>
        /// Only forwards to the factory; no wrapper is returned.
        /// </summary>
        public static void OpenFormByKey(string objectType, string key)
        {
            Global.Factories.Form_OpenByKey(objectType, key);
        }
        /// <summary>
        /// Fills the cached type and id on each returned form, so RemoveAllHandlers works on any of
        /// them.
        /// </summary>
        public static List<Form> GetAllForms()
        {
            List<Form> forms = Global.Factories.Form_GetAllForms();
            foreach (Form f in forms)
            {
                f.formType = f.Type;
                f.formUniqueId = f.UniqueID;
            }
            return forms;
        }
        #endregion

        /// <summary>
        /// The inner Load receives the current loaded flag, and its result becomes the new flag, so
        /// ToXml switches from add to update once loading succeeds. The pane level is read before
        /// the call and written back after it, so the same pane is showing afterwards.
        /// </summary>
        public void Load()
        {
            int paneLevel = this.PaneLevel;
            formLoaded = internalForm.Load(formLoaded);
            this.PaneLevel = paneLevel;
        }
        /// <summary>
        /// Asks the inner form, not the local items list.
        /// </summary>
        public bool ContainsItem(string itemUID)
        {
            return InternalForm.ContainsItem(itemUID);
        }
        /// <summary>
        /// Sets the item's form id, type and reference before any check. An item already in the
        /// list throws InvalidIdException; the test is List.Contains, which relies on the item's
        /// Equals rather than comparing ids. An item whose unique id is null or empty also throws.
        /// Otherwise the item is appended, and ToXml will write it.
        /// </summary>
        public void AddItem(Item i)
        {
            if (!items.Contains(i))
            {
                i.FormUniqueId = UniqueID;
                i.FormType = Type;
                i.Form = this;
                if (i.UniqueID == null || i.UniqueID == "")
                {
                    throw new InvalidIdException("Unique id of an item must not be null or empty when it is added to a form!", i);
                }
                else
                {
                    items.Add(i);
                    // A web form lists its items from this list through its cache, which is
                    // emptied so it takes in the new item.
                    if (Global.View == Global.ViewState.WEB)
                        internalForm.UpdateCache();
                }
            }
            else
            {
                throw new InvalidIdException("Unique id already exist.", i);
            }
        }
        /// <summary>
        /// Groups, data sources and data tables that are already present are ignored silently,
        /// whereas AddItem throws on a repeat.
        /// </summary>
        public void AddGroup(Group g)
        {
            if (!groups.Contains(g))
            {
                groups.Add(g);
            }
        }
        public void AddSystemDatasource(SystemDatasource dataSource)
        {
            if (!systemDatasources.Contains(dataSource))
            {
                systemDatasources.Add(dataSource);
            }
        }
        public void AddUserDatasource(UserDatasource dataSource)
        {
            if (!userDatasources.Contains(dataSource))
            {
                userDatasources.Add(dataSource);
            }
        }
        public void AddDataTable(DataTable dataSource)
        {
            if (!dataTables.Contains(dataSource))
            {
                dataTables.Add(dataSource);
            }
        }
        /// <summary>
        /// UniqueID reads through the inner form, which DisposeForm can clear while the close is in
        /// progress. The id is therefore copied once, and that copy is used both to add to
        /// formClosingList and to remove from it.
        /// </summary>
        public void Close()
        {
            // A uid already in the list means a Close for it is running further up the stack;
            // returning here keeps the form from being closed twice.
            if (formClosingList.ContainsKey(UniqueID)) return;
            string uid = UniqueID;
            try
            {
                formClosingList.Add(uid, this);

                internalForm.Close();
                // Handlers are only removed when the form really closed: a refused close leaves it
                // open with them. In the client, DisposeForm removes them when the form unloads.
                if (Global.View == Global.ViewState.WEB && !FormWeb.FormExists(uid))
                {
                    this.RemoveAllHandlers();
                }
            }
            finally
            {
                // Runs even when closing throws, so a later Close on the same uid is not silently
                // skipped.
                formClosingList.Remove(uid);
            }
        }
        public void EnableMenu(string menuUID, bool enableFlag)
        {
            internalForm.EnableMenu(menuUID, enableFlag);
        }
        public void Freeze(bool newVal)
        {
            internalForm.Freeze(newVal);
        }
        public string GetAsXML()
        {
            return internalForm.GetAsXML();
        }
        public void ResetMenuStatus()
        {
            internalForm.ResetMenuStatus();
        }
        public void Select()
        {
            internalForm.Select();
        }
        /// <summary>
        /// Keeps the pane level across the inner update, the same way Load does.
        /// </summary>
        public void Update()
        {
            int paneLevel = this.PaneLevel;
            internalForm.Update();
            this.PaneLevel = paneLevel;
        }
        public void SaveToXml(string path)
        {
            internalForm.SaveToXml(path);
        }
        /// <summary>
        /// Casts the inner form to FormSAP, then casts its SAP object to T through object. An inner
        /// form that is not FormSAP, or a T that the object is not, throws InvalidCastException.
        /// </summary>
        public virtual T GetSapObject<T>()
        {
            return (T)(object)((FormSAP)internalForm).SAPObject;
        }

        /// <summary>
        /// Forwards to the inner form; AddItem calls this same method itself in web view.
        /// </summary>
        public void UpdateCache()
        {
            internalForm.UpdateCache();
        }

        /// <summary>
        /// Reading requires the inner form to be a FormSAP. Setting is allowed only in SAP view. A
        /// non-null value builds a new inner form around that object and marks the form loaded.
        /// Null marks the form unloaded and drops the inner form, after which every delegated
        /// member fails.
        /// </summary>
        internal virtual SAPbouiCOM.Form SAPObject
        {
            get
            {
                return ((FormSAP)internalForm).SAPObject;
            }
            set
            {
                if (Global.View != Global.ViewState.SAP)
                {
                    throw new OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                // A bound client form already exists, so after this ToXml emits update instead of
                // add.
                formLoaded = value != null;
                if (value != null)
                {
                    // The new inner form is given the same local lists as the one it replaces.
                    internalForm = Global.Factories.Form_GetInternal(false, this, value, items, groups, userDatasources, systemDatasources, dataTables);
                    // However the client form is closed, DisposeForm runs when it unloads. Once per
                    // wrapper, so binding the same wrapper again does not add it twice.
                    RemoveHandler(new FormUnloadContainer(FormModes.ALL, false, DisposeForm));
                    AddHandler(new FormUnloadContainer(FormModes.ALL, false, DisposeForm));
                }
                else
                {
                    internalForm = null;
                }
            }
        }

        #region Generated Code
        public string ActiveItem
        {
            get { return internalForm.ActiveItem; }
            set { internalForm.ActiveItem = value; }
        }
        public bool AutoManaged
        {
            get { return internalForm.AutoManaged; }
            set { internalForm.AutoManaged = value; }
        }
        public FormBorderStyle BorderStyle
        {
            get { return internalForm.BorderStyle; }
            set { internalForm.BorderStyle = value; }
        }
        public int ClientHeight
        {
            get { return internalForm.ClientHeight; }
            set { internalForm.ClientHeight = value; }
        }
        public int ClientWidth
        {
            get { return internalForm.ClientWidth; }
            set { internalForm.ClientWidth = value; }
        }
        public DataBrowser DataBrowser
        {
            get { return internalForm.DataBrowser; }
        }
        /// <summary>
        /// Keyed caches from the inner form. ToXml reads the local lists instead, while
        /// ToFrameworkXml reads UserDataSources and Items from these caches.
        /// </summary>
        public CacheList<string, DataTable> DataTables
        {
            get { return internalForm.DataTables; }
        }
        public CacheList<string, UserDatasource> UserDataSources
        {
            get { return internalForm.UserDataSources; }
        }
        public string DefButton
        {
            get { return internalForm.DefButton; }
            set { internalForm.DefButton = value; }
        }
        public List<Group> Groups
        {
            get { return internalForm.Groups; }
        }
        public int Height
        {
            get { return internalForm.Height; }
            set { internalForm.Height = value; }
        }
        public bool IsSystem
        {
            get { return internalForm.IsSystem; }
        }
        public CacheList<string, Item> Items
        {
            get { return internalForm.Items; }
        }
        public int Left
        {
            get { return internalForm.Left; }
            set { internalForm.Left = value; }
        }
        public Menu Menu
        {
            get { return internalForm.Menu; }
            set { internalForm.Menu = value; }
        }
        public bool Modal
        {
            get { return internalForm.Modal; }
        }
        public FormModes Mode
        {
            get { return internalForm.Mode; }
            set { internalForm.Mode = value; }
        }
        /// <summary>
        /// Load and Update both save this value and restore it around their inner call.
        /// </summary>
        public int PaneLevel
        {
            get { return internalForm.PaneLevel; }
            set { internalForm.PaneLevel = value; }
        }
        public bool Selected
        {
            get { return internalForm.Selected; }
        }
        public FormStateEnum State
        {
            get { return internalForm.State; }
            set { internalForm.State = value; }
        }
        public AutoFormMode SupportedModes
        {
            get { return internalForm.SupportedModes; }
            set { internalForm.SupportedModes = value; }
        }
        public CacheList<string, SystemDatasource> SystemDataSources
        {
            get { return internalForm.SystemDataSources; }
        }
        public int Top
        {
            get { return internalForm.Top; }
            set { internalForm.Top = value; }
        }
        public int TypeCount
        {
            get { return internalForm.TypeCount; }
        }
        /// <summary>
        /// The setter also updates the cached type, so RemoveAllHandlers keeps matching; the getter
        /// reads only the inner form.
        /// </summary>
        public string Type
        {
            get { return internalForm.Type; }
            set { formType = value; internalForm.Type = value; }
        }
        public Form UDFForm
        {
            get { return internalForm.UDFForm; }
        }
        /// <summary>
        /// Like Type, the setter also refreshes the cached id that RemoveAllHandlers uses.
        /// </summary>
        public override string UniqueID
        {
            get { return internalForm.UniqueID; }
            set { formUniqueId = value; internalForm.UniqueID = value; }
        }
        /// <summary>
        /// ToXml writes this value as the form's title attribute, and FromXml reads it back from
        /// there.
        /// </summary>
        public string Value
        {
            get { return internalForm.Value; }
            set { internalForm.Value = value; }
        }
        public bool Visible
        {
            get { return internalForm.Visible; }
            set { internalForm.Visible = value; }
        }
        public int Width
        {
            get { return internalForm.Width; }
            set { internalForm.Width = value; }
        }
        public bool ShowToolbar
        {
            get
            {
                return showtoolbar;
            }
            set
            {
                showtoolbar = value;
            }
        }
        #endregion

        #region ItemEvents
        /// <summary>
        /// Stamps the container with the type and id that are current at the moment of the call,
        /// then passes it to the base registration. A handler added before the id is set therefore
        /// carries whatever id the form had then.
        /// </summary>
        private void AddHandler(ItemContainer container)
        {
            container.FormType = Type;
            container.FormUID = UniqueID;
            base.AddHandler(container);
        }
        /// <summary>
        /// Stamps the container the same way, then deregisters it from ItemEvents under that type
        /// and id.
        /// </summary>
        internal void RemoveHandler(ItemContainer container)
        {
            container.FormType = Type;
            container.FormUID = UniqueID;
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(container.FormType, container.FormUID, container);
        }
        /// <summary>
        /// Each overload wraps the handler in a container built with true, the same flag the
        /// AddHandler_ methods use for a before handler, and deregisters it.
        /// </summary>
        public void RemoveHandler(FormModes formMode, ClickEventHandler ev)
        {
            RemoveHandler(new ClickContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormActiveEventHandler ev)
        {
            RemoveHandler(new FormActiveContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormDeactivateEventHandler ev)
        {
            RemoveHandler(new FormDeactivateContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormKeyDownEventHandler ev)
        {
            RemoveHandler(new FormKeyDownContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormLoadEventHandler ev)
        {
            RemoveHandler(new FormLoadContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormUnloadEventHandler ev)
        {
            RemoveHandler(new FormUnloadContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormResizeEventHandler ev)
        {
            RemoveHandler(new FormResizeContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormMenuHighlightEventHandler ev)
        {
            RemoveHandler(new FormMenuHighlightContainer(formMode, true, ev));
        }
        public void RemoveHandler(FormModes formMode, FormCloseEventHandler ev)
        {
            RemoveHandler(new FormCloseContainer(formMode, true, ev));
        }

        /// <summary>
        /// Single-handler overloads register only a before handler (flag true). The two-handler
        /// overloads add the after handler as a second container with flag false.
        /// </summary>
        public void AddHandler_Click(FormModes formMode, ClickEventHandler beforeEvent)
        {
            AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Click(FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            AddHandler(new ClickContainer(formMode, true, beforeEvent));
            AddHandler(new ClickContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Activate(FormModes formMode, FormActiveEventHandler beforeEvent)
        {
            AddHandler(new FormActiveContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Activate(FormModes formMode, FormActiveEventHandler beforeEvent, FormActiveEventHandler afterEvent)
        {
            AddHandler(new FormActiveContainer(formMode, true, beforeEvent));
            AddHandler(new FormActiveContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Deactivate(FormModes formMode, FormDeactivateEventHandler beforeEvent)
        {
            AddHandler(new FormDeactivateContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Deactivate(FormModes formMode, FormDeactivateEventHandler beforeEvent, FormDeactivateEventHandler afterEvent)
        {
            AddHandler(new FormDeactivateContainer(formMode, true, beforeEvent));
            AddHandler(new FormDeactivateContainer(formMode, false, afterEvent));
        }
        public void AddHandler_KeyDown(FormModes formMode, FormKeyDownEventHandler beforeEvent)
        {
            AddHandler(new FormKeyDownContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_KeyDown(FormModes formMode, FormKeyDownEventHandler beforeEvent, FormKeyDownEventHandler afterEvent)
        {
            AddHandler(new FormKeyDownContainer(formMode, true, beforeEvent));
            AddHandler(new FormKeyDownContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Load(FormModes formMode, FormLoadEventHandler beforeEvent)
        {
            AddHandler(new FormLoadContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Load(FormModes formMode, FormLoadEventHandler beforeEvent, FormLoadEventHandler afterEvent)
        {
            AddHandler(new FormLoadContainer(formMode, true, beforeEvent));
            AddHandler(new FormLoadContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Unload(FormModes formMode, FormUnloadEventHandler beforeEvent)
        {
            AddHandler(new FormUnloadContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Unload(FormModes formMode, FormUnloadEventHandler beforeEvent, FormUnloadEventHandler afterEvent)
        {
            AddHandler(new FormUnloadContainer(formMode, true, beforeEvent));
            AddHandler(new FormUnloadContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Resize(FormModes formMode, FormResizeEventHandler beforeEvent)
        {
            AddHandler(new FormResizeContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Resize(FormModes formMode, FormResizeEventHandler beforeEvent, FormResizeEventHandler afterEvent)
        {
            AddHandler(new FormResizeContainer(formMode, true, beforeEvent));
            AddHandler(new FormResizeContainer(formMode, false, afterEvent));
        }
        public void AddHandler_MenuHiLight(FormModes formMode, FormMenuHighlightEventHandler beforeEvent)
        {
            AddHandler(new FormMenuHighlightContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_MenuHiLight(FormModes formMode, FormMenuHighlightEventHandler beforeEvent, FormMenuHighlightEventHandler afterEvent)
        {
            AddHandler(new FormMenuHighlightContainer(formMode, true, beforeEvent));
            AddHandler(new FormMenuHighlightContainer(formMode, false, afterEvent));
        }
        public void AddHandler_Close(FormModes formMode, FormCloseEventHandler beforeEvent)
        {
            AddHandler(new FormCloseContainer(formMode, true, beforeEvent));
        }
        public void AddHandler_Close(FormModes formMode, FormCloseEventHandler beforeEvent, FormCloseEventHandler afterEvent)
        {
            AddHandler(new FormCloseContainer(formMode, true, beforeEvent));
            AddHandler(new FormCloseContainer(formMode, false, afterEvent));
        }
        /// <summary>
        /// Right-click containers carry only the form uid, not the type, and go to a registry
        /// separate from ItemEvents. RemoveAllHandlers clears that registry only outside web view.
        /// </summary>
        public void AddHandler_RightClick(RightClickEventHandler beforeEvent)
        {
            RightClickContainer rcc = new RightClickContainer(true, beforeEvent);
            rcc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(rcc);
        }
        public void AddHandler_RightClick(RightClickEventHandler beforeEvent, RightClickEventHandler afterEvent)
        {
            RightClickContainer rcc = new RightClickContainer(true, beforeEvent);
            rcc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(rcc);
            rcc = new RightClickContainer(false, afterEvent);
            rcc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(rcc);
        }
        /// <summary>
        /// Form-data containers carry both type and uid and use their own registry, which
        /// RemoveAllHandlers also clears only outside web view.
        /// </summary>
        public void AddHandler_FormData(FormDataType formDataType, FormDataEventHandler beforeEvent)
        {
            FormDataContainer fdc = new FormDataContainer(formDataType, true, beforeEvent);
            fdc.FormType = this.Type;
            fdc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.FormDataEvents.Register(fdc);
        }
        public void AddHandler_FormData(FormDataType formDataType, FormDataEventHandler beforeEvent, FormDataEventHandler afterEvent)
        {
            FormDataContainer fdc = new FormDataContainer(formDataType, true, beforeEvent);
            fdc.FormType = this.Type;
            fdc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.FormDataEvents.Register(fdc);
            fdc = new FormDataContainer(formDataType, false, afterEvent);
            fdc.FormType = this.Type;
            fdc.FormUID = this.UniqueID;
            ItemBase.ItemBase.Instance.FormDataEvents.Register(fdc);
        }
        /// <summary>
        /// Uses the cached type and id, so it still works after the inner form has been dropped,
        /// and it does nothing if either value was never cached. Item events are cleared in every
        /// view; right-click and form-data registrations are cleared only outside web view.
        /// </summary>
        public void RemoveAllHandlers()
        {
            if (formType != null && formUniqueId != null)
            {
                ItemBase.ItemBase.Instance.ItemEvents.DeRegister(formType, formUniqueId);
            }
            if (formType != null && formUniqueId != null && Global.View != Global.ViewState.WEB)
            {
                ItemBase.ItemBase.Instance.RightClickEvents.DeRegister(formUniqueId);
            }
            if (formType != null && formUniqueId != null && Global.View != Global.ViewState.WEB)
            {
                ItemBase.ItemBase.Instance.FormDataEvents.DeRegister(formType, formUniqueId);
            }
        }
        /// <summary>
        /// Stamps only the type and no uid, so the registration is keyed by type instead of being
        /// tied to one form wrapper.
        /// </summary>
        private static void AddHandler(string formType, ItemContainer handler)
        {
            handler.FormType = formType;
            ItemBase.ItemBase.Instance.ItemEvents.Register(handler);
        }
        /// <summary>
        /// Registers only an after handler (flag false). The static RemoveHandler below builds the
        /// same kind of after container to deregister it.
        /// </summary>
        public static void AddHandler_Load(string formType, FormModes formMode, FormLoadEventHandler afterEvent)
        {
            AddHandler(formType, new FormLoadContainer(formMode, false, afterEvent));
        }
        public static void RemoveHandler(string formType, FormModes formMode, FormLoadEventHandler eventHandler)
        {
            FormLoadContainer flc = new FormLoadContainer(formMode, false, eventHandler);
            flc.FormType = formType;
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(formType, flc);
        }
        public static void AddHandler_Close(string formType, FormModes formMode, FormCloseEventHandler afterEvent)
        {
            AddHandler(formType, new FormCloseContainer(formMode, false, afterEvent));
        }
        public static void RemoveHandler(string formType, FormModes formMode, FormCloseEventHandler eventHandler)
        {
            FormCloseContainer fcc = new FormCloseContainer(formMode, false, eventHandler);
            fcc.FormType = formType;
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(formType, fcc);
        }
        /// <summary>
        /// Clears item-event registrations by type alone; the right-click and form-data registries
        /// are left untouched.
        /// </summary>
        public static void RemoveAllHandlers(string formType)
        {
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(formType);
        }

        /// <summary>
        /// The SAPObject setter binds this method as an unload handler. Handlers are removed first,
        /// using the cached ids. Clearing the SAP object afterwards marks the form unloaded and
        /// drops the inner form.
        /// </summary>
        private void DisposeForm(FormUnload e)
        {
            RemoveAllHandlers();
            SAPObject = null;
        }
        #endregion

        #region Xml Handling
        /// <summary>
        /// Appends an action element with a form child under parentNode, the shape that the XML
        /// loaders expect. A form that is not yet loaded gets action add; a loaded form gets
        /// update.
        /// </summary>
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            bool newForm = !formLoaded;
            // action
            XmlNode actionNode = xdoc.CreateElement("action");
            parentNode.AppendChild(actionNode);

            XmlAttribute atttype = xdoc.CreateAttribute("type");
            if (newForm)
            {
                atttype.Value = "add";
            }
            else
            {
                atttype.Value = "update";
            }
            actionNode.Attributes.Append(atttype);

            // form
            XmlNode formNode = xdoc.CreateElement("form");
            actionNode.AppendChild(formNode);
            XmlAttribute att = null;    // recycling attribute
            att = xdoc.CreateAttribute("AutoManaged");
            att.Value = (AutoManaged ? "1" : "0");
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("BorderStyle");
            att.Value = ((int)BorderStyle).ToString();
            formNode.Attributes.Append(att);
            // Size and position are written only for a new form, so an update carries none of
            // them.
            if (newForm)
            {
                att = xdoc.CreateAttribute("client_height");
                att.Value = ClientHeight.ToString();
                formNode.Attributes.Append(att);
                att = xdoc.CreateAttribute("client_width");
                att.Value = ClientWidth.ToString();
                formNode.Attributes.Append(att);
                att = xdoc.CreateAttribute("height");
                att.Value = Height.ToString();
                formNode.Attributes.Append(att);
                att = xdoc.CreateAttribute("width");
                att.Value = Width.ToString();
                formNode.Attributes.Append(att);
                att = xdoc.CreateAttribute("left");
                att.Value = Left.ToString();
                formNode.Attributes.Append(att);
                att = xdoc.CreateAttribute("top");
                att.Value = Top.ToString();
                formNode.Attributes.Append(att);
            }
            att = xdoc.CreateAttribute("default_button");
            // A null default button, title or uid is written as an empty string instead of being
            // left out.
            att.Value = DefButton ?? "";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("FormType");
            att.Value = Type;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("SupportedModes");
            att.Value = ((int)SupportedModes).ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("ObjectType");
            att.Value = "-1";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("pane");
            att.Value = PaneLevel.ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("Settings");
            att.Value = "-2";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("title");
            att.Value = Value ?? "";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("uid");
            att.Value = UniqueID ?? "";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("visible");
            att.Value = (Visible ? "1" : "0");
            formNode.Attributes.Append(att);

            // datasources
            XmlNode dataSourcesNode = xdoc.CreateElement("datasources");
            formNode.AppendChild(dataSourcesNode);

            // db sources
            XmlNode dbdatasourcesNode = xdoc.CreateElement("dbdatasources");
            dataSourcesNode.AppendChild(dbdatasourcesNode);
            XmlNode db_actionNode = xdoc.CreateElement("action");
            dbdatasourcesNode.AppendChild(db_actionNode);
            XmlAttribute db_atttype = xdoc.CreateAttribute("type");
            db_atttype.Value = "add";
            db_actionNode.Attributes.Append(db_atttype);
            foreach (SystemDatasource sds in systemDatasources)
            {
                sds.ToXml(db_actionNode, xdoc);
            }
            // user Sources
            XmlNode userdatasourcesNode = xdoc.CreateElement("userdatasources");
            dataSourcesNode.AppendChild(userdatasourcesNode);
            XmlNode u_actionNode = xdoc.CreateElement("action");
            userdatasourcesNode.AppendChild(u_actionNode);
            XmlAttribute u_atttype = xdoc.CreateAttribute("type");
            u_atttype.Value = "add";
            u_actionNode.Attributes.Append(u_atttype);
            foreach (UserDatasource uds in userDatasources)
            {
                uds.ToXml(u_actionNode, xdoc);
            }
            
            // data tables
            XmlNode datatablesNode = xdoc.CreateElement("datatables");
            dataSourcesNode.AppendChild(datatablesNode);
            XmlNode dtb_actionNode = xdoc.CreateElement("action");
            datatablesNode.AppendChild(dtb_actionNode);
            XmlAttribute dtb_atttype = xdoc.CreateAttribute("type");
            dtb_atttype.Value = "add";
            dtb_actionNode.Attributes.Append(dtb_atttype);
            foreach (DataTable dt in dataTables)
            {
                dt.ToXml(dtb_actionNode, xdoc);
            }
           

            // items
            XmlNode itemsNode = xdoc.CreateElement("items");
            formNode.AppendChild(itemsNode);
            XmlNode i_actionNode = xdoc.CreateElement("action");
            itemsNode.AppendChild(i_actionNode);
            XmlAttribute i_atttype = xdoc.CreateAttribute("type");
            i_atttype.Value = "add";
            i_actionNode.Attributes.Append(i_atttype);
            // Items are written from the local list in the order AddItem received them.
            foreach (Item item in items)
            {
                item.ToXml(i_actionNode, xdoc);
            }
            // Group elements are appended to the items element itself, beside the add action
            // rather than inside it.
            foreach (Group g in groups)
            {
                // only add if there are items in a group
                if (g.Items.Count != 0)
                {
                    g.ToXml(itemsNode, xdoc);
                }
            }

            // form menu
            if (this.Menu != null)
            {
                XmlNode formMenuNode = xdoc.CreateElement("FormMenu");
                formNode.AppendChild(formMenuNode);
                this.Menu.ToXml(formMenuNode, xdoc);
            }
        }
        /// <summary>
        /// Reads the attributes ToXml writes and applies each one through the public setters, so
        /// the values reach the inner form. An absent optional attribute leaves the current value
        /// in place. FormType and uid are required, and a missing one throws
        /// CouldNotCreateObjectException. Only a FormatException from int.Parse is rethrown with
        /// the attribute's name; a number too large for int still surfaces as OverflowException.
        /// ObjectType and Settings are not read.
        /// </summary>
        internal void FromXml(XmlNode node)
        {
            // autoManaged
            if (node.Attributes["AutoManaged"] != null)
            {
                try
                {
                    // Any number other than zero means true, so "2" reads as true. A value that is
                    // not a number, such as "yes", throws.
                    AutoManaged = (int.Parse(node.Attributes["AutoManaged"].Value) == 0 ? false : true);
                }
                catch (FormatException)
                {
                    throw new FormatException("The AutoManaged attribute has a wrong number format");
                }
            }
            // borderStyle
            if (node.Attributes["BorderStyle"] != null)
            {
                try
                {
                    // The number is cast without a range check, so "5" produces a BorderStyle
                    // value with no named member.
                    BorderStyle = (FormBorderStyle)int.Parse(node.Attributes["BorderStyle"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The BorderStyle attribute has a wrong number format");
                }
            }
            // clientHeight
            if (node.Attributes["client_height"] != null)
            {
                try
                {
                    ClientHeight = int.Parse(node.Attributes["client_height"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The client_height attribute has a wrong number format");
                }
            }
            // clientWidth
            if (node.Attributes["client_width"] != null)
            {
                try
                {
                    ClientWidth = int.Parse(node.Attributes["client_width"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The client_width attribute has a wrong number format");
                }
            }
            // defButton
            if (node.Attributes["default_button"] != null)
            {
                DefButton = node.Attributes["default_button"].Value;
            }
            // FormType
            if (node.Attributes["FormType"] != null)
            {
                // Goes through the Type setter, which also fills the cached type.
                Type = node.Attributes["FormType"].Value;
            }
            else
            {
                throw new CouldNotCreateObjectException("Form type attribute not found");
            }
            // height
            if (node.Attributes["height"] != null)
            {
                try
                {
                    Height = int.Parse(node.Attributes["height"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The height attribute has a wrong number format");
                }
            }
            // left
            if (node.Attributes["left"] != null)
            {
                try
                {
                    Left = int.Parse(node.Attributes["left"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The left attribute has a wrong number format");
                }
            }
            // SupportedModes
            if (node.Attributes["SupportedModes"] != null)
            {
                try
                {
                    SupportedModes = (AutoFormMode)int.Parse(node.Attributes["SupportedModes"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The SupportedModes attribute has a wrong number format");
                }
            }
            // pane
            if (node.Attributes["pane"] != null)
            {
                try
                {
                    PaneLevel = int.Parse(node.Attributes["pane"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The pane attribute has a wrong number format");
                }
            }
            // title
            if (node.Attributes["title"] != null)
            {
                Value = node.Attributes["title"].Value;
            }
            // top
            if (node.Attributes["top"] != null)
            {
                try
                {
                    Top = int.Parse(node.Attributes["top"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The top attribute has a wrong number format");
                }
            }
            // uniqueId
            if (node.Attributes["uid"] != null)
            {
                // Goes through the UniqueID setter, which also fills the cached id.
                UniqueID = node.Attributes["uid"].Value;
            }
            else
            {
                throw new CouldNotCreateObjectException("UniqueId attribute not found");
            }
            // visible
            if (node.Attributes["visible"] != null)
            {
                try
                {
                    Visible = (int.Parse(node.Attributes["visible"].Value) == 0 ? false : true);
                }
                catch (FormatException)
                {
                    throw new FormatException("The visible attribute has a wrong number format");
                }
            }
            // width
            if (node.Attributes["width"] != null)
            {
                try
                {
                    Width = int.Parse(node.Attributes["width"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The width attribute has a wrong number format");
                }
            }

            // Datasources
            XmlNodeList udsNodes = node.SelectNodes("datasources/userdatasources/action[@type=\"add\"]/datasource");
            UserDatasource uds;
            foreach (XmlNode udsNode in udsNodes)
            {
                uds = UserDatasource.CreateNew();
                uds.FromXml(udsNode);
                AddUserDatasource(uds);
            }
            // items
            XmlNodeList itemNodes = node.SelectNodes("items/action[@type=\"add\"]/item");
            // Each item is built against this form and added through AddItem, so an item whose uid
            // comes back null or empty throws and stops the rest of the read.
            foreach (XmlNode itemNode in itemNodes)
            {
                AddItem(Item.GetItemFromXML(this, itemNode));
            }

        }
        /// <summary>
        /// Describes the form for the web view: type, id, size, state, pane, mode, active item,
        /// default button, title and toolbar flag. It then adds one visibility entry per view
        /// state, followed by user data sources and items taken from the inner form's caches. The
        /// inner form is cast to FormWeb, so any other inner form throws InvalidCastException.
        /// </summary>
        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode formNode = xdoc.CreateElement("form");
            parentNode.AppendChild(formNode);
            XmlAttribute att = xdoc.CreateAttribute("type");
            att.Value = Type;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("uid");
            att.Value = UniqueID;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("width");
            att.Value = Width.ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("height");
            att.Value = Height.ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("state");
            att.Value = ((int)State).ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("panelevel");
            att.Value = PaneLevel.ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("mode");
            att.Value = ((int)Mode).ToString();
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("activeitem");
            att.Value = ActiveItem;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("defaultbutton");
            att.Value = DefButton;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("value");
            att.Value = Value;
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("showtoolbar");
            att.Value = ShowToolbar ? "true" : "false";
            formNode.Attributes.Append(att);
            att = xdoc.CreateAttribute("isnew");
            // Reports the inner form's IsNew flag and then clears it, so only the first
            // serialization after the flag is set says true.
            att.Value = ((FormWeb)InternalForm).IsNew ? "true" : "false";
            formNode.Attributes.Append(att);
            ((FormWeb)InternalForm).IsNew = false;
            // visibility is a bit special
            XmlElement visNode = xdoc.CreateElement("visibility");
            formNode.AppendChild(visNode);
            XmlElement childVisNode;
            XmlAttribute visAttr;
            // Writes one child per ViewState value, named after that value. GetStateVisibilities
            // is indexed by the enum's number, so every value must be a valid index into what it
            // returns.
            foreach (Global.ViewState s in Enum.GetValues(typeof(Global.ViewState)))
            {
                childVisNode = xdoc.CreateElement(s.ToString());
                visNode.AppendChild(childVisNode);
                visAttr = xdoc.CreateAttribute("visible");
                visAttr.Value = GetStateVisibilities()[(int)s] ? "true" : "false";
                childVisNode.Attributes.Append(visAttr);
            }
            // datasources, only user datasources
            XmlNode datasourcesNode = xdoc.CreateElement("datasources");
            formNode.AppendChild(datasourcesNode);
            // Reads from the inner form's cache, not from the local list that ToXml uses.
            foreach (UserDatasource uds in UserDataSources.Values)
            {
                uds.ToFrameworkXml(datasourcesNode);
            }
            // items
            XmlNode itemsNode = xdoc.CreateElement("items");
            formNode.AppendChild(itemsNode);
            foreach(Item i in Items.Values)
            {
                i.ToFrameworkXml(itemsNode);
            }
        }
        #endregion
    }
}
