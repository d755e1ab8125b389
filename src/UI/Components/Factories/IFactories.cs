/*
 * Declares one creation surface per component family, and the public static members of the
 * components forward to it, as DataTable.CreateNew, GetFromUID and GetFromSAPObject do. Many
 * families come as a set: CreateNew with or without a unique id, lookup by unique id on a form,
 * wrapping of a client object, reading from a form XML node, and a GetInternal method. The getters
 * return public wrappers, while GetInternal returns the internal object a wrapper forwards its
 * calls to, as DataTable does with IDataTable. DataTable calls GetInternal again whenever its
 * client table is replaced, so these methods are used after construction too.
 */
using System.Collections.Generic;
using System.Xml;

namespace BelreLio.UI.Components.Factories
{
    /// <summary>
    /// Builds the components and their internal objects for the current view: FactoriesSAP for the
    /// client, FactoriesWeb for the web front end. Global.Factories holds the one in use.
    /// </summary>
    interface IFactories
    {
        #region Form
        Form Form_GetFormFromUID(string uID);
        Form Form_GetFormFromType(string type, int count);
        Form Form_CreateNewForm(string typeEx, string uID);
        Form Form_GetFormFromXML(string xmlData);
        void Form_OpenByKey(string objectType, string key);
        List<Form> Form_GetAllForms();
        /// <summary>
        /// Besides the memory flag and the client form, this takes ready lists of items, groups,
        /// user and system data sources and data tables, so those components reach the internal
        /// form when it is built. IForm later serves items, data sources and data tables from
        /// CacheLists that its UpdateCache empties.
        /// </summary>
        IForm Form_GetInternal(bool memory, Form form, SAPbouiCOM.Form sapForm, List<Item> items, List<Group> groups, List<UserDatasource> userDatasources, List<SystemDatasource> systemDatasources, List<DataTable> dataTables);
        #endregion

        #region Item
        Item Item_GetFromUID(Form form, string uniqueId);
        Item Item_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        Item Item_GetItemFromXML(Form form, XmlNode node);
        /// <summary>
        /// The form comes in next to the client item, and IItem exposes a settable Form, so the
        /// internal item is tied to its form from the start.
        /// </summary>
        IItem Item_GetInternal(bool memory, SAPbouiCOM.Item sapItem, Form form);
        #endregion

        #region Label
        Label Label_CreateNew();
        Label Label_CreateNew(string uniqueId);
        Label Label_GetFromUID(Form form, string uniqueId);
        Label Label_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        Label Label_GetFromXML(Form form, XmlNode node);
        ILabel Label_GetInternal(bool memory, SAPbouiCOM.StaticText sapLabel);
        #endregion

        #region Button
        Button Button_CreateNew();
        Button Button_CreateNew(string uniqueId);
        Button Button_GetFromUID(Form form, string uniqueId);
        Button Button_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        Button Button_GetFromXML(Form form, XmlNode node);
        IButton Button_GetInternal(bool memory, SAPbouiCOM.Button sapButton);
        #endregion

        #region OptionButton
        OptionButton OptionButton_CreateNew();
        OptionButton OptionButton_CreateNew(string uniqueId);
        OptionButton OptionButton_GetFromUID(Form form, string uniqueId);
        OptionButton OptionButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        OptionButton OptionButton_GetFromXML(Form form, XmlNode node);
        /// <summary>
        /// Unlike Label and Button, this takes the wrapper itself instead of a memory flag, in the
        /// same way that DataTable passes this to DataTable_GetInternal, so the internal object is
        /// built knowing its wrapper. Text_GetInternal takes both the flag and the wrapper.
        /// </summary>
        IOptionButton OptionButton_GetInternal(OptionButton optionButton, SAPbouiCOM.OptionBtn sapOptionButton);
        #endregion

        #region Text
        TextEdit Text_CreateNew();
        TextEdit Text_CreateNew(string uniqueId);
        TextEdit Text_GetFromUID(Form form, string uniqueId);
        TextEdit Text_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        TextEdit Text_GetFromXML(Form form, XmlNode node);
        ITextEdit Text_GetInternal(bool memory, TextEdit textEdit, SAPbouiCOM.EditText sapTextEdit);
        #endregion

