/*
 * Wraps the SAPbouiCOM client objects, reached through the B1Connector singleton, in the UI
 * layer's own wrappers: forms, items, menus, data tables and columns, data sources, valid values
 * and binds. Most control kinds share one pattern. CreateNew builds an unbound wrapper,
 * constructed with false or a null client object, and can give it a UniqueID. GetFromUID finds the
 * live client object by form UniqueID and then item UniqueID. GetFromSAPObject wraps an object
 * already fetched, GetFromXML refuses, and GetInternal picks a Memory or SAP backend. The only
 * shared state is the static cache of the client's Menus collection.
 */
#region Using Statements

#region System
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
#endregion
#region Program Files
using BelreLio;
using BelreLio.Messaging;
using BelreLio.Utils;
#endregion
#endregion

using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components.Factories
{
    /// <summary>
    /// Implements IFactories against the running client; apart from the static menu cache, every
    /// method works only on its arguments and the B1Connector singleton.
    /// </summary>
    class FactoriesSAP : IFactories
    {
        #region Form

        /// <summary>
        /// The Form wrapper is keyed by uID before the lookup. A COM error from Forms.Item and a
        /// null result both end in CouldNotCreateObjectException, whose message carries only the
        /// requested uID.
        /// </summary>
        public Form Form_GetFormFromUID(string uID)
        {
            B1Connector b1 = B1Connector.GetB1Connector();
            Form form = new Form(uID);     

            try
            {
                // Both the lookup and the null check sit inside the try, so a missing form throws
                // only one exception type to callers.
                form.SAPObject = b1.Application.Forms.Item(uID);
                if (form.SAPObject == null)
                {
                    throw new Exception();
                }
            }
            catch(Exception ex)
            {
                throw new CouldNotCreateObjectException("Form with unique id "+uID+" not found");
            }

            return form;
        }

        /// <summary>
        /// Forms.GetForm takes the form type and the count unchanged. Unlike the lookup by UID, the
        /// wrapper is built with no UniqueID, and only SAPObject ties it to the client form.
        /// </summary>
        public Form Form_GetFormFromType(string type, int count)
        {
            B1Connector b1 = B1Connector.GetB1Connector();
            Form form=new Form();
            try
            {
                // A null result is thrown inside the try on purpose, so it reaches the same catch
                // and the same message as a lookup that fails.
                form.SAPObject = b1.Application.Forms.GetForm(type, count);
                if (form.SAPObject == null)
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                throw new CouldNotCreateObjectException("Form with type "+type+" and count "+count+" not found");
            }
            return form;
        }

        /// <summary>
        /// Builds only the wrapper from typeEx and uID; nothing is created in the client here, so
        /// callers must add items and load it. Form_OpenByKey does this with AddItem and Load.
        /// </summary>
        public Form Form_CreateNewForm(string typeEx, string uID)
        {
                 return new Form(typeEx, uID);
        }

        /// <summary>
        /// Asks the client for a FormCreationParams object, puts the XML text in it and adds the
        /// form with AddEx. CreateObject and the XmlData assignment lie outside the try, so their
        /// errors reach the caller unwrapped.
        /// </summary>
        public Form Form_GetFormFromXML(string xmlData)
        {
            B1Connector b1 = B1Connector.GetB1Connector();
            SAPbouiCOM.FormCreationParams creationParams = (SAPbouiCOM.FormCreationParams)b1.Application.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
            creationParams.XmlData = xmlData;

            SAPbouiCOM.Form newForm;
            try
            {
                // Only an AddEx failure is wrapped, and its message is appended so the caller can
                // see why the client rejected the XML.
                newForm = b1.Application.Forms.AddEx(creationParams);
            }
            catch (Exception ex)
            {
                throw new CouldNotCreateObjectException("Can not create form: "+ex.Message);
            }
            // The wrapper takes the UniqueID the client reports for the new form, not any id
            // parsed from the XML here.
            Form form = new Form(newForm.UniqueID);
            form.SAPObject = newForm;

            return form;
        }

        /// <summary>
        /// Opens the client record of objectType with the given key in one of three ways. One fixed
        /// object type goes through a menu and a client form. Other types use a hidden helper form
        /// below the version threshold, or OpenForm881 at or above it. Any failure in that version
        /// branch falls back to the helper form. The outer catch logs every failure and rethrows it
        /// as CouldNotCreateObjectException.
        /// </summary>
        public void Form_OpenByKey(string objectType, string key)
        {
            try
            {
                // This object type is matched exactly as a string, and its record is opened by
                // scripting a client form instead of using a linked button.
                if (objectType == "120060805")
                {
                    // Activating the menu item opens a form. The next line takes Forms.ActiveForm,
                    // so this path depends on that new form being active right after Activate
                    // returns.
                    MenuItem mi=MenuItem.GetFromUID("9459");
                    mi.Activate();
                    // The UID is read from the client and wrapped again through
                    // Form.GetFormFromUID, so the option, text and button lookups below can use
                    // the wrapper.
                    string uid = B1Connector.GetB1Connector().Application.Forms.ActiveForm.UniqueID;
                    Form f = Form.GetFormFromUID(uid);
                    // Clicks an option, writes the key into a text field and finally clicks a
                    // button, all on the form just opened and found by fixed item UIDs. If one is
                    // missing, its GetFromUID throws to the outer catch.
                    OptionButton ob = OptionButton.GetFromUID(f, "120000005");
                    ob.Click(Item.ClickType.Regular);
                    TextEdit te = TextEdit.GetFromUID(f, "120000008");
                    te.Value = key;
                    Button b1 = Button.GetFromUID(f, "120000001");
                    b1.Click(Item.ClickType.Regular);
                }
                else
                {
                    try
                    {
                        // Global.SAPVersion is compared with 880000. Values below it use a helper
                        // form with a linked button, and values equal or above it go through
                        // OpenForm881.
                        if (Global.SAPVersion < 880000)
                        {
                            // The helper form's UID joins a fixed prefix with
                            // UniqueStringGenerator.Next(), so each call asks the client for a
                            // form UID different from earlier helpers.
                            Form f = Form.CreateNewForm("COR_COR_OForm", "COR_COR_OForm" + UniqueStringGenerator.Next());
                            // A version string not starting with "6.80" gets an invisible form of
                            // size 0 at -100,-100. With that prefix the form stays visible but is
                            // only 1 by 1 and is moved off-screen to the same place.
                            if (!B1Connector.SAPVersionInfo.StartsWith("6.80"))
                            {
                             f.Visible = false;
                            f.Width = 0;
                            f.Height = 0;
                            f.Left = -100;
                            f.Top = -100;
                            }
                            else
                            {
                                f.Width = 1;
                                f.Height = 1;
                                f.Left = -100;
                                f.Top = -100;
                            }

                            // The text item "txt" holds the key, and the linked button "lbl"
                            // points at it through LinkTo. The LinkTo value must match the text
                            // item's UniqueID, or the button has no key to follow.
                            TextEdit te = TextEdit.CreateNew("txt");
                            te.Value = key;
                            f.AddItem(te);
                            LinkedButton lb = LinkedButton.CreateNew("lbl");
                            // LinkedObjectType takes objectType as given, so the record type to
                            // open comes straight from the caller.
                            lb.LinkedObjectType = objectType;
                            lb.LinkTo = "txt";
                            f.AddItem(lb);
                            // Both items are added before Load and the linked click comes after
                            // it, so the button acts on a loaded form that already holds the key.
                            f.Load();
                            // A Linked click follows the button's link, which opens the record of
                            // objectType whose key is in "txt".
                            lb.Click(Item.ClickType.Linked);
                            
                            // The helper form is closed as soon as the click returns, so each call
                            // leaves no helper form open when it succeeds.
                            f.Close();
                        }
                        else
                        {
                            // The constructor does all the work, and the instance is discarded.
                            // Enum.Parse or OpenForm can throw here, and that sends control to the
                            // fallback below.
                            new OpenForm881(objectType, key);
                        }
                    }
                    catch (Exception)
                    {
                        // Fallback for any exception in the version branch, for example when
                        // Enum.Parse rejects objectType. It repeats the helper-form steps with a
                        // new UID from UniqueStringGenerator, and any failure here goes to the
                        // outer catch.
                        Form f = Form.CreateNewForm("COR_COR_OForm", "COR_COR_OForm" + UniqueStringGenerator.Next());
                        // Same size and position rules as above, chosen by the same check of the
                        // "6.80" prefix.
                        if (!B1Connector.SAPVersionInfo.StartsWith("6.80"))
                        {
                            f.Visible = false;
                            f.Width = 0;
                            f.Height = 0;
                            f.Left = -100;
                            f.Top = -100;
                        }
                        else
                        {
                            f.Width = 1;
                            f.Height = 1;
                            f.Left = -100;
                            f.Top = -100;
                        }

                        // Same text item and linked button pair, tied together by the "txt"
                        // UniqueID.
                        TextEdit te = TextEdit.CreateNew("txt");
                        te.Value = key;
                        f.AddItem(te);
                        LinkedButton lb = LinkedButton.CreateNew("lbl");
                        lb.LinkedObjectType = objectType;
                        lb.LinkTo = "txt";
                        f.AddItem(lb);
                        // Load comes before the linked click and Close after it, as in the first
                        // helper-form path.
                        f.Load();
                        lb.Click(Item.ClickType.Linked);

                        f.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception, stack included, goes to the debug log at Exception level
                // before it is replaced. The thrown CouldNotCreateObjectException carries only
                // ex.Message.
                Debug.WriteMessage("Open form by key: " + ex, Debug.DebugLevel.Exception);
                throw new CouldNotCreateObjectException("Could not open form: " + ex.Message);
            }
        }

        /// <summary>
        /// Walks the client's Forms collection and re-wraps each entry through Form.GetFormFromUID,
        /// so there is one client lookup per open form. No open forms give an empty list.
        /// </summary>
        public System.Collections.Generic.List<Form> Form_GetAllForms()
        {
            System.Collections.Generic.List<Form> l = new System.Collections.Generic.List<Form>();
            foreach (SAPbouiCOM.Form sapForm in B1Connector.GetB1Connector().Application.Forms)
            {
                // If a form closes between enumeration and lookup, GetFormFromUID throws and the
                // whole call fails without a partial list.
                l.Add(Form.GetFormFromUID(sapForm.UniqueID));
            }
            return l;
        }

        /// <summary>
        /// The memory flag picks the backend, and both receive the same wrapper and lists. sapForm
        /// is passed only to FormSAP.
        /// </summary>
        public IForm Form_GetInternal(bool memory, Form form, SAPbouiCOM.Form sapForm, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables)
        {
            if (memory)
            {
                return new FormMemory(form, items, groups, userDatasources, systemDatasources, dataTables);
            }
            else
            {
                return new FormSAP(form, sapForm, items, groups, userDatasources, systemDatasources, dataTables);
            }
        }

        #endregion

        /// <summary>
        /// Finds the form in the client by form.UniqueID and then the item in its Items. Both
        /// failures and a null item become CouldNotCreateObjectException before the typed wrapper
        /// is chosen.
        /// </summary>
        public Item Item_GetFromUID(Form form, string uniqueId)
        {
            SAPbouiCOM.Item item=null;
            B1Connector b1 = B1Connector.GetB1Connector();
            try
            {
                // The form is looked up again in the client by UniqueID instead of through the
                // wrapper's SAPObject, so the form must still be open.
                item = b1.Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
                if (item == null)
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                throw new CouldNotCreateObjectException("Item with unique id " + uniqueId + " not found");
            }
            return Item_GetFromSAPObject(form, item);
        }

        /// <summary>
        /// Picks the typed wrapper from the client item's Type and calls that class's static
        /// GetFromSAPObject with the same form and item. A type with no case throws a plain
        /// Exception, not CouldNotCreateObjectException.
        /// </summary>
        public Item Item_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Item newItem = null;

            // The cast depends on the values of Item.ItemType matching the client's item type
            // codes; a value with no case falls to default.
            switch ((Item.ItemType)item.Type)
            {
                case Item.ItemType.ActiveX:
                    newItem = ActiveX.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Button:
                    newItem = Button.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.CheckBox:
                    newItem=CheckBox.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.ComboBox:
                    newItem=ComboBox.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.ExtendedTextEdit:
                    newItem=ExtendedTextEdit.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Folder:
                    newItem=Folder.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Grid:
                    newItem=Grid.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Label:
                    newItem=Label.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.LinkedButton:
                    newItem=LinkedButton.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Matrix:
                    newItem=Matrix.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.OptionButton:
                    newItem=OptionButton.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.PaneComboBox:
                    newItem=PaneComboBox.GetFromSAPObject(form, item);
                    break;
                // The client type named Picture maps to the PictureBox wrapper.
                case Item.ItemType.Picture:
                    newItem=PictureBox.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.Rectangle:
                    newItem=Rectangle.GetFromSAPObject(form, item);
                    break;
                case Item.ItemType.TextEdit:
                    newItem=TextEdit.GetFromSAPObject(form, item);
                    break;
                default:
                    throw new Exception("Item type not found");
            }

            return newItem;
        }

        /// <summary>
        /// Item lookup from XML is not possible with this factory and always throws.
        /// </summary>
        public Item Item_GetItemFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get Item from Xml in SAP mode");
        }

        /// <summary>
        /// In memory mode a blank ItemMemory is returned, and sapItem and form are not used;
        /// otherwise both go to ItemSAP.
        /// </summary>
        public IItem Item_GetInternal(bool memory, SAPbouiCOM.Item sapItem, Form form)
        {
            if (memory)
            {
                return new ItemMemory();
            }
            else
            {
                return new ItemSAP(sapItem, form);
            }
        }

        #region Label

        /// <summary>
        /// The constructor argument false marks a wrapper not yet bound to a client item. Every
        /// GetFrom method in this factory passes true.
        /// </summary>
        public Label Label_CreateNew()
        {
            return new Label(false);
        }

        public Label Label_CreateNew(string uniqueId)
        {
            Label newLabel = new Label(false);
            newLabel.UniqueID = uniqueId;
            return newLabel;
        }

        /// <summary>
        /// Items.Item is called without a try, so a client error for an unknown UID reaches the
        /// caller as is. The CouldNotCreateObjectException covers only a null return. The form's
        /// UID, type and wrapper are copied so the label can find its form.
        /// </summary>
        public Label Label_GetFromUID(Form form, string uniqueId)
        {
            Label newLabel = new Label(true);
            newLabel.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newLabel.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Label with unique id " + uniqueId + " not found");
            }
            newLabel.FormUniqueId = form.UniqueID;
            newLabel.FormType = form.Type;
            newLabel.Form = form;
            return newLabel;
        }

        /// <summary>
        /// Wraps an item the caller already has, with no null check. The form fields are set the
        /// same way as in the UID lookup.
        /// </summary>
        public Label Label_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Label newLabel = new Label(true);
            newLabel.SAPObject = item;
            newLabel.FormUniqueId = form.UniqueID;
            newLabel.FormType = form.Type;
            newLabel.Form = form;
            return newLabel;
        }

        /// <summary>
        /// Always throws, because labels cannot be read from XML in this mode.
        /// </summary>
        public Label Label_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Label from Xml in SAP mode");
        }

        /// <summary>
        /// The memory flag alone picks the backend, and sapLabel is used only for LabelSAP.
        /// </summary>
        public ILabel Label_GetInternal(bool memory, SAPbouiCOM.StaticText sapLabel)
        {
            if (memory)
            {
                return new LabelMemory();
            }
            else
            {
                return new LabelSAP(sapLabel);
            }
        }

        #endregion

        #region Button

        /// <summary>
        /// Unbound button; bind or load it before anything that needs a client object.
        /// </summary>
        public Button Button_CreateNew()
        {
            return new Button(false);
        }

        public Button Button_CreateNew(string uniqueId)
        {
            Button newButton = new Button(false);
            newButton.UniqueID = uniqueId;
            return newButton;
        }

        /// <summary>
        /// Same lookup as the other controls: form by UID, then item by UID. Only a null result
        /// becomes CouldNotCreateObjectException.
        /// </summary>
        public Button Button_GetFromUID(Form form, string uniqueId)
        {
            Button newButton = new Button(true);
            newButton.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newButton.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Button with unique id " + uniqueId + " not found");
            }
            newButton.FormUniqueId = form.UniqueID;
            newButton.FormType = form.Type;
            newButton.Form = form;
            return newButton;
        }

        /// <summary>
        /// Binds the given client item with no null check and copies the form's UID, type and
        /// wrapper.
        /// </summary>
        public Button Button_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Button newButton = new Button(true);
            newButton.SAPObject = item;
            newButton.FormUniqueId = form.UniqueID;
            newButton.FormType = form.Type;
            newButton.Form = form;
            return newButton;
        }

        public Button Button_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Button from Xml in SAP mode");
        }

        /// <summary>
        /// The memory flag picks the backend; only the SAP backend wraps sapButton.
        /// </summary>
        public IButton Button_GetInternal(bool memory, SAPbouiCOM.Button sapButton)
        {
            if (memory)
            {
                return new ButtonMemory();
            }
            else
            {
                return new ButtonSAP(sapButton);
            }
        }

        #endregion

        #region OptionButton

        /// <summary>
        /// Option buttons follow the same unbound and bound pattern as buttons.
        /// </summary>
        public OptionButton OptionButton_CreateNew()
        {
            return new OptionButton(false);
        }

        public OptionButton OptionButton_CreateNew(string uniqueId)
        {
            OptionButton newOptionButton = new OptionButton(false);
            newOptionButton.UniqueID = uniqueId;
            return newOptionButton;
        }

        /// <summary>
        /// Binds the client item found by form UID and item UID. Only a null result becomes
        /// CouldNotCreateObjectException; a client error is not wrapped.
        /// </summary>
        public OptionButton OptionButton_GetFromUID(Form form, string uniqueId)
        {
            OptionButton newOptionButton = new OptionButton(true);
            newOptionButton.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newOptionButton.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("OptionButton with unique id " + uniqueId + " not found");
            }
            newOptionButton.FormUniqueId = form.UniqueID;
            newOptionButton.FormType = form.Type;
            newOptionButton.Form = form;
            return newOptionButton;
        }

        public OptionButton OptionButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            OptionButton newOptionButton = new OptionButton(true);
            newOptionButton.SAPObject = item;
            newOptionButton.FormUniqueId = form.UniqueID;
            newOptionButton.FormType = form.Type;
            newOptionButton.Form = form;
            return newOptionButton;
        }

        public OptionButton OptionButton_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Button from Xml in SAP mode");
        }

        /// <summary>
        /// Unlike the label and button factories, the backend is chosen by whether the client
        /// object is null, not by a memory flag.
        /// </summary>
        public IOptionButton OptionButton_GetInternal(OptionButton optionButton, SAPbouiCOM.OptionBtn sapOptionButton)
        {
            if (sapOptionButton == null)
            {
                return new OptionButtonMemory();
            }
            else
            {
                return new OptionButtonSAP(sapOptionButton);
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Unbound text edit, used here by Form_OpenByKey through TextEdit.CreateNew for its helper
        /// form.
        /// </summary>
        public TextEdit Text_CreateNew()
        {
            return new TextEdit(false);
        }

        public TextEdit Text_CreateNew(string uniqueId)
        {
            TextEdit newTextEdit = new TextEdit(false);
            newTextEdit.UniqueID = uniqueId;
            return newTextEdit;
        }

        /// <summary>
        /// Same two-step client lookup as the other controls; the wrapper gets the form's UID, type
        /// and wrapper.
        /// </summary>
        public TextEdit Text_GetFromUID(Form form, string uniqueId)
        {
            TextEdit newTextEdit = new TextEdit(true);
            newTextEdit.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newTextEdit.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Text edit with unique id " + uniqueId + " not found");
            }
            newTextEdit.FormUniqueId = form.UniqueID;
            newTextEdit.FormType = form.Type;
            newTextEdit.Form = form;
            return newTextEdit;
        }

        public TextEdit Text_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            TextEdit newTextEdit = new TextEdit(true);
            newTextEdit.SAPObject = item;
            newTextEdit.FormUniqueId = form.UniqueID;
            newTextEdit.FormType = form.Type;
            newTextEdit.Form = form;
            return newTextEdit;
        }

        public TextEdit Text_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the TextEdit from Xml in SAP mode");
        }

        /// <summary>
        /// The memory flag picks the backend; the textEdit wrapper is not passed to either one.
        /// </summary>
        public ITextEdit Text_GetInternal(bool memory, TextEdit textEdit, SAPbouiCOM.EditText sapTextEdit)
        {
            if (memory)
            {
                return new TextMemory();
            }
            else
            {
                return new TextSAP(sapTextEdit);
            }
        }

        #endregion

        /// <summary>
        /// Cache of the client's Menus collection, static and so shared by every factory instance.
        /// </summary>
        private static SAPbouiCOM.Menus menuList;
        public static SAPbouiCOM.Menus SAPMenuList
        {
            get
            {
                // The first read fetches Application.Menus and stores it, and later reads return
                // that same object without asking the connector again.
                if (menuList != null)
                {
                    return menuList;
                }
                B1Connector conn = B1Connector.GetB1Connector();
                    return menuList = conn.Application.Menus;
            }
        }

        #region MenuItem

        public MenuItem MenuItem_CreateNew()
        {
            return new MenuItem(false);
        }

        public MenuItem MenuItem_CreateNew(string uniqueId)
        {
            MenuItem newMenuItem = new MenuItem(false);
            newMenuItem.UniqueID = uniqueId;
            return newMenuItem;
        }

        /// <summary>
        /// Looks the menu item up in the cached collection, not in a fresh Application.Menus.
        /// </summary>
        public MenuItem MenuItem_GetFromUID(string uniqueId)
        {
            MenuItem newMenuItem = new MenuItem(true);
            SAPbouiCOM.MenuItem item = SAPMenuList.Item(uniqueId);
            // Checked before the assignment, since the SAPObject setter uses the value.
            if (item == null)
            {
                throw new CouldNotCreateObjectException("Menu with unique id " + uniqueId + " not found");
            }
            newMenuItem.SAPObject = item;
            return newMenuItem;
        }

        /// <summary>
        /// A null item throws before binding, the same rule as in the lookup by UID.
        /// </summary>
        public MenuItem MenuItem_GetFromSAPObject(SAPbouiCOM.MenuItem item)
        {
            MenuItem newMenuItem = new MenuItem(true);
            if (item == null)
            {
                throw new CouldNotCreateObjectException("Menu not found");
            }
            newMenuItem.SAPObject = item;
            return newMenuItem;
        }

        /// <summary>
        /// The memory backend gets the MenuItem wrapper itself, and the SAP backend gets only the
        /// client item.
        /// </summary>
        public IMenuItem MenuItem_GetInternal(bool memory, MenuItem menuItem, SAPbouiCOM.MenuItem sapMenuItem)
        {
            if (memory)
            {
                return new MenuItemMemory(menuItem);
            }
            else
            {
                return new MenuItemSAP(sapMenuItem);
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// Wraps an existing Menus collection under the given parent UniqueID.
        /// </summary>
        public Menu Menu_GetFromSAPObject(SAPbouiCOM.Menus sapMenus, string parentUniqueId)
        {
            return new Menu(sapMenus, parentUniqueId);
        }

        /// <summary>
        /// Passes a null collection, which Menu_GetInternal turns into a MenuMemory holding the
        /// parent id.
        /// </summary>
        public Menu Menu_CreateNew(string parentUniqueId)
        {
            return new Menu(null, parentUniqueId);
        }

        /// <summary>
        /// Builds the top-level menu from Application.Menus with an empty parent id. It reads the
        /// collection from the connector directly, not from the SAPMenuList cache.
        /// </summary>
        public Menu Menu_GetMainMenu(ref MenuItem mainMenu)
        {
            B1Connector b1 = B1Connector.GetB1Connector();
            return new Menu(b1.Application.Menus, "");
        }

        /// <summary>
        /// A new menu without a client Menus collection is held in memory until it is loaded;
        /// otherwise the menu is backed by the client's collection.
        /// </summary>
        public IMenu Menu_GetInternal(Menu menu, SAPbouiCOM.Menus sapMenus, string thisParentUniqueId)
        {
            if (sapMenus == null)
            {
                return new MenuMemory { ParentUniqueId = thisParentUniqueId };
            }
            return new MenuSAP(sapMenus, thisParentUniqueId);
        }

        #endregion

        #region DataColumn
        /// <summary>
        /// The null is cast to SAPbouiCOM.DataColumn to pick that constructor overload.
        /// DataColumn_GetInternal then maps null to DataColumnMemory.
        /// </summary>
        public DataColumn DataColumn_CreateNew()
        {
            return new DataColumn((SAPbouiCOM.DataColumn)null);
        }
        public DataColumn DataColumn_CreateNew(string uniqueID)
        {
            DataColumn dc = new DataColumn((SAPbouiCOM.DataColumn)null);
            dc.UniqueID = uniqueID;
            return dc;
        }
        /// <summary>
        /// Reads the column from the table's client object by UID, so dt.SAPObject must be set. A
        /// null column throws CouldNotCreateObjectException.
        /// </summary>
        public DataColumn DataColumn_GetFromUID(DataTable dt, string colUniqueId)
        {
            SAPbouiCOM.DataColumn sapDataColumn = dt.SAPObject.Columns.Item(colUniqueId);
            if (sapDataColumn == null)
            {
                throw new CouldNotCreateObjectException("Data column with unique id " + colUniqueId + " not found");
            }
            
            return new DataColumn(sapDataColumn);
        }

        public DataColumn DataColumn_GetFromSAPObject(SAPbouiCOM.DataColumn sapDataColumn)
        {
            return new DataColumn(sapDataColumn);
        }

        /// <summary>
        /// A null client column gives DataColumnMemory; a non-null one gives DataColumnSAP.
        /// </summary>
        public IDataColumn DataColumn_GetInternal(SAPbouiCOM.DataColumn sapDataColumn, System.Data.DataColumn memoryDataColumn)
        {
            if (sapDataColumn == null)
            {
                return new DataColumnMemory();
            }
            else
            {
                return new DataColumnSAP(sapDataColumn);
            }
        }

        #endregion

        #region DataTable

        /// <summary>
        /// Builds an unbound table and gives it the requested UniqueID.
        /// </summary>
        public DataTable DataTable_CreateNew(string uniqueId)
        {
            DataTable dataTable = new DataTable();
            dataTable.UniqueID=uniqueId;
            return dataTable;

        }

        public DataTable DataTable_CreateNew()
        {
            return new DataTable();
        }

        /// <summary>
        /// Tables are looked up in the form's DataSources.DataTables, not in Items. The form must
        /// be open in the client because it is found again by UniqueID.
        /// </summary>
        public DataTable DataTable_GetFromUID(Form form, string uniqueId)
        {
            SAPbouiCOM.DataTable sapDataTable = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).DataSources.DataTables.Item(uniqueId);
            if (sapDataTable == null)
            {
                throw new CouldNotCreateObjectException("DataTable with unique id " + uniqueId + " not found");
            }
            
            return new DataTable(sapDataTable);
        }

        public DataTable DataTable_GetFromSAPObject(SAPbouiCOM.DataTable source)
        {
            return new DataTable(source);
        }

        /// <summary>
        /// A null client table gives DataTableMemory, which keeps the dt wrapper; otherwise
        /// DataTableSAP wraps the client table.
        /// </summary>
        public IDataTable DataTable_GetInternal(SAPbouiCOM.DataTable sapDataTable, DataTable dt)
        {
            if (sapDataTable == null)
            {
                return new DataTableMemory(dt);
            }
            else
            {
                return new DataTableSAP(sapDataTable);
            }
        }

        #endregion

        #region Grid

        /// <summary>
        /// Unbound grid; Grid_GetInternal later picks the backend from whether a client grid
        /// exists.
        /// </summary>
        public Grid Grid_CreateNew()
        {
            return new Grid(false);
        }

        public Grid Grid_CreateNew(string uniqueId)
        {
            Grid newGrid = new Grid(false);
            newGrid.UniqueID = uniqueId;
            return newGrid;
        }

        /// <summary>
        /// Same two-step lookup. Only a null item becomes CouldNotCreateObjectException.
        /// </summary>
        public Grid Grid_GetFromUID(Form form, string uniqueId)
        {
            Grid newGrid = new Grid(true);
            newGrid.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newGrid.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Grid with unique id " + uniqueId + " not found");
            }
            newGrid.FormUniqueId = form.UniqueID;
            newGrid.FormType = form.Type;
            newGrid.Form = form;
            return newGrid;
        }

        /// <summary>
        /// Here the form fields are assigned before SAPObject, the reverse of the other
        /// GetFromSAPObject methods in this factory.
        /// </summary>
        public Grid Grid_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Grid newGrid = new Grid(true);
            newGrid.FormUniqueId = form.UniqueID;
            newGrid.FormType = form.Type;
            newGrid.Form = form;
            newGrid.SAPObject = item;
            return newGrid;
        }

        public Grid Grid_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Grid from Xml in SAP mode");
        }

        /// <summary>
        /// GridSAP receives both the wrapper and the client grid, while GridMemory receives
        /// neither.
        /// </summary>
        public IGrid Grid_GetInternal(Grid grid, SAPbouiCOM.Grid sapGrid)
        {
            if (sapGrid == null)
            {
                return new GridMemory();
            }
            else
            {
                return new GridSAP(grid, sapGrid);
            }
        }

        #endregion

        #region Valid values

        /// <summary>
        /// Plain unbound valid value; it has no UniqueID overload.
        /// </summary>
        public ValidValue ValidValue_CreateNew()
        {
            return new ValidValue();
        }

        /// <summary>
        /// Binds a single client valid value to a new wrapper without a null check.
        /// </summary>
        public ValidValue ValidValue_GetFromSAPObject(SAPbouiCOM.ValidValue sapVal)
        {
            ValidValue val = new ValidValue();
            val.SAPObject = sapVal;
            return val;
        }

        /// <summary>
        /// Always throws OperationNotAllowedException.
        /// </summary>
        public ValidValue ValidValue_GetFromXml(System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Grid from Xml in SAP mode");
        }

        /// <summary>
        /// Null selects the memory backend; otherwise ValidValueSAP wraps the client value.
        /// </summary>
        public IValidValue ValidValue_GetInternal(SAPbouiCOM.ValidValue sapVal)
        {
            if (sapVal == null)
            {
                return new ValidValueMemory();
            }
            else
            {
                return new ValidValueSAP(sapVal);
            }
        }

        /// <summary>
        /// Builds an empty wrapper for a collection of valid values.
        /// </summary>
        public ValidValues ValidValues_CreateNew()
        {
            return new ValidValues();
        }

        /// <summary>
        /// Binds the client collection, and the same null rule as for single values picks the
        /// backend.
        /// </summary>
        public ValidValues ValidValues_GetFromSAPObject(SAPbouiCOM.ValidValues sapVal)
        {
            ValidValues val = new ValidValues();
            val.SAPObject = sapVal;
            return val;
        }

        public IValidValues ValidValues_GetInternal(SAPbouiCOM.ValidValues sapVal)
        {
            if (sapVal == null)
            {
                return new ValidValuesMemory();
            }
            else
            {
                return new ValidValuesSAP(sapVal);
            }
        }


        /// <summary>
        /// A bind created without an alias; the overload below sets Alias at once.
        /// </summary>
        public DataBind DataBind_CreateNew()
        {
            return new DataBind();
        }

        public DataBind DataBind_CreateNew(string alias)
        {
            DataBind db = new DataBind();
            db.Alias = alias;
            return db;
        }

        /// <summary>
        /// Wraps an existing client bind; a null dB leads DataBind_GetInternal to DataBindMemory.
        /// </summary>
        public DataBind DataBind_GetFromSAPObject(SAPbouiCOM.DataBind dB)
        {
            DataBind db = new DataBind();
            db.SAPObject = dB;
            return db;
        }

        public IDataBind DataBind_GetInternal(SAPbouiCOM.DataBind dB)
        {
            if (dB == null)
            {
                return new DataBindMemory();
            }
            else
            {
                return new DataBindSAP(dB);
            }
        }
        #endregion

        #region User Datasource

        /// <summary>
        /// User data sources use the same false and true constructor flag as the item wrappers.
        /// </summary>
        public UserDatasource UserDatasource_CreateNew()
        {
            return new UserDatasource(false);
        }

        public UserDatasource UserDatasource_CreateNew(string uniqueId)
        {
            UserDatasource newUserDATASOURCE =new UserDatasource(false);
            newUserDATASOURCE.UniqueID=uniqueId;
            return newUserDATASOURCE;
        }

        /// <summary>
        /// Found in the form's DataSources.UserDataSources. Unlike the item wrappers, no form
        /// fields are copied into the result.
        /// </summary>
        public UserDatasource UserDatasource_GetFromUID(Form form, string uniqueId)
        {
            UserDatasource newUserDS = new UserDatasource(true);
            newUserDS.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).DataSources.UserDataSources.Item(uniqueId);
            if (newUserDS.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("UserDatasource with unique id " + uniqueId + " not found");
            }
            return newUserDS;
        }

        public UserDatasource UserDatasource_GetFromSAPObject(SAPbouiCOM.UserDataSource source)
        {
            UserDatasource ds = new UserDatasource(true);
            ds.SAPObject = source;
            return ds;
        }

        /// <summary>
        /// Null selects UserDatasourceMemory; otherwise UserDatasourceSAP wraps the client source.
        /// </summary>
        public IUserDatasource UserDatasource_GetInternal(SAPbouiCOM.UserDataSource source)
        {
            if (source == null)
            {
                return new UserDatasourceMemory();
            }
            else
            {
                return new UserDatasourceSAP(source);
            }
        }

        #endregion

        #region PictureBox

        /// <summary>
        /// Unbound picture box, built the same way as the other controls.
        /// </summary>
        public PictureBox PictureBox_CreateNew()
        {
            return new PictureBox(false);
        }

        public PictureBox PictureBox_CreateNew(string uniqueId)
        {
            PictureBox newPic=new PictureBox(false);
            newPic.UniqueID=uniqueId;
            return newPic;
        }

        /// <summary>
        /// Same two-step client lookup. The wrapper gets the form's UID, type and wrapper.
        /// </summary>
        public PictureBox PictureBox_GetFromUID(Form form, string uniqueId)
        {
            PictureBox newPic = new PictureBox(true);
            newPic.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newPic.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Picture box with unique id " + uniqueId + " not found");
            }
            newPic.FormUniqueId = form.UniqueID;
            newPic.FormType = form.Type;
            newPic.Form = form;
            return newPic;
        }

        public PictureBox PictureBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            PictureBox newPic = new PictureBox(true);
            newPic.SAPObject = item;
            newPic.FormUniqueId = form.UniqueID;
            newPic.FormType = form.Type;
            newPic.Form = form;
            return newPic;
        }

        public PictureBox PictureBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the PictureBox from Xml in SAP mode");
        }

        /// <summary>
        /// The backend depends only on sapPictureBox being null; the pictureBox wrapper is not
        /// passed on.
        /// </summary>
        public IPictureBox PictureBox_GetInternal(PictureBox pictureBox, SAPbouiCOM.PictureBox sapPictureBox)
        {
            if (sapPictureBox == null)
            {
                return new PictureBoxMemory();
            }
            else
            {
                return new PictureBoxSAP(sapPictureBox);
            }
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Rectangles have CreateNew and lookups here but no GetInternal method in this factory.
        /// </summary>
        public Rectangle Rectangle_CreateNew()
        {
            return new Rectangle(false);
        }

        public Rectangle Rectangle_CreateNew(string uniqueId)
        {
            Rectangle newRect = new Rectangle(false);
            newRect.UniqueID = uniqueId;
            return newRect;
        }

        /// <summary>
        /// Same lookup and binding as the other items. Only a null result is mapped to
        /// CouldNotCreateObjectException.
        /// </summary>
        public Rectangle Rectangle_GetFromUID(Form form, string uniqueId)
        {
            Rectangle newRect = new Rectangle(true);
            newRect.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newRect.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Rectangle with unique id " + uniqueId + " not found");
            }
            newRect.FormUniqueId = form.UniqueID;
            newRect.FormType = form.Type;
            newRect.Form = form;
            return newRect;
        }

        public Rectangle Rectangle_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Rectangle newRect = new Rectangle(true);
            newRect.SAPObject = item;
            newRect.FormUniqueId = form.UniqueID;
            newRect.FormType = form.Type;
            newRect.Form = form;
            return newRect;
        }

        public Rectangle Rectangle_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Rectangle from Xml in SAP mode");
        }
        #endregion

        #region ExtendedTextEdit

        /// <summary>
        /// Extended text edits are separate wrappers but use the client's EditText type, as
        /// GetInternal below shows.
        /// </summary>
        public ExtendedTextEdit ExtendedTextEdit_CreateNew()
        {
            return new ExtendedTextEdit(false);
        }

        public ExtendedTextEdit ExtendedTextEdit_CreateNew(string uniqueId)
        {
            ExtendedTextEdit eTextEdit = new ExtendedTextEdit(false);
            eTextEdit.UniqueID = uniqueId;
            return eTextEdit;
        }

        /// <summary>
        /// Same two-step lookup; the item type is not checked here.
        /// </summary>
        public ExtendedTextEdit ExtendedTextEdit_GetFromUID(Form form, string uniqueId)
        {
            ExtendedTextEdit newExtTextEdit = new ExtendedTextEdit(true);
            newExtTextEdit.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newExtTextEdit.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Extended text edit with unique id " + uniqueId + " not found");
            }
            newExtTextEdit.FormUniqueId = form.UniqueID;
            newExtTextEdit.FormType = form.Type;
            newExtTextEdit.Form = form;
            return newExtTextEdit;
        }

        public ExtendedTextEdit ExtendedTextEdit_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            ExtendedTextEdit extTextEdit = new ExtendedTextEdit(true);
            extTextEdit.SAPObject = item;
            extTextEdit.FormUniqueId = form.UniqueID;
            extTextEdit.FormType = form.Type;
            extTextEdit.Form = form;
            return extTextEdit;
        }

        public ExtendedTextEdit ExtendedTextEdit_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the ExtendedTextEdit from Xml in SAP mode");
        }

        /// <summary>
        /// Null selects ExtendedTextMemory, and a client EditText gives ExtendedTextSAP.
        /// </summary>
        public IExtendedTextEdit ExtendedTextEdit_GetInternal(SAPbouiCOM.EditText sapEditText)
        {
            if (sapEditText == null)
            {
                return new ExtendedTextMemory();
            }
            else
            {
                return new ExtendedTextSAP(sapEditText);
            }
        }

        #endregion

        #region Folder

        /// <summary>
        /// Unbound folder, built the same way as the other controls.
        /// </summary>
        public Folder Folder_CreateNew()
        {
            return new Folder(false);
        }

        public Folder Folder_CreateNew(string uniqueId)
        {
            Folder newFolder = new Folder(false);
            newFolder.UniqueID = uniqueId;
            return newFolder;
        }

        /// <summary>
        /// Same lookup and form binding as the other item wrappers.
        /// </summary>
        public Folder Folder_GetFromUID(Form form, string uniqueId)
        {
            Folder newFolder = new Folder(true);
            newFolder.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newFolder.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Folder with unique id " + uniqueId + " not found");
            }
            newFolder.FormUniqueId = form.UniqueID;
            newFolder.FormType = form.Type;
            newFolder.Form = form;
            return newFolder;
        }

        public Folder Folder_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            Folder newFolder = new Folder(true);
            newFolder.SAPObject = item;
            newFolder.FormUniqueId = form.UniqueID;
            newFolder.FormType = form.Type;
            newFolder.Form = form;
            return newFolder;
        }

        public Folder Folder_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the Folder from Xml in SAP mode");
        }

        /// <summary>
        /// The backend is chosen only by whether sapFolder is null.
        /// </summary>
        public IFolder Folder_GetInternal(Folder folder, SAPbouiCOM.Folder sapFolder)
        {
            if (sapFolder == null)
            {
                return new FolderMemory();
            }
            else
            {
                return new FolderSAP(sapFolder);
            }
        }

        #endregion

        #region ComboBox

        /// <summary>
        /// Unbound combo box; the overload below also sets its UniqueID.
        /// </summary>
        public ComboBox ComboBox_CreateNew()
        {
            return new ComboBox(false);
        }

        public ComboBox ComboBox_CreateNew(string unqiueId)
        {
            ComboBox c = new ComboBox(false);
            c.UniqueID = unqiueId;
            return c;
        }

        /// <summary>
        /// Same two-step lookup. A client error from Items.Item is not wrapped.
        /// </summary>
        public ComboBox ComboBox_GetFromUID(Form form, string uniqueId)
        {
            ComboBox newComboBox = new ComboBox(true);
            newComboBox.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newComboBox.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("ComboBox with unique id " + uniqueId + " not found");
            }
            newComboBox.FormUniqueId = form.UniqueID;
            newComboBox.FormType = form.Type;
            newComboBox.Form = form;
            return newComboBox;
        }

        public ComboBox ComboBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            ComboBox newCombo = new ComboBox(true);
            newCombo.SAPObject = item;
            newCombo.FormUniqueId = form.UniqueID;
            newCombo.FormType = form.Type;
            newCombo.Form = form;
            return newCombo;
        }

        public ComboBox ComboBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the ComboBox from Xml in SAP mode");
        }

        /// <summary>
        /// Null gives ComboBoxMemory; otherwise the client combo box is wrapped.
        /// </summary>
        public IComboBox ComboBox_GetInternal(ComboBox comboBox, SAPbouiCOM.ComboBox sapComboBox)
        {
            if (sapComboBox == null)
            {
                return new ComboBoxMemory();
            }
            else
            {
                return new ComboBoxSAP(sapComboBox);
            }
        }
        #endregion

        #region CheckBox

        /// <summary>
        /// Unbound check box, built the same way as the other controls.
        /// </summary>
        public CheckBox CheckBox_CreateNew()
        {
            return new CheckBox(false);
        }

        public CheckBox CheckBox_CreateNew(string unqiueId)
        {
            CheckBox c = new CheckBox(false);
            c.UniqueID = unqiueId;
            return c;
        }

        /// <summary>
        /// Same lookup and form binding as the other item wrappers.
        /// </summary>
        public CheckBox CheckBox_GetFromUID(Form form, string uniqueId)
        {
            CheckBox newCheckBox = new CheckBox(true);
            newCheckBox.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newCheckBox.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("CheckBox with unique id " + uniqueId + " not found");
            }
            newCheckBox.FormUniqueId = form.UniqueID;
            newCheckBox.FormType = form.Type;
            newCheckBox.Form = form;
            return newCheckBox;
        }

        public CheckBox CheckBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            CheckBox newCheckBox = new CheckBox(true);
            newCheckBox.SAPObject = item;
            newCheckBox.FormUniqueId = form.UniqueID;
            newCheckBox.FormType = form.Type;
            newCheckBox.Form = form;
            return newCheckBox;
        }

        public CheckBox CheckBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the ComboBox from Xml in SAP mode");
        }

        /// <summary>
        /// The backend is chosen only by whether sapCheckBox is null.
        /// </summary>
        public ICheckBox CheckBox_GetInternal(CheckBox checkBox, SAPbouiCOM.CheckBox sapCheckBox)
        {
            if (sapCheckBox == null)
            {
                return new CheckBoxMemory();
            }
            else
            {
                return new CheckBoxSAP(sapCheckBox);
            }
        }
        #endregion


        #region LinkedButton

        /// <summary>
        /// Unbound linked button, as Form_OpenByKey builds through LinkedButton.CreateNew.
        /// </summary>
        public LinkedButton LinkedButton_CreateNew()
        {
            return new LinkedButton(false);
        }

        public LinkedButton LinkedButton_CreateNew(string uniqueId)
        {
            LinkedButton c = new LinkedButton(false);
            c.UniqueID = uniqueId;
            return c;
        }

        /// <summary>
        /// Same two-step lookup; the wrapper keeps the form so clicks and links can reach it.
        /// </summary>
        public LinkedButton LinkedButton_GetFromUID(Form form, string uniqueId)
        {
            LinkedButton newLinkedButton = new LinkedButton(true);
            newLinkedButton.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (newLinkedButton.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("LinkedButton with unique id " + uniqueId + " not found");
            }
            newLinkedButton.FormUniqueId = form.UniqueID;
            newLinkedButton.FormType = form.Type;
            newLinkedButton.Form = form;
            return newLinkedButton;
        }

        public LinkedButton LinkedButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            LinkedButton newLinkedButton = new LinkedButton(true);
            newLinkedButton.SAPObject = item;
            newLinkedButton.FormUniqueId = form.UniqueID;
            newLinkedButton.FormType = form.Type;
            newLinkedButton.Form = form;
            return newLinkedButton;
        }

        public LinkedButton LinkedButton_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            throw new OperationNotAllowedException("Can not get the ComboBox from Xml in SAP mode");
        }

        /// <summary>
        /// Null gives LinkedButtonMemory; otherwise the client linked button is wrapped.
        /// </summary>
        public ILinkedButton LinkedButton_GetInternal(SAPbouiCOM.LinkedButton sapLinkedButton)
        {
            if (sapLinkedButton == null)
            {
                return new LinkedButtonMemory();
            }
            else
            {
                return new LinkedButtonSAP(sapLinkedButton);
            }
        }
        #endregion

        /// <summary>
        /// Opens a record through the client's OpenForm. Form_OpenByKey builds it only when
        /// Global.SAPVersion is at or above its threshold.
        /// </summary>
        private class OpenForm881
        {
            public OpenForm881(string objectType, string key)
            {
                // Enum.Parse accepts a member name or a numeric string; a numeric string parses
                // even when no member has that value. Any other text throws ArgumentException,
                // which sends Form_OpenByKey to its helper-form fallback.
                SAPbouiCOM.BoFormObjectEnum formObject = (SAPbouiCOM.BoFormObjectEnum)Enum.Parse(typeof(SAPbouiCOM.BoFormObjectEnum), objectType);
                // Passes the parsed enum value, an empty string as the second argument and the key
                // as the third.
                B1Connector.GetB1Connector().Application.OpenForm(formObject, "", key);
            }
        }

    }
}
