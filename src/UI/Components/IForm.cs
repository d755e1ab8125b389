using System.Collections.Generic;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind Form. Items, data sources and data tables are served from caches
    /// that UpdateCache empties.
    /// </summary>
    interface IForm
    {
        string ActiveItem { get; set; }
        bool AutoManaged { get; set; }
        Form.FormBorderStyle BorderStyle { get; set; }
        int ClientHeight { get; set; }
        int ClientWidth { get; set; }
        void Close();
        bool ContainsItem(string itemUID);
        DataBrowser DataBrowser { get; }
        CacheList<string, DataTable> DataTables { get; }
        string DefButton { get; set; }
        void EnableMenu(string menuUID, bool enableFlag);
        void Freeze(bool newVal);
        string GetAsXML();
        List<Group> Groups { get; }
        int Height { get; set; }
        bool IsSystem { get; }
        CacheList<string, Item> Items { get; }
        int Left { get; set; }
        /// <summary>
        /// Loads the form and returns whether it is loaded now; alreadyLoaded is the state before.
        /// </summary>
        bool Load(bool alreadyLoaded);
        Menu Menu { get; set; }
        bool Modal { get; }
        ModeComponent.FormModes Mode { get; set; }
        int PaneLevel { get; set; }
        void ResetMenuStatus();
        void SaveToXml(string path);
        void Select();
        bool Selected { get; }
        Form.FormStateEnum State { get; set; }
        Form.AutoFormMode SupportedModes { get; set; }
        CacheList<string, SystemDatasource> SystemDataSources { get; }
        int Top { get; set; }
        string Type { get; set; }
        int TypeCount { get; }
        Form UDFForm { get; }
        string UniqueID { get; set; }
        void Update();
        /// <summary>
        /// Empties the item, data source and data table caches
        /// </summary>
        void UpdateCache();
        CacheList<string, UserDatasource> UserDataSources { get; }
        string Value { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
    }
}
