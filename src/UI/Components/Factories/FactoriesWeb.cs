/*
 * Implements the IFactories operations for web mode, as its own exception messages call it, where
 * existing SAPbouiCOM objects are never wrapped. Forms are looked up in and registered with the
 * list kept by FormWeb. Items, data tables and user data sources are found through a form's Items,
 * DataTables and UserDataSources collections, and menu items through the MenuItemWeb registry. The
 * per-control factories follow one pattern: CreateNew builds a control with a false flag,
 * GetFromXML builds one with a true flag, assigns its Form and then lets it read its XML node, and
 * GetInternal hands back the web-side backing object. Every GetFromSAPObject method throws, so
 * callers in this mode must work by unique id or by XML.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using BelreLio.UI.Components.Factories;
using BelreLio.UI.Exceptions;
using System.Xml;
using BelreLio.Language;

namespace BelreLio.UI.Components.Factories
{
    /// <summary>
    /// The class has no fields: every method either builds a new object or reads state held
    /// elsewhere (FormWeb's form list, MenuItemWeb's registry, a form's collections), so one
    /// instance can serve all callers.
    /// </summary>
    class FactoriesWeb : IFactories
    {
        /// <summary>
        /// Delegates the lookup to FormWeb.GetForm, which decides what happens for an unknown id.
        /// </summary>
        public Form Form_GetFormFromUID(string uID)
        {
            return FormWeb.GetForm(uID);
        }

        /// <summary>
        /// Scans the registered web forms in order and returns the first whose Type and TypeCount
        /// both match. For example, with forms (A,1), (A,2) and (B,1), the call ("A", 2) returns
        /// the second form and ("B", 2) throws.
        /// </summary>
        public Form Form_GetFormFromType(string type, int count)
        {
            foreach (Form f in FormWeb.GetForms())
                if (f.Type == type && f.TypeCount == count)
                    return f;

            // This is reached only after every form has been checked. It is a lookup miss, yet it
            // surfaces as CouldNotCreateObjectException, so callers must catch that type.
            throw new CouldNotCreateObjectException("Form with type " + type + " and count " + count + " not found");
        }

        public Form Form_CreateNewForm(string typeEx, string uID)
        {
            return new Form(typeEx, uID);
        }

        /// <summary>
        /// Only the first form element under an action whose type attribute is add is used; later
        /// forms and actions of other types are ignored.
        /// </summary>
        public Form Form_GetFormFromXML(string xmlData)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, external DTDs and entities named in the input are not fetched,
            // so loading reads only the given string.
            xmlDoc.XmlResolver = null;
            // LoadXml throws XmlException for malformed input before any form is built.
            xmlDoc.LoadXml(xmlData);

            // The path is absolute: the root element must be Application, with forms, action and
            // form nested in that order beneath it. SelectSingleNode returns just the first match.
            XmlNode node = xmlDoc.SelectSingleNode("/Application/forms/action[@type=\"add\"]/form");
            if (node == null)
                throw new CouldNotCreateObjectException("Input xml is wrong or doesn't contain any form with action = add");

            Form returnValue = new Form();

            // The form is added to FormWeb's list only after FromXml returns, so a node that fails
            // to parse leaves no half-built form in the list. The cast on InternalForm throws
            // InvalidCastException if the form is not backed by a FormWeb.
            returnValue.FromXml(node);

            ((FormWeb)(returnValue.InternalForm)).AddFormToList();

            return returnValue;
        }

        public void Form_OpenByKey(string objectType, string key)
        {
        }

        /// <summary>
        /// Returns what FormWeb.GetForms gives, which is the same source that Form_GetFormFromType
        /// scans.
        /// </summary>
        public List<Form> Form_GetAllForms()
        {
            return FormWeb.GetForms();
        }

        /// <summary>
        /// Builds the web backing object from the form and its item, group, data source and data
        /// table lists.
        /// </summary>
        public IForm Form_GetInternal(bool memory, Form form, SAPbouiCOM.Form sapForm, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables)
        {
            return new FormWeb(form, items, groups, userDatasources, systemDatasources, dataTables);
        }

        /// <summary>
        /// Looks the id up in the form's Items collection without a cast, so an item of any type
        /// can come back.
        /// </summary>
        public Item Item_GetFromUID(Form form, string uniqueId)
        {
            return form.Items[uniqueId];
        }

        /// <summary>
        /// Web mode has no SAP item to wrap, so this always throws. Every other GetFromSAPObject
        /// method in this class throws the same way.
        /// </summary>
        public Item Item_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        /// <summary>
        /// Reads the numeric type attribute and hands the node to the static XML loader of the
        /// matching control class.
        /// </summary>
        public Item Item_GetItemFromXML(Form form, XmlNode node)
        {
            Item item = null;
            // A missing type attribute makes the indexer return null, and the Value access then
            // throws NullReferenceException. Non-numeric text throws FormatException. Casting the
            // int to the enum does not validate it, so any number gets past this line and is
            // sorted out by the switch.
            Item.ItemType type = (Item.ItemType)Int32.Parse(node.Attributes["type"].Value);
            switch (type)
            {
                case Item.ItemType.Label:
                    item = Label.GetFromXML(form, node);
                    break;
                case Item.ItemType.Button:
                    item = Button.GetFromXML(form, node);
                    break;
                case Item.ItemType.TextEdit:
                    item = TextEdit.GetFromXML(form, node);
                    break;
                case Item.ItemType.ExtendedTextEdit:
                    item = ExtendedTextEdit.GetFromXML(form, node);
                    break;
                case Item.ItemType.Folder:
                    item = Folder.GetFromXML(form, node);
                    break;
                case Item.ItemType.Picture:
                    item = PictureBox.GetFromXML(form, node);
                    break;
                case Item.ItemType.Grid:
                    item = Grid.GetFromXML(form, node);
                    break;
                case Item.ItemType.Rectangle:
                    item = Rectangle.GetFromXML(form, node);
                    break;
                case Item.ItemType.ComboBox:
                    item = ComboBox.GetFromXml(form, node);
                    break;
                case Item.ItemType.CheckBox:
                    item = CheckBox.GetFromXml(form, node);
                    break;
                case Item.ItemType.OptionButton:
                    item = OptionButton.GetFromXml(form, node);
                    break;
                case Item.ItemType.LinkedButton:
                    item = BelreLio.UI.Components.LinkedButton.GetFromXml(form, node);
                    break;
                // Every value without a case ends here, whether it is an enum member not listed
                // above or a number outside the enum. Handlers for CouldNotCreateObjectException
                // or OperationNotAllowedException will not catch this plain Exception.
                default:
                    throw new Exception("Item type not found");
            }
            return item;
        }

        /// <summary>
        /// Returns a new ItemWeb bound to the given form.
        /// </summary>
        public IItem Item_GetInternal(bool memory, SAPbouiCOM.Item sapItem, Form form)
        {
            return new ItemWeb(form);
        }

        /// <summary>
        /// CreateNew methods pass false to the control constructor and GetFromXML methods pass
        /// true; what the flag means is decided in the control classes.
        /// </summary>
        public Label Label_CreateNew()
        {
            return new Label(false);
        }

        /// <summary>
        /// Behaves like the parameterless overload, with UniqueID set by the object initializer
        /// after the constructor has run.
        /// </summary>
        public Label Label_CreateNew(string uniqueId)
        {
            return new Label(false) { UniqueID = uniqueId };
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException when the id belongs to an item of another
        /// type, while a null entry passes through the cast as null. The other typed GetFromUID
        /// methods below behave the same way.
        /// </summary>
        public Label Label_GetFromUID(Form form, string uniqueId)
        {
            return (Label)form.Items[uniqueId];
        }

        public Label Label_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        /// <summary>
        /// Form is assigned before FromXml, so the label already has its owner when it reads the
        /// node. Every per-control GetFromXML method below follows this same order.
        /// </summary>
        public Label Label_GetFromXML(Form form, XmlNode node)
        {
            Label label = new Label(true);
            label.Form = form;
            label.FromXml(node);
            return label;
        }

        /// <summary>
        /// Each call returns a fresh LabelWeb with no link to a particular label.
        /// </summary>
        public ILabel Label_GetInternal(bool memory, SAPbouiCOM.StaticText sapLabel)
        {
            return new LabelWeb();
        }

        public Button Button_CreateNew()
        {
            return new Button(false);
        }

        public Button Button_CreateNew(string uniqueId)
        {
            return new Button(false) { UniqueID = uniqueId };
        }

        public Button Button_GetFromUID(Form form, string uniqueId)
        {
            return (Button)form.Items[uniqueId];
        }

        public Button Button_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public Button Button_GetFromXML(Form form, XmlNode node)
        {
            Button button = new Button(true);
            button.Form = form;
            button.FromXml(node);
            return button;
        }

        public IButton Button_GetInternal(bool memory, SAPbouiCOM.Button sapButton)
        {
            return new ButtonWeb();
        }

        public OptionButton OptionButton_CreateNew()
        {
            return new OptionButton(false);
        }

        public OptionButton OptionButton_CreateNew(string uniqueId)
        {
            return new OptionButton(false) { UniqueID = uniqueId };
        }

        public OptionButton OptionButton_GetFromUID(Form form, string uniqueId)
        {
            return (OptionButton)form.Items[uniqueId];
        }

        public OptionButton OptionButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public OptionButton OptionButton_GetFromXML(Form form, XmlNode node)
        {
            OptionButton optionButton = new OptionButton(true);
            optionButton.Form = form;
            optionButton.FromXml(node);
            return optionButton;
        }

        /// <summary>
        /// Unlike the label and button versions, this one ties the backing object to the
        /// OptionButton it serves.
        /// </summary>
        public IOptionButton OptionButton_GetInternal(OptionButton optionButton, SAPbouiCOM.OptionBtn sapOptionButton)
        {
            return new OptionButtonWeb(optionButton);
        }

        public TextEdit Text_CreateNew()
        {
            return new TextEdit(false);
        }

        public TextEdit Text_CreateNew(string uniqueId)
        {
            return new TextEdit(false) { UniqueID = uniqueId };
        }

        public TextEdit Text_GetFromUID(Form form, string uniqueId)
        {
            return (TextEdit)form.Items[uniqueId];
        }

        public TextEdit Text_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public TextEdit Text_GetFromXML(Form form, XmlNode node)
        {
            TextEdit textEdit = new TextEdit(true);
            textEdit.Form = form;
            textEdit.FromXml(node);
            return textEdit;
        }

        /// <summary>
        /// The backing TextWeb is tied to the TextEdit it serves.
        /// </summary>
        public ITextEdit Text_GetInternal(bool memory, TextEdit textEdit, SAPbouiCOM.EditText sapTextEdit)
        {
            return new TextWeb(textEdit);
        }

        public MenuItem MenuItem_CreateNew()
        {
            return new MenuItem(false);
        }

        public MenuItem MenuItem_CreateNew(string uniqueId)
        {
            return new MenuItem(false) { UniqueID = uniqueId };
        }

        /// <summary>
        /// Menu items come from MenuItemWeb's static registry rather than from a form, so an id is
        /// looked up across the items of every menu level.
        /// </summary>
        public MenuItem MenuItem_GetFromUID(string uniqueId)
        {
            return MenuItemWeb.MenuItemList[uniqueId];
        }

        /// <summary>
        /// This throws CouldNotCreateObjectException, not the OperationNotAllowedException used by
        /// the other SAP wrappers, so callers must catch that type here.
        /// </summary>
        public MenuItem MenuItem_GetFromSAPObject(SAPbouiCOM.MenuItem item)
        {
            throw new CouldNotCreateObjectException("Can not get SAP object in Web mode");
        }

        public IMenuItem MenuItem_GetInternal(bool memory, MenuItem menuItem, SAPbouiCOM.MenuItem sapMenuItem)
        {
            // Each call returns a fresh MenuItemWeb.
            return new MenuItemWeb();
        }



        public Menu Menu_GetFromSAPObject(SAPbouiCOM.Menus sapMenus, string parentUniqueId)
        {
            throw new OperationNotAllowedException("Can not get SAP object in Web mode");
        }

        /// <summary>
        /// Creates a Menu for the given parent id.
        /// </summary>
        public Menu Menu_CreateNew(string parentUniqueId)
        {
            return new Menu(parentUniqueId);
        }

        /// <summary>
        /// Builds the fixed main menu tree on first use and stores its root through the ref
        /// argument. Later calls that pass the same variable get the existing tree back rather than
        /// a second copy. The result is the root's SubMenus, not the root itself.
        /// </summary>
        public Menu Menu_GetMainMenu(ref MenuItem mainMenu)
        {
            // Only a null reference triggers the build; a non-null argument has its SubMenus
            // returned unchanged, whatever they hold.
            if (mainMenu == null)
            {
                // The tree has root f_main with three children: Modules, Data and Windows. Data
                // gets eleven record and row entries and Windows gets two. Ids are fixed strings,
                // and each label goes through LanguageManager.TranslateKey once, while the tree is
                // built.
                mainMenu = MenuItem.CreateNew("f_main");
                MenuItem menuItem = MenuItem.CreateNew("43520");
                menuItem.Value = LanguageManager.TranslateKey("Modules");
                mainMenu.SubMenus.AddMenuItem(menuItem); 
                MenuItem menuItem2 = MenuItem.CreateNew("1280");
                menuItem2.Value = LanguageManager.TranslateKey("Data");
                mainMenu.SubMenus.AddMenuItem(menuItem2);
                // The children of Data are added to menuItem2.SubMenus, not to the root, which is
                // what nests them one level down.
                MenuItem menuItem2_1 = MenuItem.CreateNew("519");
                menuItem2_1.Value = LanguageManager.TranslateKey("Print preview");
                menuItem2.SubMenus.AddMenuItem(menuItem2_1);
                MenuItem menuItem2_2 = MenuItem.CreateNew("1286");
                menuItem2_2.Value = LanguageManager.TranslateKey("Close");
                menuItem2.SubMenus.AddMenuItem(menuItem2_2);
                MenuItem menuItem2_3 = MenuItem.CreateNew("1281");
                menuItem2_3.Value = LanguageManager.TranslateKey("Find record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_3);
                MenuItem menuItem2_4 = MenuItem.CreateNew("1282");
                menuItem2_4.Value = LanguageManager.TranslateKey("Add record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_4);
                MenuItem menuItem2_5 = MenuItem.CreateNew("1290");
                menuItem2_5.Value = LanguageManager.TranslateKey("First record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_5);
                MenuItem menuItem2_6 = MenuItem.CreateNew("1288");
                menuItem2_6.Value = LanguageManager.TranslateKey("Next record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_6);
                MenuItem menuItem2_7 = MenuItem.CreateNew("1289");
                menuItem2_7.Value = LanguageManager.TranslateKey("Previous record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_7);
                 MenuItem menuItem2_8 = MenuItem.CreateNew("1291");
                menuItem2_8.Value = LanguageManager.TranslateKey("Last record");
                menuItem2.SubMenus.AddMenuItem(menuItem2_8);
                MenuItem menuItem2_9 = MenuItem.CreateNew("1292");
                menuItem2_9.Value = LanguageManager.TranslateKey("Add row");
                menuItem2.SubMenus.AddMenuItem(menuItem2_9); 
                MenuItem menuItem2_10 = MenuItem.CreateNew("1293");
                menuItem2_10.Value = LanguageManager.TranslateKey("Delete row");
                menuItem2.SubMenus.AddMenuItem(menuItem2_10);
                MenuItem menuItem2_11 = MenuItem.CreateNew("1299");
                menuItem2_11.Value = LanguageManager.TranslateKey("Close row");
                menuItem2.SubMenus.AddMenuItem(menuItem2_11);
                // Windows is added to the root again, back at the top level.
                MenuItem menuItem3 = MenuItem.CreateNew("1024");
                menuItem3.Value = LanguageManager.TranslateKey("Windows");
                mainMenu.SubMenus.AddMenuItem(menuItem3);
                MenuItem menuItem3_1 = MenuItem.CreateNew("1026");
                menuItem3_1.Value = LanguageManager.TranslateKey("Close all windows");
                menuItem3.SubMenus.AddMenuItem(menuItem3_1);
                MenuItem menuItem3_2 = MenuItem.CreateNew("526");
                menuItem3_2.Value = LanguageManager.TranslateKey("Close SAP");
                menuItem3.SubMenus.AddMenuItem(menuItem3_2);
            }
            return mainMenu.SubMenus;
        }

        /// <summary>
        /// Returns a MenuWeb bound to this menu and parent id.
        /// </summary>
        public IMenu Menu_GetInternal(Menu menu, SAPbouiCOM.Menus sapMenus, string thisParentUniqueId)
        {
            return new MenuWeb(menu, thisParentUniqueId);
        }

        /// <summary>
        /// Each new column wraps its own fresh System.Data.DataColumn, so no two columns created
        /// here share one.
        /// </summary>
        public DataColumn DataColumn_CreateNew()
        {
            return new DataColumn(new DataColumnWeb(new System.Data.DataColumn()));
        }

        public DataColumn DataColumn_CreateNew(string uniqueID)
        {
            return new DataColumn(new DataColumnWeb(new System.Data.DataColumn())) { UniqueID = uniqueID };
        }

        public DataColumn DataColumn_GetFromUID(DataTable dt, string colUniqueId)
        {
            return dt.Columns[colUniqueId];
        }

        public DataColumn DataColumn_GetFromSAPObject(SAPbouiCOM.DataColumn sapDataColumn)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        /// <summary>
        /// Wraps the supplied in-memory System.Data.DataColumn.
        /// </summary>
        public IDataColumn DataColumn_GetInternal(SAPbouiCOM.DataColumn sapDataColumn, System.Data.DataColumn memoryDataColumn)
        {
            return new DataColumnWeb(memoryDataColumn);
        }

        public DataTable DataTable_CreateNew(string uniqueId)
        {
            return new DataTable() { UniqueID = uniqueId };
        }

        public DataTable DataTable_CreateNew()
        {
            return new DataTable();
        }

        /// <summary>
        /// Data tables are found in the form's DataTables collection, not in Items.
        /// </summary>
        public DataTable DataTable_GetFromUID(Form form, string uniqueId)
        {
            return form.DataTables[uniqueId];
        }

        public DataTable DataTable_GetFromSAPObject(SAPbouiCOM.DataTable source)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        /// <summary>
        /// The backing DataTableWeb wraps the same DataTable it serves.
        /// </summary>
        public IDataTable DataTable_GetInternal(SAPbouiCOM.DataTable sapDataTable, DataTable dt)
        {
            return new DataTableWeb(dt);
        }

        public Grid Grid_CreateNew()
        {
            return new Grid(false);
        }

        public Grid Grid_CreateNew(string uniqueId)
        {
            return new Grid(false) { UniqueID = uniqueId };
        }

        public Grid Grid_GetFromUID(Form form, string uniqueId)
        {
            return (Grid)form.Items[uniqueId];
        }

        public Grid Grid_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public Grid Grid_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            Grid grid = new Grid(true);
            grid.Form = form;
            grid.FromXml(node);
            return grid;
        }

        public IGrid Grid_GetInternal(Grid grid, SAPbouiCOM.Grid sapGrid)
        {
            return new GridWeb(grid);
        }

        public ValidValue ValidValue_CreateNew()
        {
            return new ValidValue();
        }

        public ValidValue ValidValue_GetFromSAPObject(SAPbouiCOM.ValidValue sapVal)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        /// <summary>
        /// Takes no form and no flag: the value reads itself straight from the node.
        /// </summary>
        public ValidValue ValidValue_GetFromXml(XmlNode node)
        {
            ValidValue validValue = new ValidValue();
            validValue.FromXml(node);
            return validValue;
        }

        public IValidValue ValidValue_GetInternal(SAPbouiCOM.ValidValue sapVal)
        {
            return new ValidValueWeb();
        }

        public ValidValues ValidValues_CreateNew()
        {
            return new ValidValues();
        }

        public ValidValues ValidValues_GetFromSAPObject(SAPbouiCOM.ValidValues sapVal)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public IValidValues ValidValues_GetInternal(SAPbouiCOM.ValidValues sapVal)
        {
            return new ValidValuesWeb();
        }

        public DataBind DataBind_CreateNew()
        {
            return new DataBind();
        }

        public DataBind DataBind_CreateNew(string alias)
        {
            // Alias is set by the initializer after construction.
            return new DataBind() { Alias = alias};
        }

        public DataBind DataBind_GetFromSAPObject(SAPbouiCOM.DataBind dB)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public IDataBind DataBind_GetInternal(SAPbouiCOM.DataBind dB)
        {
            return new DataBindWeb();
        }

        public UserDatasource UserDatasource_CreateNew()
        {
            return new UserDatasource(false);
        }

        public UserDatasource UserDatasource_CreateNew(string uniqueId)
        {
            return new UserDatasource(false) { UniqueID = uniqueId };
        }

        public UserDatasource UserDatasource_GetFromUID(Form form, string uniqueId)
        {
            // User data sources are found in the form's UserDataSources collection, not in Items.
            return form.UserDataSources[uniqueId];
        }

        public UserDatasource UserDatasource_GetFromSAPObject(SAPbouiCOM.UserDataSource source)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public IUserDatasource UserDatasource_GetInternal(SAPbouiCOM.UserDataSource source)
        {
            return new UserDatasourceWeb();
        }

        public PictureBox PictureBox_CreateNew()
        {
            return new PictureBox(false);
        }

        public PictureBox PictureBox_CreateNew(string uniqueId)
        {
            return new PictureBox(false) { UniqueID = uniqueId };
        }

        public PictureBox PictureBox_GetFromUID(Form form, string uniqueId)
        {
            return (PictureBox)form.Items[uniqueId];
        }

        public PictureBox PictureBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public PictureBox PictureBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            PictureBox picture = new PictureBox(true);
            picture.Form = form;
            picture.FromXml(node);
            return picture;
        }

        public IPictureBox PictureBox_GetInternal(PictureBox pictureBox, SAPbouiCOM.PictureBox sapPictureBox)
        {
            // The backing PictureBoxWeb is tied to the picture box it serves.
            return new PictureBoxWeb(pictureBox);
        }

        public BelreLio.UI.Components.Rectangle Rectangle_CreateNew()
        {
            return new BelreLio.UI.Components.Rectangle(false);
        }

        public BelreLio.UI.Components.Rectangle Rectangle_CreateNew(string uniqueId)
        {
            return new BelreLio.UI.Components.Rectangle(false) { UniqueID = uniqueId };
        }

        public BelreLio.UI.Components.Rectangle Rectangle_GetFromUID(Form form, string uniqueId)
        {
            return (BelreLio.UI.Components.Rectangle)form.Items[uniqueId];
        }

        public BelreLio.UI.Components.Rectangle Rectangle_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public BelreLio.UI.Components.Rectangle Rectangle_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            // Rectangle follows the same construction order as the other XML loaders: flag true,
            // then owner, then FromXml.
            Rectangle rect = new Rectangle(true);
            rect.Form = form;
            rect.FromXml(node);
            return rect;
        }

        public ExtendedTextEdit ExtendedTextEdit_CreateNew()
        {
            return new ExtendedTextEdit(false);
        }

        public ExtendedTextEdit ExtendedTextEdit_CreateNew(string uniqueId)
        {
            return new ExtendedTextEdit(false) { UniqueID = uniqueId };
        }

        public ExtendedTextEdit ExtendedTextEdit_GetFromUID(Form form, string uniqueId)
        {
            return (ExtendedTextEdit)form.Items[uniqueId];
        }

        public ExtendedTextEdit ExtendedTextEdit_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public ExtendedTextEdit ExtendedTextEdit_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            ExtendedTextEdit edittext = new ExtendedTextEdit(true);
            edittext.Form = form;
            edittext.FromXml(node);
            return edittext;
        }

        public IExtendedTextEdit ExtendedTextEdit_GetInternal(SAPbouiCOM.EditText sapEditText)
        {
            // Returns a fresh ExtendedTextweb that is not tied to any control.
            return new ExtendedTextweb();
        }

        public Folder Folder_CreateNew()
        {
            return new Folder(false);
        }

        public Folder Folder_CreateNew(string uniqueId)
        {
            return new Folder(false) { UniqueID = uniqueId };
        }

        public Folder Folder_GetFromUID(Form form, string uniqueId)
        {
            return (Folder)form.Items[uniqueId];
        }

        public Folder Folder_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public Folder Folder_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            Folder folder = new Folder(true);
            folder.Form = form;
            folder.FromXml(node);
            return folder;
        }

        public IFolder Folder_GetInternal(Folder folder, SAPbouiCOM.Folder sapFolder)
        {
            // The backing FolderWeb is tied to the folder it serves.
            return new FolderWeb(folder);
        }

        public ComboBox ComboBox_CreateNew()
        {
            return new ComboBox(false);
        }

        public ComboBox ComboBox_CreateNew(string unqiueId)
        {
            return new ComboBox(false) { UniqueID = unqiueId };
        }

        public ComboBox ComboBox_GetFromUID(Form form, string uniqueId)
        {
            return (ComboBox)form.Items[uniqueId];
        }

        public ComboBox ComboBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public ComboBox ComboBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            ComboBox comboBox = new ComboBox(true);
            comboBox.Form = form;
            comboBox.FromXml(node);
            return comboBox;
        }

        public IComboBox ComboBox_GetInternal(ComboBox comboBox, SAPbouiCOM.ComboBox sapComboBox)
        {
            // The backing ComboBoxWeb is tied to the combo box it serves.
            return new ComboBoxWeb(comboBox);
        }

        public CheckBox CheckBox_CreateNew()
        {
            return new CheckBox(false);
        }

        public CheckBox CheckBox_CreateNew(string unqiueId)
        {
            return new CheckBox(false) { UniqueID = unqiueId };
        }

        public CheckBox CheckBox_GetFromUID(Form form, string uniqueId)
        {
            return (CheckBox)form.Items[uniqueId];
        }

        public CheckBox CheckBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public CheckBox CheckBox_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            CheckBox checkBox = new CheckBox(true);
            checkBox.Form = form;
            checkBox.FromXml(node);
            return checkBox;
        }

        public ICheckBox CheckBox_GetInternal(CheckBox checkBox, SAPbouiCOM.CheckBox sapCheckBox)
        {
            // The backing CheckBoxWeb is tied to the check box it serves.
            return new CheckBoxWeb(checkBox);
        }

        public LinkedButton LinkedButton_CreateNew()
        {
            return new LinkedButton(false);
        }

        public LinkedButton LinkedButton_CreateNew(string uniqueId)
        {
            return new LinkedButton(false) { UniqueID = uniqueId };
        }

        public LinkedButton LinkedButton_GetFromUID(Form form, string uniqueId)
        {
            return (LinkedButton)form.Items[uniqueId];
        }

        public LinkedButton LinkedButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            throw new OperationNotAllowedException("Can not get from SAP object in Web mode");
        }

        public LinkedButton LinkedButton_GetFromXML(Form form, System.Xml.XmlNode node)
        {
            // This is the last of the per-control XML loaders; it uses the same order as the
            // others, owner first and then FromXml.
            LinkedButton linkedButton = new LinkedButton(true);
            linkedButton.Form = form;
            linkedButton.FromXml(node);
            return linkedButton;
        }

        public ILinkedButton LinkedButton_GetInternal(SAPbouiCOM.LinkedButton sapLinkedButton)
        {
            // Returns a fresh LinkedButtonWeb that is not tied to any control.
            return new LinkedButtonWeb();
        }
    }
}
