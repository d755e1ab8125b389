using System;
using System.Collections.Generic;
using System.Resources;
using BelreLio.UI.Components;
using BelreLio.UI.Dialogs;
using BelreLio.Messaging;

namespace BelreLio
{
    public partial class Global
    {
        #region private statics/members

        /// <summary>
        /// Cleared only through the SAPAction setter and set back to true by every Catch*Event
        /// method before its listeners run.
        /// </summary>
        private static bool sapAction = true;

		private static ViewState view = ViewState.SAP;

        /// <summary>
        /// These defaults match ViewState.SAP, so the services can be used before View is ever
        /// assigned.
        /// </summary>
        private static BelreLio.UI.Components.Factories.IFactories factories = new BelreLio.UI.Components.Factories.FactoriesSAP();
        private static IStatusBar statusBar = new StatusBarSAP();
		private static ISendKeys sendKeys = new SendKeysSAP();
        private static IMessageBox messageBox = new MessageBoxSAP();

		/// <summary>
		/// Captured when the class is first initialized, so a later change of the current directory
		/// does not move it; only the internal setter does.
		/// </summary>
		private static string baseDirectory = Environment.CurrentDirectory;

        private static string frameworkVersion = "4.62.21456";

		private static int sapVersion = -1;

        private static ENUM_LOAD LOADING_PHASE;

        public static Dictionary<string, ModuleInfo> LoadedModules = new Dictionary<string, ModuleInfo>();

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets whether the current action comes from SAP. Setting only can reset the flag.
        /// </summary>
        public static bool SAPAction
        {
            get { return sapAction; }
            // Combined with AND, so assigning true leaves the flag as it is and only false takes
            // effect; it returns to true when the next SAP event arrives.
            set { sapAction &= value; }
        }

        /// <summary>
        /// Gets or sets the platform the system is running on.
        /// </summary>
        public static ViewState View
        {
            get { return view; }
            internal set
            {
                // The field is stored first, then the four front-end services are replaced
                // together; a ViewState outside the two cases changes the field but keeps the
                // previous services.
                view = value;
                switch (view)
                {
                    case ViewState.SAP:
                        factories = new BelreLio.UI.Components.Factories.FactoriesSAP();
                        statusBar = new StatusBarSAP();
                        sendKeys = new SendKeysSAP();
                        messageBox = new MessageBoxSAP();
                        break;
                    case ViewState.WEB:
                        factories = new BelreLio.UI.Components.Factories.FactoriesWeb();
                        statusBar = new StatusBarWeb();
                        sendKeys = new SendKeysWeb();
                        messageBox = new MessageBoxWeb();
                        object mainMenu = BelreLio.UI.Components.Menu.MainMenu;
                        break;
                }
            }
        }

        internal static BelreLio.UI.Components.Factories.IFactories Factories
        {
            get { return factories; }
        }

        internal static IStatusBar StatusBar
        {
            get { return statusBar; }
        }

        internal static ISendKeys SendKeys
        {
            get { return sendKeys; }
        }

        internal static IMessageBox MessageBox
        {
            get { return messageBox; }
        }

        /// <summary>
        /// Gets the base directory; on demand and on HANA the company database is appended.
        /// </summary>
        public static string BaseDirectory
        {
            get
            {
                if (IsB1OnDemand || IsHana)
                {
                    // On demand and on HANA each company gets its own subfolder, e.g. base C:\Run
                    // with CompanyDB SBODEMO gives C:\Run\SBODEMO. The company is read from
                    // B1Connector on every call.
                    return System.IO.Path.Combine(baseDirectory, B1Connector.GetB1Connector().Company.CompanyDB);
                }
                return baseDirectory;
            }
            internal set { baseDirectory = value; }
        }

        protected static bool IsHana
        {
            get { return DbType == DATABASE.HANA; }
        }

        public static string FrameworkVersion
        {
            get { return frameworkVersion; }
        }

        /// <summary>
        /// Gets the SAP B1 version of the connected company.
        /// </summary>
        public static int SAPVersion
        {
            get
            {
                // -1 means "not read yet". The version is fetched once and then cached for the
                // rest of the process, so a later company change does not update it.
                if (sapVersion == -1)
                {
                    sapVersion = B1Connector.GetB1Connector().Company.Version;
                }
                return sapVersion;
            }
        }

        public static bool IsB1OnDemand
        {
            get { return Utils.StartupConfiguration.StartupConfig.StartupMode == "onDemand"; }
        }

        public static DATABASE DbType
        {
            get
            {
                // Any other startup mode, including onDemand, reports MS_SQL.
                if (Utils.StartupConfiguration.StartupConfig.StartupMode == "onHANA")
                {
                    return DATABASE.HANA;
                }
                return DATABASE.MS_SQL;
            }
        }

        public static bool IsFastLoad
        {
            get { return Utils.StartupConfiguration.StartupConfig.IsFastLoad; }
        }

        #endregion

        /// <summary>
        /// This simple class catched on wich forms our FORM LOAD event is fired.
        /// </summary>
        private class FormLoadInfo
        {
            /// <summary>
            /// Our list of forms
            /// </summary>
            private static List<string> forms = new List<string>();

            /// <summary>
            /// Private constructor: the class is used only through its static members.
            /// </summary>
            private FormLoadInfo()
            {

            }
            /// <summary>
            /// Does the form with this UID already exist.
            /// </summary>
            /// <param name="formUID"></param>
            /// <returns></returns>
            public static bool Exists(string formUID)
            {
                return forms.Contains(formUID);
            }
            /// <summary>
            /// ADd this form (unique identifier to the internal list).
            /// </summary>
            /// <param name="formUID"></param>
            public static void RegisterForm(string formUID)
            {
                // Null or empty UIDs and duplicates are ignored, so each UID is held at most once.
                if (!string.IsNullOrEmpty(formUID))
                {
                    if (!forms.Contains(formUID))
                    {
                        forms.Add(formUID);
                    }
                }
            }
            /// <summary>
            /// Remove a form from the internal list
            /// </summary>
            /// <param name="formUID"></param>
            public static void UnregisterForm(string formUID)
            {
                if (forms.Contains(formUID))
                {
                    // A single Remove is enough because RegisterForm never adds a UID twice.
                    forms.Remove(formUID);
                }
            }
        }

        /// <summary>
        /// Viewstate of the entire system, on what platform is the system running.
        /// </summary>
		public enum ViewState
		{
			SAP,
			WEB
		}

        /// <summary>
        /// Database type of the connected company.
        /// </summary>
        public enum DATABASE
        {
            MS_SQL = 0,
            HANA = 1
        }

        private enum ENUM_LOAD
        {
            RESET = 0,
            START = 1,
            LOADING = 2,
            COMPLETED = 3
        }

        /// <summary>
        /// This kind of object is used to share not only information 
        /// about the current assembly that catched the startup information, 
        /// but in fact it been used to share information about all the available modules.
        /// </summary>
        public class ModuleInfo
        {
            public string ModuleGuid { get; set; }
            public string ModuleName { get; set; }
            public string ModuleVersion { get; set; }

            public ModuleInfo()
            {
                // Empty strings rather than null, so a fresh instance can be concatenated or
                // compared without null checks.
                this.ModuleGuid = string.Empty;
                this.ModuleName = string.Empty;
                this.ModuleVersion = string.Empty;
            }
        }
    }
}
