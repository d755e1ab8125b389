using System;
using System.Collections.Generic;
using System.Xml;
using BelreLio.Messaging;
using BelreLio.Utils;
using System.IO;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Represents a Form, in this case a Form which has not been loaded yet
    /// </summary>
    class FormMemory : IForm
    {

        /// <summary>
        /// Holds the settings of a form that has not yet been shown. Members that need a live
        /// client form throw. Close, EnableMenu and Groups throw CouldNotCreateObjectException,
        /// while the other members throw OperationNotAllowedException, so a caller catching only
        /// one of those types will miss the other.
        /// </summary>
        protected Form form;

        protected List<Item> items;
        protected List<Group> groups;
        protected List<UserDatasource> userDatasources;
        protected List<SystemDatasource> systemDatasources;
        protected List<DataTable> dataTables;

        private bool autoManaged;
        private Form.FormBorderStyle borderStyle;
        /// <summary>
        /// Values kept until a caller sets them: a client area of 500 by 500 pixels, a size of 500
        /// by 500 pixels, a position of 0,0, pane level 0, visible, and restored.
        /// </summary>
        private int clientHeight = 500;
        private int clientWidth = 500;
        private string defaultButton = "";
        private int height = 500;
        private int left;
        /// <summary>
        /// The menu stays null until the Menu setter is called, so the getter can return null.
        /// </summary>
        private Menu menu;
        /// <summary>
        /// The mode starts as OK and all modes are supported. The Mode setter keeps ALL from ever
        /// being stored.
        /// </summary>
        private ModeComponent.FormModes mode = ModeComponent.FormModes.OK;
        private int paneLevel;
        private Form.AutoFormMode supportedModes = Form.AutoFormMode.All;
        private string title = "";
        private int top;
        private string typeEx = "";
        private string uID = "";
        private bool visible = true;
        private int width = 500;
        private Form.FormStateEnum state = Form.FormStateEnum.Restore;




        /// <summary>
        /// Creates a new instance of the FormMemory class
        /// </summary>
        /// <param name="form">the corresponding Form object of the form</param>
        /// <param name="items">A list with items that should be added to the form when it is loaded</param>
        /// <param name="groups">A list with groups that should be added to the form when it is loaded</param>
        /// <param name="userDatasources">List with UserDatasources objects that should be added to the form when it is loaded.</param>
        /// <param name="systemDatasources">List with SystemDatasources objects that should be added to the form when it is loaded.</param>
        /// <param name="dataTables">List with DataTables objects that should be added to the form when it is loaded.</param>
        public FormMemory(Form form, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables)
        {
            this.form = form;

            this.items = items;
            this.groups = groups;
            this.userDatasources = userDatasources;
            this.systemDatasources = systemDatasources;
            this.dataTables = dataTables;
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
                    xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-16", null));
                    XmlNode xApplication = xDoc.CreateElement("Application");
                    xDoc.AppendChild(xApplication);
                    XmlNode xForms = xDoc.CreateElement("forms");
                    xApplication.AppendChild(xForms);

                    form.ToXml(xForms, xDoc);
                    B1Connector b1Connector = B1Connector.GetB1Connector();
                    string s = xDoc.OuterXml;
                    b1Connector.Application.LoadBatchActions(ref s);


                    // The lookup uses this wrapper's UniqueID, so that ID has to name the form the
                    // batch has just created. It has to be set before Load is called.
                    form.SAPObject = b1Connector.Application.Forms.Item(UniqueID);
                    foreach (Item i in items)
                    {
                        if (i.GetStateVisibility())
                        {
                            // Unlike the loops in FormSAP, these lookups go through
                            // form.SAPObject, which was set just above. That assignment must
                            // therefore stay before the loops.
                            i.SAPObject = form.SAPObject.Items.Item(i.UniqueID);
                            i.Form = form;
                        }
                    }
                    foreach (SystemDatasource sds in systemDatasources)
                    {
                        sds.SAPObject = form.SAPObject.DataSources.DBDataSources.Item(sds.UniqueID);
                    }
                    foreach (UserDatasource uds in userDatasources)
                    {
                        uds.SAPObject = form.SAPObject.DataSources.UserDataSources.Item(uds.UniqueID);
                    }
                    foreach (DataTable dtable in dataTables)
                    {
                        dtable.SAPObject = form.SAPObject.DataSources.DataTables.Item(dtable.UniqueID);
                    }
                    // The batch XML carries no mode, so the one set before loading is applied here.
                    form.Mode = mode;

                    // These are the caller's own list instances, so clearing them empties them for
                    // the caller as well. Objects added later are the only ones a further Load
                    // will bind.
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
                // Any failure is logged and then rethrown as CouldNotCreateObjectException, which
                // carries only the original message.
                Debug.WriteMessage(e.Message, Debug.DebugLevel.Exception);
                throw new CouldNotCreateObjectException("Could not load new form: " + e.Message);
            }
        }

        /// <summary>
        /// close the form
        /// </summary>
        public void Close()
        {
            throw new CouldNotCreateObjectException("An unloaded Form can not be closed");
        }

        /// <summary>
        /// Enables or disables a specific menu entry
        /// </summary>
        /// <param name="menuUID">the uniqueID of the menu i want to disable</param>
        /// <param name="enableFlag">true to enable, false to disable</param>
        public void EnableMenu(string menuUID, bool enableFlag)
        {
            throw new CouldNotCreateObjectException("The activity state of an unloaded Form can not be changed.");
        }

        /// <summary>
        /// freezes the form, no changes can occure to it when it is frozen
        /// </summary>
        /// <param name="newVal">true to freeze, false to unfreeze</param>
        public void Freeze(bool newVal)
        {
            throw new OperationNotAllowedException("Freeze loaded forms only.");
        }

        /// <summary>
        /// Returns this form and its UserDataSources as an xml string.
        /// The return value can be used to copy a form with all its datasources.
        /// </summary>
        /// <returns>a string containing the form info in xml format</returns>
        public string GetAsXML()
        {
            // Builds the same document that Load sends to the client, so this output matches what
            // LoadBatchActions would receive.
            XmlDocument xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-16", null));
            XmlNode xApplication = xDoc.CreateElement("Application");
            xDoc.AppendChild(xApplication);
            XmlNode xForms = xDoc.CreateElement("forms");
            xApplication.AppendChild(xForms);

            form.ToXml(xForms, xDoc);
            return xDoc.OuterXml;
        }

        /// <summary>
        /// Checks if an item exists on the given form.
        /// </summary>
        /// <param name="itemUID">The unique ID of the item which should be checked</param>
        /// <returns>true if the item exists, false if it does not exist</returns>
        public bool ContainsItem(string itemUID)
        {
            // Every exception from the lookup is treated as the item being absent.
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

        /// <summary>
        /// This method resets the menu status
        /// </summary>
        public void ResetMenuStatus()
        {
            throw new OperationNotAllowedException("Menu operations are allowed on load forms only");
        }

        /// <summary>
        /// select this form
        /// </summary>
        public void Select()
        {
            throw new OperationNotAllowedException("The select operation is allowed on load forms only");
        }

        /// <summary>
        /// restores the original form (does not load it)
        /// </summary>
        public void Update()
        {
            throw new OperationNotAllowedException("The update operation is allowed on load forms only");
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
                // An existing file at path is overwritten. Any failure is rethrown as IOException,
                // and the finally block closes the writer in every case.
                outStream = new StreamWriter(path, false, System.Text.Encoding.Unicode);
                outStream.Write(GetAsXML());
            }
            catch (Exception e) { throw new IOException("Could not save form: " + e.Message); }
            finally { if (outStream != null) outStream.Close(); }
        }

        /// <summary>
        /// Not allowed on unloaded forms
        /// </summary>
        public void UpdateCache()
        {
            // Unlike FormSAP, this wrapper has no caches to refresh.
            throw new OperationNotAllowedException("Invalid operation on a unloaded form.");
        }

        /// <summary>
        /// The unqiue id of the active item. The active item is the item which the user currently uses or the item which was not assigned to
        /// be moved forward by default.
        /// </summary>
        public string ActiveItem
        {
            get
            {
                throw new OperationNotAllowedException("invalid operation on unloaded forms");
            }
            set
            {
                throw new OperationNotAllowedException("invalid operation on unload forms");
            }
        }

        /// <summary>
        /// Specifies whether the add-on handles the form navigation and redraw events automatically or not
        /// </summary>
        public bool AutoManaged
        {
            get
            {
                return autoManaged;
            }
            set
            {
                autoManaged = value;
            }
        }

        /// <summary>
        /// The borderstyle of the form. You can change this only before loading the form. After
        /// a form has already been loaded you can not change the borderstyle.
        /// </summary>
        public Form.FormBorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                // The border style can only be set here, before the form is loaded. The loaded
                // wrapper refuses the change.
                borderStyle = value;
            }
        }

        /// <summary>
        /// The height of the forms displayable area in pixels
        /// </summary>
        public int ClientHeight
        {
            get
            {
                return clientHeight;
            }
            set
            {
                clientHeight = value;
            }
        }

        /// <summary>
        /// The width of the forms displayable area in pixels
        /// </summary>
        public int ClientWidth
        {
            get
            {
                return clientWidth;
            }
            set
            {
                clientWidth = value;
            }
        }

        /// <summary>
        /// The form's DataBrowser object
        /// </summary>
        public DataBrowser DataBrowser
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// The form's DataTable collection
        /// </summary>
        public CacheList<string, DataTable> DataTables
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// The form's UserDataSource collection
        /// </summary>
        public CacheList<string, UserDatasource> UserDataSources
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// The default button. Important: Update the value of the property immediately before performing an action which opens the form
        /// </summary>
        public string DefButton
        {
            get { return defaultButton; }
            set { defaultButton = value; }
        }

        /// <summary>
        /// Gets all groupd on the sap form
        /// </summary>
        public List<Group> Groups
        {
            get { throw new CouldNotCreateObjectException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// Retrieves or sets the overall height in pixels
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Specifies whether the form is a Web-based SAP Business One System form or a user-defined form.
        /// </summary>
        public bool IsSystem
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// Gets the form's Items collection. The collection may be empty
        /// </summary>
        public CacheList<string, Item> Items
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// Sets/Gets the horizontal scrolling offset in pixels
        /// </summary>
        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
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
                // The Menu setter works only on this unloaded wrapper. FormSAP always throws on
                // set.
                menu = value;
            }
        }

        /// <summary>
        /// Specifies whether the form is modal.
        /// </summary>
        public bool Modal
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// pecifies the mode in which the form is running 
        /// </summary>
        public ModeComponent.FormModes Mode
        {
            get
            {
                return mode;
            }
            set
            {
                // ALL is rejected, so the stored mode is never ALL.
                if (value == ModeComponent.FormModes.ALL)
                    throw new ArgumentException("Mode ALL can not be assigned to a form. Mode All can only be used for events.");
                mode = value;
            }
        }

        /// <summary>
        /// Retrieves or sets the focus pane on the form
        /// </summary>
        public int PaneLevel
        {
            get
            {
                return paneLevel;
            }
            set
            {
                paneLevel = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the form is the active one. When there are multiple forms opened in the same SAP client or system you should use this method to check if you are currently editing the form which you want to.
        /// </summary>
        public bool Selected
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// Specifies the current state of the form. The states can be the following: full screen, minimized and restored.
        /// </summary>
        public Form.FormStateEnum State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        /// <summary>
        /// Retrieves the supported modes of the form
        /// </summary>
        public Form.AutoFormMode SupportedModes
        {
            get { return supportedModes; }
            set { supportedModes = value; }
        }

        /// <summary>
        /// Collection of the SystemDatasource objects bound to the form.
        /// </summary>
        public CacheList<string, SystemDatasource> SystemDataSources
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// Retrieves or sets the form's caption
        /// </summary>
        public string Value
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Sets/Gets the form's vertical scrolling offset in pixels
        /// </summary>
        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        /// <summary>
        /// The occurrence of the form which is being displayed
        /// </summary>
        public int TypeCount
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// returns the type of form (modul id) (string)
        /// </summary>
        public string Type
        {
            get
            {
                return typeEx;
            }
            set
            {
                // The type can only be changed on this unloaded wrapper. FormSAP's setter always
                // throws.
                typeEx = value;
            }
        }

        /// <summary>
        /// The form's associated UDF Form object
        /// </summary>
        public Form UDFForm
        {
            get { throw new OperationNotAllowedException("invalid operation on unloaded forms"); }
        }

        /// <summary>
        /// The unique ID of the form
        /// </summary>
        public string UniqueID
        {
            get
            {
                return uID;
            }
            set
            {
                // Load looks up the created form by this value, so it must be set before Load.
                uID = value;
            }
        }

        /// <summary>
        /// Toggles the visibility state of the form to visible or hidden
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;

            }
            set
            {
                visible = value;
            }
        }

        /// <summary>
        /// Sets/Gets the width
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
    }
}