        #region MenuItem
        MenuItem MenuItem_CreateNew();
        MenuItem MenuItem_CreateNew(string uniqueId);
        MenuItem MenuItem_GetFromUID(string uniqueId);
        MenuItem MenuItem_GetFromSAPObject(SAPbouiCOM.MenuItem item);
        IMenuItem MenuItem_GetInternal(bool memory, MenuItem menuItem, SAPbouiCOM.MenuItem sapMenuItem);
        #endregion

        #region Menu
        /// <summary>
        /// Menus are reached through the unique id of their parent menu item, matching
        /// IMenu.ParentUniqueId, and not through a form. There is no lookup of a menu by its own
        /// unique id.
        /// </summary>
        Menu Menu_GetFromSAPObject(SAPbouiCOM.Menus sapMenus, string parentUniqueId);
        Menu Menu_CreateNew(string parentUniqueId);
        /// <summary>
        /// mainMenu is passed by ref, so the method can assign a menu item to the caller's variable
        /// as well as return the Menu, and the caller sees that assignment after the call.
        /// </summary>
        Menu Menu_GetMainMenu(ref MenuItem mainMenu);
        IMenu Menu_GetInternal(Menu menu, SAPbouiCOM.Menus sapMenus, string thisParentUniqueId);
        #endregion

        #region DataColumn
        DataColumn DataColumn_CreateNew();
        DataColumn DataColumn_CreateNew(string uniqueID);
        /// <summary>
        /// A column is looked up through its data table, not through a form.
        /// </summary>
        DataColumn DataColumn_GetFromUID(DataTable dt, string colUniqueId);
        DataColumn DataColumn_GetFromSAPObject(SAPbouiCOM.DataColumn sapDataColumn);
        /// <summary>
        /// Takes a client column and a System.Data.DataColumn side by side, so the same method can
        /// back an IDataColumn with either kind of column.
        /// </summary>
        IDataColumn DataColumn_GetInternal(SAPbouiCOM.DataColumn sapDataColumn, System.Data.DataColumn memoryDataColumn);
        #endregion

        #region DataTable
        DataTable DataTable_CreateNew(string uniqueId);
        DataTable DataTable_CreateNew();
        DataTable DataTable_GetFromUID(Form form, string uniqueId);
        DataTable DataTable_GetFromSAPObject(SAPbouiCOM.DataTable source);
        /// <summary>
        /// DataTable passes null here from its parameterless constructor, a client table from its
        /// other constructor, and the new client table from its SAPObject setter, each time with
        /// itself as dt. The result replaces the wrapper's whole internal table, and nothing the
        /// old one held is carried over by this call.
        /// </summary>
        IDataTable DataTable_GetInternal(SAPbouiCOM.DataTable sapDataTable, DataTable dt);
        #endregion

        #region Grid
        Grid Grid_CreateNew();
        Grid Grid_CreateNew(string uniqueId);
        Grid Grid_GetFromUID(Form form, string uniqueId);
        Grid Grid_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        Grid Grid_GetFromXML(Form form, XmlNode node);
        IGrid Grid_GetInternal(Grid grid, SAPbouiCOM.Grid sapGrid);
        #endregion

        #region Valid values
        ValidValue ValidValue_CreateNew();
        ValidValue ValidValue_GetFromSAPObject(SAPbouiCOM.ValidValue sapVal);
        /// <summary>
        /// Valid values and data binds are never looked up on a form. They are made new or wrapped
        /// from a client object, and only ValidValue can also be read from an XML node.
        /// </summary>
        ValidValue ValidValue_GetFromXml(XmlNode node);
        IValidValue ValidValue_GetInternal(SAPbouiCOM.ValidValue sapVal);
        ValidValues ValidValues_CreateNew();
        ValidValues ValidValues_GetFromSAPObject(SAPbouiCOM.ValidValues sapVal);
        IValidValues ValidValues_GetInternal(SAPbouiCOM.ValidValues sapVal);
        DataBind DataBind_CreateNew();
        DataBind DataBind_CreateNew(string alias);
        DataBind DataBind_GetFromSAPObject(SAPbouiCOM.DataBind dB);
        IDataBind DataBind_GetInternal(SAPbouiCOM.DataBind dB);
        #endregion

