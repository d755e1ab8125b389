// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the reader of the client's batch XML
// (Application.LoadBatchActions, Forms.AddEx). It creates or updates forms with their data sources,
// items and groups, and adds menu entries, as the XML the framework writes describes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SAPbouiCOM
{
    internal static class BatchLoader
    {
        private static readonly Dictionary<Form, XmlElement> loadedXml = new Dictionary<Form, XmlElement>();

        internal static List<Form> Load(Application app, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            var forms = new List<Form>();
            var added = new List<Form>();
            foreach (XmlElement action in doc.SelectNodes("/Application/forms/action"))
            {
                foreach (XmlElement node in action.SelectNodes("form"))
                {
                    Form form = action.GetAttribute("type") == "update" ? app.Forms.Item(node.GetAttribute("uid")) : app.Forms.Create(Attr(node, "FormType", ""), node.GetAttribute("uid"), true);
                    LoadForm(form, node);
                    if (!loadedXml.ContainsKey(form)) loadedXml[form] = node;
                    else foreach (XmlNode part in node.ChildNodes) loadedXml[form].AppendChild(loadedXml[form].OwnerDocument.ImportNode(part, true));
                    forms.Add(form);
                    if (action.GetAttribute("type") != "update") added.Add(form);
                }
            }
            foreach (XmlElement action in doc.SelectNodes("/Application/Menus/action"))
            {
                LoadMenus(app, action, null);
            }
            // only a new form is loaded; an update changes a form that is already loaded
            foreach (Form form in added) app.Forms.Loaded(form);
            return forms;
        }

        /// <summary>
        /// The XML built here is the XML the form was loaded from, with only uid, FormType and
        /// title taken from the form as it stands now, so items, values and sizes changed in code
        /// after loading are not in it. The client's own Form.GetAsXML describes the form in its
        /// current state.
        /// </summary>
        internal static string ToXml(Form form)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement forms = doc.CreateElement("forms");
            doc.AppendChild(doc.CreateElement("Application")).AppendChild(forms);
            XmlElement action = doc.CreateElement("action");
            action.SetAttribute("type", "add");
            forms.AppendChild(action);
            XmlElement node = loadedXml.ContainsKey(form) ? (XmlElement)doc.ImportNode(loadedXml[form], true) : doc.CreateElement("form");
            node.SetAttribute("uid", form.UniqueID);
            node.SetAttribute("FormType", form.TypeEx);
            node.SetAttribute("title", form.Title);
            action.AppendChild(node);
            return doc.OuterXml;
        }

        private static void LoadForm(Form form, XmlElement node)
        {
            if (node.HasAttribute("title")) form.Title = node.GetAttribute("title");
            form.Left = Int(node, "left", form.Left);
            form.Top = Int(node, "top", form.Top);
            form.Width = Int(node, "width", form.Width);
            form.Height = Int(node, "height", form.Height);
            form.ClientWidth = Int(node, "client_width", form.ClientWidth);
            form.ClientHeight = Int(node, "client_height", form.ClientHeight);
            form.BorderStyle = (BoFormBorderStyle)Int(node, "BorderStyle", (int)form.BorderStyle);
            form.SupportedModes = Int(node, "SupportedModes", form.SupportedModes);
            form.AutoManaged = Int(node, "AutoManaged", form.AutoManaged ? 1 : 0) != 0;
            form.Visible = Int(node, "visible", form.Visible ? 1 : 0) != 0;
            form.PaneLevel = Int(node, "pane", form.PaneLevel);
            if (node.HasAttribute("default_button")) form.DefButton = node.GetAttribute("default_button");

            foreach (XmlElement ds in node.SelectNodes("datasources/dbdatasources/action/datasource"))
            {
                form.DataSources.DBDataSources.Add(ds.GetAttribute("tablename"));
            }
            foreach (XmlElement ds in node.SelectNodes("datasources/userdatasources/action/datasource"))
            {
                form.DataSources.UserDataSources.Add(ds.GetAttribute("uid"), (BoDataType)Int(ds, "type", (int)BoDataType.dt_SHORT_TEXT), Int(ds, "size", 0));
            }
            foreach (XmlElement dt in node.SelectNodes("datasources/datatables/action/datatable"))
            {
                DataTable table = form.DataSources.DataTables.Add(dt.GetAttribute("uid"));
                foreach (XmlElement col in dt.SelectNodes("columns/column"))
                {
                    table.Columns.Add(col.GetAttribute("uid"), (BoFieldsType)Int(col, "type", (int)BoFieldsType.ft_AlphaNumeric), Int(col, "maxlength", 0));
                }
                XmlNode query = dt.SelectSingleNode("query");
                if (query != null) table.ExecuteQuery(query.InnerText);
            }
            foreach (XmlElement i in node.SelectNodes("items/action[@type='add']/item"))
            {
                LoadItem(form, i);
            }
            foreach (XmlElement group in node.SelectNodes("items/action[@type='group']"))
            {
                XmlNodeList members = group.SelectNodes("item");
                for (int k = 1; k < members.Count; k++)
                {
                    object first = form.Items.Item(((XmlElement)members[0]).GetAttribute("uid")).Specific;
                    string uid = ((XmlElement)members[k]).GetAttribute("uid");
                    if (first is Folder) ((Folder)first).GroupWith(uid);
                    if (first is OptionBtn) ((OptionBtn)first).GroupWith(uid);
                }
            }
        }

        private static void LoadItem(Form form, XmlElement node)
        {
            Item item = form.Items.Add(node.GetAttribute("uid"), (BoFormItemTypes)Int(node, "type", 0));
            item.Left = Int(node, "left", 0);
            item.Top = Int(node, "top", 0);
            item.Width = Int(node, "width", 0);
            item.Height = Int(node, "height", 0);
            item.FromPane = Int(node, "from_pane", 0);
            item.ToPane = Int(node, "to_pane", 0);
            item.Visible = Int(node, "visible", 1) != 0;
            item.Enabled = Int(node, "enabled", 1) != 0;
            item.Description = Attr(node, "description", "");
            item.DisplayDesc = Int(node, "disp_desc", 0) != 0;
            item.LinkTo = Attr(node, "linkto", "");
            item.RightJustified = Int(node, "right_just", 0) != 0;
            item.AffectsFormMode = Int(node, "AffectsFormMode", 1) != 0;
            item.ForeColor = Int(node, "forecolor", -1);
            item.BackColor = Int(node, "backcolor", -1);
            item.TextStyle = Int(node, "text_style", 0);
            item.FontSize = Int(node, "font_size", 0);

            XmlElement specific = (XmlElement)node.SelectSingleNode("specific");
            if (specific == null) return;
            XmlElement bind = (XmlElement)specific.SelectSingleNode("databind");
            if (bind != null && item.Specific is BindableControl)
            {
                ((BindableControl)item.Specific).DataBind.SetBound(Int(bind, "databound", 0) != 0, bind.GetAttribute("alias"), bind.GetAttribute("table"));
            }
            string caption = Attr(specific, "caption", "");
            if (item.Specific is StaticText) ((StaticText)item.Specific).Caption = caption;
            if (item.Specific is Button)
            {
                ((Button)item.Specific).Caption = caption;
                ((Button)item.Specific).Image = Attr(specific, "image", "");
                ((Button)item.Specific).ChooseFromListUID = Attr(specific, "ChooseFromListUID", "");
            }
            if (item.Specific is EditText)
            {
                var edit = (EditText)item.Specific;
                edit.ChooseFromListUID = Attr(specific, "ChooseFromListUID", "");
                edit.ChooseFromListAlias = Attr(specific, "ChooseFromListAlias", "");
                edit.SuppressZeros = Int(specific, "supp_zeros", 0) != 0;
                edit.TabOrder = Int(specific, "TabOrder", 0);
            }
            if (item.Specific is ComboBox)
            {
                var combo = (ComboBox)item.Specific;
                combo.TabOrder = Int(specific, "TabOrder", 0);
                foreach (XmlElement v in specific.SelectNodes("ValidValues/action/ValidValue"))
                {
                    combo.ValidValues.Add(v.GetAttribute("value"), v.GetAttribute("description"));
                }
            }
            if (item.Specific is CheckBox)
            {
                var check = (CheckBox)item.Specific;
                check.Caption = caption;
                check.ValOn = Attr(specific, "val_on", check.ValOn);
                check.ValOff = Attr(specific, "val_off", check.ValOff);
            }
            if (item.Specific is OptionBtn)
            {
                var option = (OptionBtn)item.Specific;
                option.Caption = caption;
                option.ValOn = Attr(specific, "val_on", option.ValOn);
                option.ValOff = Attr(specific, "val_off", option.ValOff);
            }
            if (item.Specific is Folder)
            {
                var folder = (Folder)item.Specific;
                folder.Caption = caption;
                folder.ValOn = Attr(specific, "val_on", folder.ValOn);
                folder.ValOff = Attr(specific, "val_off", folder.ValOff);
                folder.Pane = Int(specific, "pane", 0);
            }
            if (item.Specific is LinkedButton)
            {
                var link = (LinkedButton)item.Specific;
                link.LinkedObject = (BoLinkedObject)Int(specific, "linkedObject", (int)BoLinkedObject.lf_None);
                link.LinkedObjectType = Attr(specific, "LinkedObjectType", "");
            }
            if (item.Specific is PictureBox) ((PictureBox)item.Specific).Picture = Attr(specific, "picture", "");
            if (item.Specific is Matrix)
            {
                foreach (XmlElement c in specific.SelectNodes("columns/action/column"))
                {
                    Column column = ((Matrix)item.Specific).AddColumn(c.GetAttribute("uid"), (BoFormItemTypes)Int(c, "type", (int)BoFormItemTypes.it_EDIT));
                    column.TitleObject.Caption = Attr(c, "title", column.UniqueID);
                    column.Description = Attr(c, "description", "");
                    column.Editable = Int(c, "editable", 1) != 0;
                    column.Visible = Int(c, "visible", 1) != 0;
                    column.Width = Int(c, "width", column.Width);
                    column.ValOn = Attr(c, "val_on", column.ValOn);
                    column.ValOff = Attr(c, "val_off", column.ValOff);
                    XmlElement columnBind = (XmlElement)c.SelectSingleNode("databind");
                    if (columnBind != null) column.DataBind.SetBound(Int(columnBind, "databound", 0) != 0, columnBind.GetAttribute("alias"), columnBind.GetAttribute("table"));
                    foreach (XmlElement v in c.SelectNodes("ValidValues/action/ValidValue")) column.ValidValues.Add(v.GetAttribute("value"), v.GetAttribute("description"));
                }
            }
            if (item.Specific is Grid)
            {
                var grid = (Grid)item.Specific;
                grid.SelectionMode = (BoMatrixSelect)Int(specific, "SelectionMode", (int)grid.SelectionMode);
                grid.CollapseLevel = Int(specific, "CollapseLevel", 0);
                string table = Attr(specific, "DataTable", "");
                if (table != "") grid.DataTable = form.DataSources.DataTables.Item(table);
            }
        }

        private static void LoadMenus(Application app, XmlElement action, MenuItem father)
        {
            foreach (XmlElement node in action.SelectNodes("menu"))
            {
                string uid = node.GetAttribute("UniqueID");
                Menus parent = father != null ? father.SubMenus
                    : node.HasAttribute("FatherUID") ? app.Menus.Item(node.GetAttribute("FatherUID")).SubMenus : app.Menus;
                MenuItem item;
                if (action.GetAttribute("type") == "remove")
                {
                    app.Menus.RemoveEx(uid);
                    continue;
                }
                item = action.GetAttribute("type") == "update" ? app.Menus.Item(uid) : parent.Add(uid, Int(node, "Position", -1));
                item.String = Attr(node, "String", item.String);
                item.Image = Attr(node, "Image", item.Image);
                item.Type = (BoMenuType)Int(node, "Type", (int)item.Type);
                item.Enabled = Int(node, "Enabled", 1) != 0;
                item.Checked = Int(node, "Checked", 0) != 0;
                foreach (XmlElement sub in node.SelectNodes("Menus/action"))
                {
                    LoadMenus(app, sub, item);
                }
            }
        }

        private static string Attr(XmlElement e, string name, string fallback)
        {
            return e.HasAttribute(name) ? e.GetAttribute(name) : fallback;
        }

        private static int Int(XmlElement e, string name, int fallback)
        {
            int v;
            return e.HasAttribute(name) && int.TryParse(e.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }
    }
}
