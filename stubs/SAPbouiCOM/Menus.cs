// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the menu tree. Entries are added with
// batch XML (Application.LoadBatchActions); activating one raises the menu event.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>Numbers as the framework's MenuItem.MenuType.</summary>
    public enum BoMenuType
    {
        mt_STRING = 1,
        mt_POPUP = 2,
        mt_SEPERATOR = 3
    }

    /// <summary>The entries under one menu entry; the application's collection holds the top entries and finds any entry by id.</summary>
    public class Menus
    {
        private readonly Application application;
        private readonly MenuItem owner;
        private readonly List<MenuItem> items = new List<MenuItem>();

        internal Menus(Application application, MenuItem owner)
        {
            this.application = application;
            this.owner = owner;
        }

        public int Count { get { return items.Count; } }

        /// <summary>An entry by position, or by id anywhere below; null when there is none.</summary>
        public MenuItem Item(object Index)
        {
            if (!(Index is string)) return items.ElementAtOrDefault(Convert.ToInt32(Index));
            return Find((string)Index);
        }

        public bool Exists(string UniqueID)
        {
            return Find(UniqueID) != null;
        }

        public void RemoveEx(string UniqueID)
        {
            MenuItem item = Find(UniqueID);
            if (item == null) throw new ArgumentException("Menu - Not found " + UniqueID);
            item.Parent.items.Remove(item);
        }

        /// <summary>The entries as batch XML of the client.</summary>
        public string GetAsXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement app = doc.CreateElement("Application");
            doc.AppendChild(app);
            app.AppendChild(ToXml(doc));
            return doc.OuterXml;
        }

        internal XmlElement ToXml(XmlDocument doc)
        {
            XmlElement menus = doc.CreateElement("Menus");
            XmlElement action = doc.CreateElement("action");
            action.SetAttribute("type", "add");
            menus.AppendChild(action);
            foreach (MenuItem m in items)
            {
                XmlElement e = doc.CreateElement("menu");
                e.SetAttribute("Checked", m.Checked ? "1" : "0");
                e.SetAttribute("Enabled", m.Enabled ? "1" : "0");
                if (owner != null) e.SetAttribute("FatherUID", owner.UID);
                e.SetAttribute("Image", m.Image);
                e.SetAttribute("String", m.String);
                e.SetAttribute("Type", ((int)m.Type).ToString());
                e.SetAttribute("UniqueID", m.UID);
                if (m.SubMenus.Count > 0) e.AppendChild(m.SubMenus.ToXml(doc));
                action.AppendChild(e);
            }
            return menus;
        }

        internal MenuItem Add(string uid, int position)
        {
            if (application.Menus.Exists(uid)) throw new ArgumentException("Menu - Already exists " + uid);
            var item = new MenuItem(application, this, uid);
            items.Insert(position < 0 || position > items.Count ? items.Count : position, item);
            return item;
        }

        private MenuItem Find(string uid)
        {
            foreach (MenuItem m in items)
            {
                if (m.UID == uid) return m;
                MenuItem below = m.SubMenus.Find(uid);
                if (below != null) return below;
            }
            return null;
        }
    }

    public class MenuItem
    {
        internal MenuItem(Application application, Menus parent, string uid)
        {
            Parent = parent;
            UID = uid;
            SubMenus = new Menus(application, this);
            Enabled = true;
            String = "";
            Image = "";
        }

        internal Menus Parent { get; private set; }

        public string UID { get; private set; }
        public string String { get; set; }
        public BoMenuType Type { get; set; } = BoMenuType.mt_STRING;
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public string Image { get; set; }
        public Menus SubMenus { get; private set; }
    }
}
