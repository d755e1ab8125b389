/*
 * Each test connects a WebConnector as a web front end. It builds forms in the WEB view and drives
 * them through the connector's calls. GetGUIXml returns the open forms, menus, popups and status
 * message as sapb1 XML, and popups and status messages appear in only one call. PostGuiChangesBack
 * applies posted form state, pane levels and item values. Further calls select forms, folders and
 * items, close forms, raise item and menu events, and list, load and end plugins. Plugins are
 * compiled at test time into a temporary directory. Every test ends in finally with
 * Client.Restore, after closing its forms.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.Dialogs;
using Xunit;
using FormModes = BelreLio.UI.Components.ModeComponent.FormModes;

namespace BelreLio.Tests
{
    /// <summary>
    /// The calls a web front end makes on WebConnector after connecting, with forms built in the
    /// WEB view.
    /// </summary>
    public class WebConnectorTests
    {
        /// <summary>
        /// Logs on with language, working directory, user, password, server, company database and
        /// database user, and fails the test unless the result is OK.
        /// </summary>
        private static WebConnector Connect()
        {
            var app = Client.App;
            var web = new WebConnector();
            Assert.Equal((int)WebConnector.ConnectResult.OK, web.Connect("en", Environment.CurrentDirectory, "manager", "manager", "127.0.0.1", "BELRELIO", "postgres", "", false));
            return web;
        }

        /// <summary>
        /// Closes only forms whose uids are listed. Uids already closed are skipped, so finally
        /// blocks can call it whatever happened before.
        /// </summary>
        private static void CloseWebForms(params string[] uids)
        {
            foreach (Form f in Form.GetAllForms().Where(f => uids.Contains(f.UniqueID))) f.Close();
        }

        [Fact]
        public void WebFrontEndReadsTheConnectedUserAndCompany()
        {
            try
            {
                WebConnector web = Connect();
                Assert.Equal("manager", web.GetUsername());
                Assert.Equal("Belrelio Demo AG", web.GetCompanyName());

                // After Disconnect the company is no longer connected, and the name reads as
                // empty.
                web.Disconnect();
                Assert.False(B1Connector.GetB1Connector().Company.Connected);
                Assert.Equal("", web.GetCompanyName());
            }
            finally
            {
                Client.Restore();
            }
        }

        [Fact]
        public void GuiXmlShowsTheOpenFormsTheMenusAndThePopupsOnce()
        {
            try
            {
                WebConnector web = Connect();
                Form form = Form.CreateNewForm("WCT_Gui", "WCT_G1");
                form.Value = "Orders";
                form.Load();
                // The URL is reported as a popup of type Link.
                BrowserPopupWindow.OpenUrl("http://127.0.0.1/report");

                var doc = new XmlDocument();
                doc.LoadXml(web.GetGUIXml());
                // The form's Value appears as its value attribute. Menu 43520 is part of the
                // menus.
                Assert.Equal("Orders", ((XmlElement)doc.SelectSingleNode("sapb1/forms/form[@uid='WCT_G1']")).GetAttribute("value"));
                Assert.NotNull(doc.SelectSingleNode("sapb1/menus/menu[@uid='43520']"));
                Assert.Equal("Link", ((XmlElement)doc.SelectSingleNode("sapb1/popups/popup")).GetAttribute("type"));

                form.AddItem(TextEdit.CreateNew("WCT_GTXT"));
                // A later call shows the new item, and the popup is not reported again.
                doc.LoadXml(web.GetGUIXml());
                Assert.NotNull(doc.SelectSingleNode("sapb1/forms/form[@uid='WCT_G1']/items/item[@uid='WCT_GTXT']"));
                Assert.Null(doc.SelectSingleNode("sapb1/popups/popup"));

                // In the SAP view the GUI XML is an empty sapb1 element.
                Global.View = Global.ViewState.SAP;
                Assert.Equal("<sapb1></sapb1>", web.GetGUIXml());
            }
            finally
            {
                Global.View = Global.ViewState.WEB;
                CloseWebForms("WCT_G1");
                Client.Restore();
            }
        }

        [Fact]
        public void StatusMessageOfTheWebViewReachesTheFrontEndOnce()
        {
            try
            {
                WebConnector web = Connect();
                Messaging.StatusBar.WriteWarning("Check the dates");
                var doc = new XmlDocument();
                // A warning shows up once with type Warning. The next call has no status element,
                // and a plain Write shows type Normal.
                doc.LoadXml(web.GetGUIXml());
                var status = (XmlElement)doc.SelectSingleNode("sapb1/statusbar");
                Assert.Equal("Check the dates", status.GetAttribute("value"));
                Assert.Equal("Warning", status.GetAttribute("type"));

                doc.LoadXml(web.GetGUIXml());
                Assert.Null(doc.SelectSingleNode("sapb1/statusbar"));
                Messaging.StatusBar.Write("Ready");
                doc.LoadXml(web.GetGUIXml());
                Assert.Equal("Normal", ((XmlElement)doc.SelectSingleNode("sapb1/statusbar")).GetAttribute("type"));
            }
            finally
            {
                Client.Restore();
            }
        }

        [Fact]
        public void PostedChangesReachTheItemsAndPutTheFormInUpdateMode()
        {
            try
            {
                WebConnector web = Connect();
                Form form = Form.CreateNewForm("WCT_Post", "WCT_P1");
                form.Load();
                TextEdit text = TextEdit.CreateNew("WCT_TXT");
                CheckBox check = CheckBox.CreateNew("WCT_CHK");
                Grid grid = Grid.CreateNew("WCT_GRD");
                form.AddItem(text);
                form.AddItem(check);
                form.AddItem(grid);
                grid.ExecuteQuery("SELECT \"CardCode\" AS \"code\", \"CardName\" AS \"name\" FROM \"OCRD\" WHERE \"CardCode\" = 'C0001'");
                text.Value = "old";
                form.Mode = FormModes.OK;

                // state 2 maximizes the form and panelevel 3 sets its pane. The grid cell and row
                // selection are taken over. Posting the text's current value "old" changes
                // nothing, so the form stays in OK mode.
                web.PostGuiChangesBack("<form uid=\"WCT_P1\" state=\"2\" panelevel=\"3\">"
                    + "<item uid=\"WCT_GRD\" type=\"Grid\"><rows><row index=\"0\" selected=\"true\"><cells><cell uid=\"name\" value=\"Muster AG Bern\"/></cells></row></rows></item>"
                    + "<item uid=\"WCT_TXT\" value=\"old\"/></form>");
                Assert.Equal(Form.FormStateEnum.Maximized, form.State);
                Assert.Equal(3, form.PaneLevel);
                Assert.Equal("Muster AG Bern", grid.GetValue("name", 0));
                Assert.True(grid.Rows.IsSelected(0));
                Assert.Equal(FormModes.OK, form.Mode);

                // A checkbox change and a new text value switch the form to UPDATE. A second entry
                // for WCT_TXT does not override the first one, so the text reads "new", not
                // "lost".
                web.PostGuiChangesBack("<form uid=\"WCT_P1\"><item uid=\"WCT_CHK\" type=\"CheckBox\" checked=\"true\"/>"
                    + "<item uid=\"WCT_TXT\" value=\"new\"/><item uid=\"WCT_GRD\" value=\"x\"/><item uid=\"WCT_TXT\" value=\"lost\"/></form>");
                Assert.True(check.Checked);
                Assert.Equal(FormModes.UPDATE, form.Mode);
                Assert.Equal("new", text.Value);
            }
            finally
            {
                CloseWebForms("WCT_P1");
                Client.Restore();
            }
        }

        [Fact]
        public void FrontEndSelectsFormsFoldersAndItemsAndClosesForms()
        {
            try
            {
                WebConnector web = Connect();
                Form first = Form.CreateNewForm("WCT_Sel", "WCT_S1");
                first.Load();
                Folder folder = Folder.CreateNew("WCT_FLD");
                folder.Pane = 4;
                first.AddItem(folder);
                Form second = Form.CreateNewForm("WCT_Sel", "WCT_S2");
                second.Load();

                web.SelectForm("WCT_S2");
                // An unknown form uid is ignored and the selection stays on WCT_S2.
                web.SelectForm("WCT_NONE");
                Assert.Equal("WCT_S2", web.GetSelectedForm());
                // Activating an item also selects its form.
                web.SetItemActive("WCT_S1", "WCT_FLD");
                Assert.Equal("WCT_S1", web.GetSelectedForm());
                Assert.Equal("WCT_FLD", first.ActiveItem);
                // Selecting the folder sets the form's pane level to the folder's Pane, 4.
                web.SelectFolder("WCT_S1", "WCT_FLD");
                Assert.Equal(4, first.PaneLevel);

                web.CloseForm("WCT_S1");
                Assert.Equal(new[] { "WCT_S2" }, Form.GetAllForms().Select(f => f.UniqueID).Where(u => u.StartsWith("WCT_S")));
                // With WCT_S1 closed, the call with an empty uid closes WCT_S2.
                web.CloseForm("");
                Assert.DoesNotContain(Form.GetAllForms(), f => f.UniqueID == "WCT_S2");
            }
            finally
            {
                CloseWebForms("WCT_S1", "WCT_S2");
                Client.Restore();
            }
        }

        [Fact]
        public void ItemAndMenuEventsFromTheFrontEndReachTheirHandlers()
        {
            var log = new List<string>();
            try
            {
                WebConnector web = Connect();
                Form form = Form.CreateNewForm("WCT_Evt", "WCT_E1");
                form.Load();
                Button button = Button.CreateNew("WCT_GO");
                form.AddItem(button);
                // In ADD mode the button has handlers before and after the action. In OK mode a
                // handler before the action sets ExecuteSAPAction to false.
                button.AddHandler_ItemPressed(FormModes.ADD, e => log.Add("add pressed " + e.BeforeAction), e => log.Add("add pressed " + e.BeforeAction));
                button.AddHandler_ItemPressed(FormModes.OK, e => { log.Add("ok pressed"); e.ExecuteSAPAction = false; });
                MenuItem entry = MenuItem.CreateNew("WCT_MNU");
                entry.Value = "Orders";
                Menu.MainMenu.MenuItems["43520"].SubMenus.AddMenuItem(entry);
                entry.AddHandler_Click(e => log.Add("menu " + e.BeforeAction), e => log.Add("menu " + e.BeforeAction));

                form.Mode = FormModes.ADD;
                // Both ADD handlers run, before then after, and the call returns true. In OK mode
                // the cancelling handler makes it return false, and no handler after the action
                // runs.
                Assert.True(web.ExecuteItemEvent("WCT_Evt", "WCT_E1", "WCT_GO", "", -1, (int)SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, false));
                form.Mode = FormModes.OK;
                Assert.False(web.ExecuteItemEvent("WCT_Evt", "WCT_E1", "WCT_GO", "", -1, (int)SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, false));
                // An unknown form uid returns false and runs no handler.
                Assert.False(web.ExecuteItemEvent("WCT_Evt", "WCT_NONE", "WCT_GO", "", -1, (int)SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, false));
                // The menu click runs both handlers and returns true.
                Assert.True(web.CreateMenuEvent("WCT_MNU"));

                Assert.Equal(new[] { "add pressed True", "add pressed False", "ok pressed", "menu True", "menu False" }, log);
            }
            finally
            {
                CloseWebForms("WCT_E1");
                Client.Restore();
            }
        }

        /// <summary>
        /// Source compiled at test time. WctPlugin implements IModule and IWebModule and records
        /// each call in a static list. Install throws, CreateMenu adds menu WCT_PMNU under 43520,
        /// Run opens form WCT_PF, and Terminate closes it. WctNotAModule implements only
        /// IWebModule.
        /// </summary>
        private const string PluginSource = @"
using System.Collections.Generic;
using BelreLio;
using BelreLio.UI.Components;
public class WctPlugin : IModule, IWebModule
{
    public static List<string> Calls = new List<string>();
    public string ModuleGuid { get { return ""WCT-PLUGIN""; } }
    public void PreInstall() { Calls.Add(""PreInstall""); }
    public void Install() { Calls.Add(""Install""); throw new System.InvalidOperationException(""no tables""); }
    public void CreateMenu(object menu)
    {
        Calls.Add(""CreateMenu "" + (menu == null));
        MenuItem entry = MenuItem.CreateNew(""WCT_PMNU"");
        entry.Value = ""Plugin"";
        Menu.MainMenu.MenuItems[""43520""].SubMenus.AddMenuItem(entry);
    }
    public void Run() { Calls.Add(""Run""); Form.CreateNewForm(""WCT_Plugin"", ""WCT_PF"").Load(); }
    public void Terminate() { Calls.Add(""Terminate""); Form.GetFormFromUID(""WCT_PF"").Close(); }
}
public class WctNotAModule : IWebModule { }";

        [Fact]
        public void PluginBuiltForTheTestIsListedLoadedAndTerminated()
        {
            // A fresh directory per run, so only this run's assemblies are found.
            string dir = Path.Combine(Path.GetTempPath(), "wct-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The current directory is restored in finally, so later tests resolve relative paths
            // as before.
            string cwd = Environment.CurrentDirectory;
            try
            {
                // The plugin is compiled against System.dll and the assembly that defines IModule.
                var options = new CompilerParameters(new[] { "System.dll", typeof(IModule).Assembly.Location }, Path.Combine(dir, "WctPlugin.dll"));
                CompilerResults built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, PluginSource);
                Assert.Empty(built.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
                // A file with a .dll name that is not an assembly. The plugin list below still
                // holds only WCT-PLUGIN.
                File.WriteAllText(Path.Combine(dir, "Broken.dll"), "not an assembly");

                WebConnector web = Connect();
                Assert.Equal(new[] { "WCT-PLUGIN" }, web.GetPluginList(dir));
                // Loading a guid that is not listed throws.
                Assert.Throws<Exception>(() => web.LoadPlugin("WCT-OTHER"));
                var doc = new XmlDocument();
                doc.LoadXml(web.GetGUIXml());
                Assert.Null(doc.SelectSingleNode("//menu[@uid='WCT_PMNU']"));
                // Loading runs PreInstall, Install, CreateMenu with a null menu and Run. Install
                // throws, yet the menu and form still appear.
                web.LoadPlugin("WCT-PLUGIN");
                doc.LoadXml(web.GetGUIXml());
                Assert.NotNull(doc.SelectSingleNode("sapb1/forms/form[@uid='WCT_PF']"));
                Assert.Equal("Plugin", ((XmlElement)doc.SelectSingleNode("sapb1/menus/menu[@uid='43520']/menu[@uid='WCT_PMNU']")).GetAttribute("value"));

                // Disconnect terminates the plugin, which closes its form.
                web.Disconnect();
                Assert.DoesNotContain(Form.GetAllForms(), f => f.UniqueID == "WCT_PF");
                // The plugin's type exists only in the compiled assembly, so its Calls list is
                // read by reflection through web.plugins.
                var calls = (List<string>)web.plugins["WCT-PLUGIN"].GetType().GetField("Calls").GetValue(null);
                Assert.Equal(new[] { "PreInstall", "Install", "CreateMenu True", "Run", "Terminate" }, calls);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                CloseWebForms("WCT_PF");
                Client.Restore();
                Directory.Delete(dir, true);
            }
        }
    }
}
