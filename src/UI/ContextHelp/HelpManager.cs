/*
 * Maps SAP Business One form types to context help files and topics read from XML, and opens the
 * matching topic when the user asks for help. AddMappingsFromFile parses a contexthelp document
 * into per-form records, each holding per-language help file names and per-pane-level topics, and
 * stores them in the one shared instance. That instance subscribes to Global.MenuEvent when it is
 * first created. On the help menu id it reads the active form's type and pane level and calls
 * DisplayHelpTopic, which picks a language and a topic with fallbacks and opens the file through
 * Windows Forms Help.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;

using BelreLio.Messaging;

namespace BelreLio.UI.ContextHelp
{
    public class HelpManager
    {
        private static HelpManager _instance;

        /// <summary>
        /// Creates the instance lazily on first access. Because the constructor subscribes to the
        /// menu event, the first touch of Instance, including through AddMappingsFromFile or
        /// DisplayHelp, is what starts help handling.
        /// </summary>
        internal static HelpManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HelpManager();
                }
                return _instance;
            }
        }

        // <formtype, Form>
        private Dictionary<string, Form> _registeredForms = new Dictionary<string, Form>();

        #region singleton pattern
        private HelpManager()
        {
			Global.MenuEvent += new Global.MenuEventHandler(Global_MenuEvent);
        }

        static HelpManager()
        {
        }
        #endregion

		/// <summary>
		/// Expects a contexthelp root with an optional forms element. Each form child carries a
		/// type and may hold languages/language (id, helpfile) and panelevels/panelevel (id,
		/// topic). A missing required attribute, a non-integer pane level, a duplicate language or
		/// pane level, or an already registered form type throws. Forms parsed before the failing
		/// one stay registered. Each call stores its own help directory with the forms it adds.
		/// </summary>
		public static void AddMappingsFromFile(string xmlFile, string helpFileDirectory)
		{
			if (!File.Exists(xmlFile))
				throw new FileNotFoundException(String.Format("File not found: {0}", xmlFile));

			if (!Directory.Exists(helpFileDirectory))
				throw new DirectoryNotFoundException(String.Format("Directory not found: {0}", helpFileDirectory));

			string xmlData = "";

			//load the file into memory, close it and then operate on the memory copy
			using (StreamReader fileReader = new StreamReader(xmlFile))
			{
				xmlData = fileReader.ReadToEnd();
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlData);

			XmlNode contextHelp = xmlDoc.SelectSingleNode("/contexthelp");
			if(contextHelp == null)
				throw new Exception("Xml file does not contain a \"contexthelp\" root");

			XmlNode forms = contextHelp.SelectSingleNode("forms");

			if (forms != null)
			{
				XmlNodeList nodes = forms.SelectNodes("form");

				foreach (XmlNode node in nodes)
				{
					if (node.Attributes["type"] == null)
						throw new Exception("Form node does not contain a type attribute");

					string formType = node.Attributes["type"].Value;

					// Inside HelpManager, Form names the nested mapping class below, not the
					// Windows Forms type.
					Form form = new Form(formType, helpFileDirectory);

					XmlNode languages = node.SelectSingleNode("languages");
					if (languages != null)
					{
						XmlNodeList languageList = languages.SelectNodes("language");
						foreach (XmlNode language in languageList)
						{
							if (language.Attributes["id"] == null)
								throw new Exception("Language node does not contain an id attribute");

							string languageId = language.Attributes["id"].Value;

							if (language.Attributes["helpfile"] == null)
								throw new Exception("Language node does not contain a helpfile attribute");

							string helpFile = language.Attributes["helpfile"].Value;

							if (form.Languages.ContainsKey(languageId) == false)
							{
								Language lang = new Language(languageId, helpFile);
								form.Languages.Add(languageId, lang);
							}
							else
								throw new Exception("Language defined multiple times for form");
						}
					}

					XmlNode panelevels = node.SelectSingleNode("panelevels");
					if (panelevels != null)
					{
						XmlNodeList panelevelList = panelevels.SelectNodes("panelevel");
						foreach (XmlNode panelevelNode in panelevelList)
						{
							//parse ID as int
							if (panelevelNode.Attributes["id"] == null)
								throw new Exception("PaneLevel node does not contain an id attribute");
							string panelevelAsString = panelevelNode.Attributes["id"].Value;
							int panelevel = 0;
							// The id must parse as an int, so "2" is accepted and "2a" throws.
							if (!int.TryParse(panelevelAsString, out panelevel))
								throw new Exception(String.Format("Invalid PaneLevel: {0}", panelevelAsString));

							//get the topic
							if (panelevelNode.Attributes["topic"] == null)
								throw new Exception("PaneLevel node does not contain a topic attribute");
							string paneLevelTopic = panelevelNode.Attributes["topic"].Value;

							if (form.PaneLevels.ContainsKey(panelevel) == false)
							{
								PaneLevel pl = new PaneLevel(panelevel, paneLevelTopic);
								form.PaneLevels.Add(panelevel, pl);
							}
							else
								throw new Exception("Language defined multiple times for form");
						}
					}

					// A form is registered only after all its children have parsed, so an
					// exception inside it leaves that form out.
					if (!Instance._registeredForms.ContainsKey(formType))
						Instance._registeredForms.Add(formType, form);
					else
						throw new Exception(String.Format("The formtype '{0}' has already been added", formType));
				}
			}
		}

		public static void DisplayHelp(string formType, int paneLevel)
		{
			Instance.DisplayHelpTopic(formType, paneLevel);
		}

		/// <summary>
		/// Returns false when the form type is unregistered or when no language or topic can be
		/// chosen. The language is the user's language name, else "English". The topic is the exact
		/// pane level, else pane level 0. For example, a form mapped only for English and pane 0,
		/// opened on pane 3 in another language, uses the English file with the pane 0 topic.
		/// </summary>
		public bool DisplayHelpTopic(string formtype, int panelevel)
		{
			bool helpFound = false;

			if(_registeredForms.ContainsKey(formtype))
			{
				//get the user's current language
				SAPbouiCOM.BoLanguages sapLang = B1Connector.GetB1Connector().Application.Language;
				// The enum cast maps by numeric value, and ToString gives the member name, which
				// must equal a language id attribute in the XML.
				BelreLio.Language.LanguageManager.Languages lang = (BelreLio.Language.LanguageManager.Languages)sapLang;
				string langAsString = lang.ToString();

				Form theForm = _registeredForms[formtype];

				string helpFile = "";
				string help = "";

				//get the help topic based on language
				if (theForm.Languages.ContainsKey(langAsString))
					helpFile = theForm.Languages[langAsString].HelpFile;
				else if(theForm.Languages.ContainsKey("English"))
					helpFile = theForm.Languages["English"].HelpFile;
				else
					return false;

				if (theForm.PaneLevels.ContainsKey(panelevel))
					help = theForm.PaneLevels[panelevel].Topic;
				else if (theForm.PaneLevels.ContainsKey(0))
					help = theForm.PaneLevels[0].Topic;
				else
					return false;

				// The help file name is resolved relative to the directory given when that form's
				// mapping was loaded.
				string fullHelpFile = System.IO.Path.Combine(theForm.HelpDirectory, helpFile);

				if (File.Exists(fullHelpFile))
				{
					Help.ShowHelp(null, fullHelpFile, HelpNavigator.Topic, help);
				}

				helpFound = true;
			}

			return helpFound;
		}


		/// <summary>
		/// Runs for every menu event. An exception is logged with the form type, or UNKNOWN if it
		/// happens before the type is read, and is not rethrown, so bubbleEvent keeps its value.
		/// </summary>
		private void Global_MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool bubbleEvent)
		{
			string formtype = "UNKNOWN";

			try
			{
				//check if the user has pressed F1, if not we don't need more processing
				if (pVal.MenuUID != "275")
					return;

				SAPbouiCOM.Form currentActiveForm = B1Connector.GetB1Connector().Application.Forms.ActiveForm;
				if (currentActiveForm != null)
				{
					formtype = currentActiveForm.TypeEx;
					int paneLevel = currentActiveForm.PaneLevel;


					//determine if we can show formspecific help
					if (DisplayHelpTopic(formtype, paneLevel))
						//if we could, don't let the B1 system handle the menu command
						bubbleEvent = false;
				}

			}
			catch (Exception e)
			{
				string msg = String.Format("Failed to display Help for FormType: {0}\n{1}\n{2}", formtype, e.Message, e.StackTrace);
				BelreLio.Messaging.Debug.WriteMessage(msg, BelreLio.Messaging.Debug.DebugLevel.Exception);
			}
		}

		/// <summary>
		/// Uses the same lookup as DisplayHelpTopic: it casts the application's language to
		/// LanguageManager.Languages and returns the member name.
		/// </summary>
		private string getCurrentLanguage()
		{
			//get the user's current language
			SAPbouiCOM.BoLanguages sapLang = B1Connector.GetB1Connector().Application.Language;
			BelreLio.Language.LanguageManager.Languages lang = (BelreLio.Language.LanguageManager.Languages)sapLang;
			return lang.ToString();
		}

		private class Language
		{
			public string ID;
			public string HelpFile;

			public Language(string id, string helpFile)
			{
				this.ID = id;
				this.HelpFile = helpFile;
			}
		}

		private class PaneLevel
		{
			public int ID;
			public string Topic;

			public PaneLevel(int id, string topic)
			{
				this.ID = id;
				this.Topic = topic;
			}
		}

		/// <summary>
		/// Languages is keyed by the language id string and PaneLevels by pane level number,
		/// matching the keys DisplayHelpTopic looks up.
		/// </summary>
		private class Form
		{
			public string FormType;
			public string HelpDirectory;

			public Dictionary<string, Language> Languages = new Dictionary<string, Language>();
			public Dictionary<int, PaneLevel> PaneLevels = new Dictionary<int, PaneLevel>();

			public Form(string formType, string helpDirectory)
			{
				FormType = formType;
				HelpDirectory = helpDirectory;
			}
		}
    }
}
