// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the connection, the application with
// its forms, menus, status bar and desktop, and its events. It holds the client's state in memory; the
// actions that raise events in the client (clicks, menu activation, closing a form, ...) raise them here,
// before and after the action. Data tables and DB data sources query the company database through the
// DI company.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public delegate void ApplicationItemEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
    public delegate void ApplicationMenuEventHandler(ref MenuEvent pVal, out bool BubbleEvent);
    public delegate void ApplicationRightClickEventHandler(ref ContextMenuInfo eventInfo, out bool BubbleEvent);
    public delegate void ApplicationFormDataEventHandler(ref BusinessObjectInfo BusinessObjectInfo, out bool BubbleEvent);
    public delegate void ApplicationAppEventHandler(BoAppEventTypes EventType);
    public delegate void ApplicationPrintEventHandler(ref PrintEventInfo eventInfo, out bool BubbleEvent);
    public delegate void ApplicationProgressBarEventHandler(ref ProgressBarEvent pVal, out bool BubbleEvent);
    public delegate void ApplicationReportDataEventHandler(ref ReportDataInfo eventInfo, out bool BubbleEvent);
    public delegate void ApplicationStatusBarEventHandler(string Text, BoStatusBarMessageType messageType);

    /// <summary>
    /// Connects an add-on to the running client. The connection string names the stand-in company as
    /// key=value pairs: Server, CompanyDB, UserName, Password, DbUserName, DbPassword; Language, a number
    /// of BoLanguages, is the language the client runs in (English when not given).
    /// </summary>
    public class SboGuiApi
    {
        private Application application;

        public void Connect(string connectionString)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) settings[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            application = new Application(Login(settings), Login(settings));
            string language;
            if (settings.TryGetValue("Language", out language)) application.Language = (BoLanguages)int.Parse(language);
        }

        /// <summary>A DI company logged on to the company the settings name.</summary>
        private static SAPbobsCOM.Company Login(Dictionary<string, string> settings)
        {
            var company = new SAPbobsCOM.Company();
            string value;
            if (settings.TryGetValue("Server", out value)) company.Server = value;
            if (settings.TryGetValue("CompanyDB", out value)) company.CompanyDB = value;
            if (settings.TryGetValue("UserName", out value)) company.UserName = value;
            if (settings.TryGetValue("Password", out value)) company.Password = value;
            if (settings.TryGetValue("DbUserName", out value)) company.DbUserName = value;
            if (settings.TryGetValue("DbPassword", out value)) company.DbPassword = value;
            if (company.Connect() != 0)
            {
                throw new InvalidOperationException("Connection to the client failed: " + company.GetLastErrorDescription());
            }
            return company;
        }

        public Application GetApplication()
        {
            if (application == null) throw new InvalidOperationException("Not connected");
            return application;
        }
    }

    public class Application
    {
        /// <summary>The record-browsing entries under Data: first, previous, next and last record.</summary>
        private static readonly string[] browseMenus = { "1290", "1289", "1288", "1291" };

        private readonly List<string> sentKeys = new List<string>();

        /// <summary>The client runs its own queries on its own connection; the add-on gets another company.</summary>
        internal Application(SAPbobsCOM.Company database, SAPbobsCOM.Company company)
        {
            Database = database;
            Company = new Company(company);
            Forms = new Forms(this);
            Menus = new Menus(this, null);
            // the client's own top menus, under which add-ons add their entries
            Menus.Add("43520", -1).String = "Modules";
            Menus.Add("1280", -1).String = "Data";
            string[] browseNames = { "First record", "Previous record", "Next record", "Last record" };
            for (int i = 0; i < browseMenus.Length; i++) Menus.Item("1280").SubMenus.Add(browseMenus[i], -1).String = browseNames[i];
            // the entry that F1 activates: help on the active form
            Menus.Add("275", -1).String = "Help";
            StatusBar = new StatusBar(this);
            Desktop = new Desktop();
        }

        public event ApplicationItemEventHandler ItemEvent;
        public event ApplicationMenuEventHandler MenuEvent;
        public event ApplicationRightClickEventHandler RightClickEvent;
        public event ApplicationFormDataEventHandler FormDataEvent;
        public event ApplicationAppEventHandler AppEvent;
        public event ApplicationPrintEventHandler PrintEvent;
        public event ApplicationProgressBarEventHandler ProgressBarEvent;
        public event ApplicationReportDataEventHandler ReportDataEvent;
        public event ApplicationStatusBarEventHandler StatusBarEvent;

        public Company Company { get; private set; }
        internal SAPbobsCOM.Company Database { get; private set; }
        public Forms Forms { get; private set; }
        public Menus Menus { get; private set; }
        public StatusBar StatusBar { get; private set; }
        public Desktop Desktop { get; private set; }
        private BoLanguages language = BoLanguages.ln_English;

        /// <summary>The client's language; the user changing it raises the application event aet_LanguageChanged.</summary>
        public BoLanguages Language
        {
            get { return language; }
            set
            {
                if (value == language) return;
                language = value;
                if (AppEvent != null) AppEvent(BoAppEventTypes.aet_LanguageChanged);
            }
        }

        /// <summary>The height in pixels of the client's font.</summary>
        public int FontHeight { get; set; } = 12;

        /// <summary>The keys sent to the client, in order.</summary>
        public IList<string> SentKeys { get { return sentKeys.AsReadOnly(); } }

        /// <summary>What the last message box showed.</summary>
        public string LastMessage { get; private set; }

        /// <summary>The button a message box answers with; 0 (the default) answers with its default button.</summary>
        public int MessageBoxAnswer { get; set; }

        /// <summary>Runs the client's batch XML: adds or updates forms and menus.</summary>
        public void LoadBatchActions(ref string Actions)
        {
            BatchLoader.Load(this, Actions);
        }

        public void LoadBatchActions(string Actions)
        {
            LoadBatchActions(ref Actions);
        }

        public object CreateObject(BoCreatableObjectType Type)
        {
            switch (Type)
            {
                case BoCreatableObjectType.cot_FormCreationParams: return new FormCreationParams();
                default: throw new ArgumentException("Object type " + Type + " is not available");
            }
        }

        /// <summary>Shows a message; the answer is the button chosen (1 to 3).</summary>
        public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
        {
            LastMessage = Text;
            return MessageBoxAnswer != 0 ? MessageBoxAnswer : DefaultBtn;
        }

        public void SendKeys(string Keys)
        {
            sentKeys.Add(Keys);
        }

        /// <summary>
        /// Activates a menu entry as the user would: the menu event runs before and after; a record-browsing
        /// entry shows another record on the active form.
        /// </summary>
        public void ActivateMenuItem(string MenuUID)
        {
            MenuItem item = Menus.Item(MenuUID);
            if (item == null) throw new ArgumentException("Menu " + MenuUID + " not found");
            if (!RaiseMenuEvent(MenuUID, true)) return;
            int browse = Array.IndexOf(browseMenus, MenuUID);
            if (browse >= 0) Forms.ActiveForm.Browse(browse);
            RaiseMenuEvent(MenuUID, false);
        }

        /// <summary>Opens the form of an object type showing the record with the given key.</summary>
        public void OpenForm(BoFormObjectEnum FormType, string ObjectKey, string KeyValue)
        {
            string type = ((int)FormType).ToString();
            Form form = Forms.Create(type, "F_" + type + "_" + (Forms.Count + 1), true);
            form.Title = KeyValue;
            Forms.Loaded(form);
        }

        internal bool RaiseItemEvent(ItemEvent e)
        {
            bool bubble = true;
            if (ItemEvent != null)
            {
                foreach (ApplicationItemEventHandler h in ItemEvent.GetInvocationList())
                {
                    bool b;
                    h(e.FormUID, ref e, out b);
                    bubble &= b;
                }
            }
            return bubble;
        }

        internal bool RaiseMenuEvent(string menuUID, bool before)
        {
            var e = new MenuEvent { MenuUID = menuUID, BeforeAction = before };
            bool bubble = true;
            if (MenuEvent != null)
            {
                foreach (ApplicationMenuEventHandler h in MenuEvent.GetInvocationList())
                {
                    bool b;
                    h(ref e, out b);
                    bubble &= b;
                }
            }
            return bubble;
        }

        internal bool RaiseRightClickEvent(ContextMenuInfo e)
        {
            bool bubble = true;
            if (RightClickEvent != null)
            {
                foreach (ApplicationRightClickEventHandler h in RightClickEvent.GetInvocationList())
                {
                    bool b;
                    h(ref e, out b);
                    bubble &= b;
                }
            }
            return bubble;
        }

        /// <summary>A right click on a form or one of its items: the right-click event runs before and after.</summary>
        internal void RightClick(Form form, string itemUID)
        {
            foreach (bool before in new[] { true, false })
            {
                var info = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUID, ColUID = "", Row = -1, BeforeAction = before };
                if (!RaiseRightClickEvent(info)) return;
            }
        }

        internal bool RaiseFormDataEvent(BusinessObjectInfo e)
        {
            bool bubble = true;
            if (FormDataEvent != null)
            {
                foreach (ApplicationFormDataEventHandler h in FormDataEvent.GetInvocationList())
                {
                    bool b;
                    h(ref e, out b);
                    bubble &= b;
                }
            }
            return bubble;
        }

        internal void RaiseStatusBarEvent(string text, BoStatusBarMessageType type)
        {
            if (StatusBarEvent != null) StatusBarEvent(text, type);
        }
    }

    /// <summary>The UI's view of the company: it hands out the DI company it is connected to.</summary>
    public class Company
    {
        private readonly SAPbobsCOM.Company company;

        internal Company(SAPbobsCOM.Company company)
        {
            this.company = company;
        }

        public object GetDICompany()
        {
            return company;
        }
    }

    public class Desktop
    {
        public string Title { get; set; } = "ERP client";
        public int Width { get; set; } = 1280;
        public int Height { get; set; } = 1024;
    }

    public class StatusBar
    {
        private readonly Application application;

        internal StatusBar(Application application)
        {
            this.application = application;
        }

        /// <summary>The last text shown and its type.</summary>
        public string Text { get; private set; } = "";
        public BoStatusBarMessageType MessageType { get; private set; }

        public void SetText(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Short, BoStatusBarMessageType Type = BoStatusBarMessageType.smt_Error)
        {
            this.Text = Text;
            MessageType = Type;
            application.RaiseStatusBarEvent(Text, Type);
        }
    }

    internal static class Lookup
    {
        /// <summary>An element of a collection by its id (a string) or its position; the client refuses a missing one.</summary>
        internal static T Item<T>(IEnumerable<T> items, object index, Func<T, string> id, string kind) where T : class
        {
            T found = index is string ? items.FirstOrDefault(x => id(x) == (string)index) : items.ElementAtOrDefault(Convert.ToInt32(index));
            if (found == null) throw new ArgumentException(kind + " - Invalid " + kind.ToLower() + " " + index);
            return found;
        }
    }
}