        #region User Datasource
        UserDatasource UserDatasource_CreateNew();
        UserDatasource UserDatasource_CreateNew(string uniqueId);
        UserDatasource UserDatasource_GetFromUID(Form form, string uniqueId);
        UserDatasource UserDatasource_GetFromSAPObject(SAPbouiCOM.UserDataSource source);
        IUserDatasource UserDatasource_GetInternal(SAPbouiCOM.UserDataSource source);
        #endregion

        #region PictureBox
        PictureBox PictureBox_CreateNew();
        PictureBox PictureBox_CreateNew(string uniqueId);
        PictureBox PictureBox_GetFromUID(Form form, string uniqueId);
        PictureBox PictureBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        PictureBox PictureBox_GetFromXML(Form form, XmlNode node);
        IPictureBox PictureBox_GetInternal(PictureBox pictureBox, SAPbouiCOM.PictureBox sapPictureBox);
        #endregion

        #region Rectangle
        Rectangle Rectangle_CreateNew();
        Rectangle Rectangle_CreateNew(string uniqueId);
        Rectangle Rectangle_GetFromUID(Form form, string uniqueId);
        Rectangle Rectangle_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        /// <summary>
        /// Rectangle has the usual creation and lookup members but no GetInternal, so nothing here
        /// builds an internal object for it.
        /// </summary>
        Rectangle Rectangle_GetFromXML(Form form, XmlNode node);
        #endregion

        #region ExtendedTextEdit
        ExtendedTextEdit ExtendedTextEdit_CreateNew();
        ExtendedTextEdit ExtendedTextEdit_CreateNew(string uniqueId);
        ExtendedTextEdit ExtendedTextEdit_GetFromUID(Form form, string uniqueId);
        ExtendedTextEdit ExtendedTextEdit_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        ExtendedTextEdit ExtendedTextEdit_GetFromXML(Form form, XmlNode node);
        /// <summary>
        /// Builds the internal object from the client edit text alone, with no wrapper and no
        /// memory flag.
        /// </summary>
        IExtendedTextEdit ExtendedTextEdit_GetInternal(SAPbouiCOM.EditText sapEditText);
        #endregion

        #region Folder
        Folder Folder_CreateNew();
        Folder Folder_CreateNew(string uniqueId);
        Folder Folder_GetFromUID(Form form, string uniqueId);
        Folder Folder_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        Folder Folder_GetFromXML(Form form, XmlNode node);
        IFolder Folder_GetInternal(Folder folder, SAPbouiCOM.Folder sapFolder);
        #endregion

        #region ComboBox
        ComboBox ComboBox_CreateNew();
        ComboBox ComboBox_CreateNew(string unqiueId);
        ComboBox ComboBox_GetFromUID(Form form, string uniqueId);
        ComboBox ComboBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        ComboBox ComboBox_GetFromXML(Form form, XmlNode node);
        IComboBox ComboBox_GetInternal(ComboBox comboBox, SAPbouiCOM.ComboBox sapComboBox);
        #endregion

        #region CheckBox
        CheckBox CheckBox_CreateNew();
        CheckBox CheckBox_CreateNew(string unqiueId);
        CheckBox CheckBox_GetFromUID(Form form, string uniqueId);
        CheckBox CheckBox_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        CheckBox CheckBox_GetFromXML(Form form, XmlNode node);
        ICheckBox CheckBox_GetInternal(CheckBox checkBox, SAPbouiCOM.CheckBox sapCheckBox);
        #endregion

        #region LinkedButton
        LinkedButton LinkedButton_CreateNew();
        LinkedButton LinkedButton_CreateNew(string uniqueId);
        LinkedButton LinkedButton_GetFromUID(Form form, string uniqueId);
        LinkedButton LinkedButton_GetFromSAPObject(Form form, SAPbouiCOM.Item item);
        LinkedButton LinkedButton_GetFromXML(Form form, XmlNode node);
        /// <summary>
        /// Like ExtendedTextEdit, this builds the internal object from the client object only.
        /// </summary>
        ILinkedButton LinkedButton_GetInternal(SAPbouiCOM.LinkedButton sapLinkedButton);
        #endregion
    }
}
