/*
 * Exposes the add-on framework to a web front end through a remotable object. It connects to SAP
 * Business One through B1Connector, finds and starts plugin modules by reflection, turns open
 * forms, menus, the status message and popups into XML, and applies changes and events posted back
 * from the browser. Plugins are cached in a dictionary keyed by module GUID. GetPluginList fills
 * it once, and LoadPlugin and Disconnect read it, so GetPluginList must run before any plugin can
 * be loaded. Apart from Connect, LoadPlugin and Disconnect, the public methods catch their
 * exceptions, log them through Debug, and return a default value where a result is needed.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using System.Reflection;
using System.IO;
using BelreLio.Messaging;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.Language;
using BelreLio.UI.Dialogs;

namespace BelreLio
{
	public class WebConnector : MarshalByRefObject
	{
		/// <summary>
		/// Connect returns these values as int, so their order matters to callers: OK is 0 and
		/// UserLimitExceeded is 5.
		/// </summary>
		public enum ConnectResult { OK, NotDefined, UsrOrPwWrong, DBConnectionFailed, LicenseServerConnectonFailed, UserLimitExceeded};
		/// <summary>
		/// Holds the DI error description read after the most recent Connect. It stays empty until
		/// Connect runs, and ConnectionErrMsg returns it.
		/// </summary>
		protected string connectionErrorMsg = "";

		/// <summary>
		/// Returning null gives the remoted instance a lease that never ends, so the web side's
		/// proxy does not expire between calls.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Module instances keyed by the string value of their ModuleGuid property. Only
		/// GetPluginList adds to this dictionary.
		/// </summary>
		public Dictionary<string, object> plugins = new Dictionary<string,object>();

		/// <summary>
		/// Connects the specified web language.
		/// </summary>
		/// <param name="webLanguage">The web language.</param>
		/// <param name="username">The username.</param>
		/// <param name="pw">The pw.</param>
		/// <param name="server">The server.</param>
		/// <param name="db">The db.</param>
		/// <param name="dbUser">The db user.</param>
		/// <param name="dbPW">The db PW.</param>
		/// <param name="trusted">if set to <c>true</c> [trusted].</param>
		/// <returns>The error code. 0 is ok.</returns>
		public int Connect(string webLanguage, string baseDir, string username, string pw, string server, string db, string dbUser, string dbPW, bool trusted)
		{
			//Set Language
			LanguageManager.Languages lang = LanguageManager.Languages.English;
			// Only the start of the lower-cased language string counts: "de-CH" gives German, "fr"
			// gives French, and "en-US" or "es" falls back to English. A null webLanguage throws
			// here.
			if (webLanguage.ToLower().StartsWith("de"))
				lang = LanguageManager.Languages.German;
			else if (webLanguage.ToLower().StartsWith("it"))
				lang = LanguageManager.Languages.Italian;
			else if (webLanguage.ToLower().StartsWith("fr"))
				lang = LanguageManager.Languages.French;
			else
				lang = LanguageManager.Languages.English;
			LanguageManager.Language = lang;

			// The global view and base directory are set before the DI connection is tried, and
			// they stay set even if it fails.
			Global.View = Global.ViewState.WEB;
			Global.BaseDirectory = baseDir;
			int result = B1Connector.Connect(username, pw, server, db, dbUser, dbPW, trusted);
			// The description is read whatever the result, including on success.
			connectionErrorMsg = B1Connector.GetB1Connector().Company.GetLastErrorDescription();
			Debug.WriteMessage("Connected to SAP B1 DI: Code " + result + " " + connectionErrorMsg, Debug.DebugLevel.Always);
			// Maps raw DI return codes onto ConnectResult. Both 0 and -116 count as OK, and any
			// code not listed, such as -1, gives NotDefined.
			switch (result)
			{
				case -8023:
				case -107:
					return (int)ConnectResult.UsrOrPwWrong; 
				case -103:
					return (int)ConnectResult.DBConnectionFailed;
				case -104:
					return (int)ConnectResult.LicenseServerConnectonFailed; 
				case -8009:
				case -118:
					return (int)ConnectResult.UserLimitExceeded;
				case -116:
					return (int)ConnectResult.OK;
				case 0:
					return (int)ConnectResult.OK;
				default:
					return (int)ConnectResult.NotDefined;
			}

		}

		public string ConnectionErrMsg
		{
			get
			{
				return connectionErrorMsg;
			}
		}

		public List<string> GetPluginList(string pluginPath)
		{
			// The process-wide current directory changes to pluginPath on every call, even when
			// the plugins are already cached.
			System.Environment.CurrentDirectory = pluginPath;

			// The folder is scanned only while the cache is empty, so a later call with a
			// different path returns the first set of GUIDs unchanged.
			if (plugins.Count == 0)
			{
				DirectoryInfo Dir = new DirectoryInfo(pluginPath);

				foreach (FileInfo f in Dir.GetFiles("*.dll"))
				{
					try
					{
						// DLLs whose file name begins with PerpetuumSoft are skipped without being
						// loaded.
						if (f.Name.StartsWith("PerpetuumSoft"))
							continue;

						Assembly ass = Assembly.LoadFrom(f.FullName);
						foreach (Type possibleModule in ass.GetTypes())
						{
							// A module must be a concrete class that implements interfaces named
							// IModule and IWebModule, matched by name only. It is created with its
							// parameterless constructor.
							if (!possibleModule.IsAbstract && possibleModule.IsClass)
							{
								Type mod = possibleModule.GetInterface("IModule");
								if (mod != null && possibleModule.GetInterface("IWebModule") != null)
								{
									object ModuleInstance = ass.CreateInstance(possibleModule.FullName);
									try
									{
										// ModuleGuid is read by reflection. A missing property, a
										// value that is not a string, or a GUID already in the
										// dictionary throws, is caught below, and that module is
										// skipped.
										string ModuleGuid = (string)ModuleInstance.GetType().GetProperty("ModuleGuid").GetValue(ModuleInstance, null);
										plugins.Add(ModuleGuid, ModuleInstance);
									}
									catch (Exception)
									{
										BelreLio.Messaging.Debug.WriteMessage("Could not get the module guid of the plugin " + f.FullName + ". Plugin not loaded.", Debug.DebugLevel.Exception);
									}
								}
							}
						}
					}
					catch (ReflectionTypeLoadException ex)
					{
						// GetTypes failed for some types; every loader message is joined with a
						// newline so that the log shows each failure.
						string message = "";
						foreach (Exception e in ex.LoaderExceptions)
						{
							message += e.Message + System.Environment.NewLine;
						}
						BelreLio.Messaging.Debug.WriteMessage("Could not load the plugin " + f.FullName + "." + System.Environment.NewLine + "Message: " + message, Debug.DebugLevel.Exception);
						continue;

					}
					catch (Exception e)
					{
						// Any other failure for a file is logged and scanning moves on to the next
						// DLL. Modules already added from that assembly stay registered.
						BelreLio.Messaging.Debug.WriteMessage("Could not load the plugin " + f.FullName + "." + System.Environment.NewLine + "Message: " + e.Message, Debug.DebugLevel.Exception);
						continue;
					}
				}
			}

			// Returns a new list of the cached GUIDs, so callers cannot change the dictionary
			// through it.
			List<string> pluginGuids = new List<string>();
			foreach (string guid in this.plugins.Keys)
			{
				pluginGuids.Add(guid);
			}

			return pluginGuids;
		}

		/// <summary>
		/// Loads the plugin.
		/// </summary>
		/// <param name="name">The name.</param>
		public void LoadPlugin(string name)
		{
			// An unknown name throws; no other failure in LoadPlugin reaches the caller.
			if (!plugins.ContainsKey(name))
				throw new Exception("Plugin not found");

			// The four lifecycle methods are called by name in a fixed order: PreInstall, Install,
			// CreateMenu, Run. Each has its own catch, so a failing step is logged and the next
			// step still runs.
			try
			{
				plugins[name].GetType().InvokeMember("PreInstall", BindingFlags.InvokeMethod, null, plugins[name], new Object[] { });
			}
			catch (Exception)
			{
				BelreLio.Messaging.Debug.WriteMessage("Could not execute " + name + " - PreInstall. Plugin not loaded.", Debug.DebugLevel.Exception);
			}

			try
			{
				plugins[name].GetType().InvokeMember("Install", BindingFlags.InvokeMethod, null, plugins[name], new Object[] { });
			}
			catch (Exception)
			{
				BelreLio.Messaging.Debug.WriteMessage("Could not execute " + name + " - Install. Plugin not loaded.", Debug.DebugLevel.Exception);
			}

			try
			{
				// CreateMenu is passed a single null argument, so it binds only to a method with
				// one reference-type parameter. A parameterless CreateMenu fails and is logged.
				plugins[name].GetType().InvokeMember("CreateMenu", BindingFlags.InvokeMethod, null, plugins[name], new Object[] { null });
			}
			catch (Exception)
			{
				BelreLio.Messaging.Debug.WriteMessage("Could not execute " + name + " - CreateMenu. Plugin not loaded.", Debug.DebugLevel.Exception);
			}

			try
			{
				plugins[name].GetType().InvokeMember("Run", BindingFlags.InvokeMethod, null, plugins[name], new Object[] { });
			}
			catch (Exception)
			{
				BelreLio.Messaging.Debug.WriteMessage("Could not execute " + name + " - Run. Plugin not loaded.", Debug.DebugLevel.Exception);
			}
		}

		/// <summary>
		/// Disconnects this instance.
		/// </summary>
		public void Disconnect()
		{
			// Terminate is called on each cached module without a catch, so a module that throws
			// stops the loop and ReleaseCompany is not reached.
			foreach (object module in plugins.Values)
			{
				module.GetType().InvokeMember("Terminate", BindingFlags.InvokeMethod, null, module, null);
			}
			B1Connector.GetB1Connector().ReleaseCompany();
		}

		/// <summary>
		/// Gets the GUI XML.
		/// </summary>
		/// <returns></returns>
		public string GetGUIXml()
		{
			try
			{
				// Builds a sapb1 root with forms and menus children. Each form and the main menu
				// write their own XML into the node passed to them, and an optional statusbar
				// element and the popups follow.
				List<Form> forms = Form.GetAllForms();

				XmlDocument xDoc = new XmlDocument();
				// The declaration says utf-16, which matches the .NET string that OuterXml
				// returns.
				xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-16", null));

				XmlNode xSAPB1 = xDoc.CreateElement("sapb1");
				xDoc.AppendChild(xSAPB1);

				XmlNode xForms = xDoc.CreateElement("forms");
				xSAPB1.AppendChild(xForms);

				foreach (Form mForm in forms)
				{
					mForm.ToFrameworkXml(xForms);
				}

				XmlNode xMenu = xDoc.CreateElement("menus");
				xSAPB1.AppendChild(xMenu);
				Menu.MainMenu.ToFrameworkXml(xMenu);

				// Global.StatusBar must be a StatusBarWeb; otherwise the cast throws, the catch
				// runs, and only the empty root is returned.
				StatusBarWeb statusBar = (StatusBarWeb)Global.StatusBar;
				if (!String.IsNullOrEmpty(statusBar.StatusMsg))
				{
					XmlNode xSatusBar = xDoc.CreateElement("statusbar");
					xSAPB1.AppendChild(xSatusBar);
					XmlAttribute xAttValue = xDoc.CreateAttribute("value");
					xAttValue.Value = statusBar.StatusMsg;
					xSatusBar.Attributes.Append(xAttValue);
					XmlAttribute xAttType = xDoc.CreateAttribute("type");
					xAttType.Value = statusBar.StatusType.ToString();
					xSatusBar.Attributes.Append(xAttType);

					// The message is cleared once written, so each status message goes out in one
					// GUI XML response only.
					statusBar.StatusMsg = null;
				}

				BrowserPopupWindow.ToFrameworkXml(xSAPB1);
				// ClearPopups runs right after the popups are written into the document.
				BrowserPopupWindow.ClearPopups();

				return xDoc.OuterXml;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
				// On any error the caller still gets a well-formed empty root element.
				return "<sapb1></sapb1>";
			}
		}


		/// <summary>
		/// Handles a update Xml of the Web UI
		/// </summary>
		/// <param name="xPostBackXml">The Xml</param>
		public void PostGuiChangesBack(string xPostBackXml)
		{
			try
			{
				XmlDocument xDoc = new XmlDocument();
				// Expects a root form element with a uid attribute. A missing node, an unknown uid
				// or an unparsable number throws, and the rest of the post-back is dropped after
				// logging; items already applied keep their changes.
				xDoc.LoadXml(xPostBackXml);

				XmlNode xForm = xDoc.SelectSingleNode("form");

				Form mForm = Form.GetFormFromUID(xForm.Attributes["uid"].Value);

				if (xForm.Attributes["state"] != null)
				{
					// The state is parsed as an int and cast to Form.FormStateEnum, and the cast
					// accepts any int, even one with no named member.
					mForm.State = (Form.FormStateEnum)int.Parse(xForm.Attributes["state"].Value);
				}

				if (xForm.Attributes["panelevel"] != null)
				{
					mForm.PaneLevel = int.Parse(xForm.Attributes["panelevel"].Value);
				}

				// Each posted item is matched by uid. For a Grid, only the first rows/row is used:
				// its index is parsed, the row is added to SelectedRows when selected is "true",
				// and each cell value is written with SetValue(uid, index, value).
				XmlNodeList xNodes = xForm.SelectNodes("item");
				foreach (XmlNode xItem in xNodes)
				{
					// Records whether a posted checkbox, option or value differs from the current
					// state. Grid edits never set it.
					bool mChanged = false;
					Item mItem = mForm.Items[xItem.Attributes["uid"].Value];
					
					// Grids
					if (xItem.Attributes["type"] != null && xItem.Attributes["type"].Value == "Grid")
					{
						Grid mGrid = (Grid)mItem;
						XmlNode xRow = xItem.SelectSingleNode("rows/row");
						int index = int.Parse(xRow.Attributes["index"].Value);
						if (xRow.Attributes["selected"] != null && xRow.Attributes["selected"].Value == "true")
						{
							mGrid.SelectedRows.Add(index);
						}

						foreach (XmlElement xCol in xRow.SelectNodes("cells/cell"))
						{
							string uid = xCol.Attributes["uid"].Value;
							string value = xCol.Attributes["value"].Value;
							mGrid.SetValue(uid, index, value);
						}
					}

					// Checkbox
					if (xItem.Attributes["type"] != null && xItem.Attributes["type"].Value == "CheckBox")
					{
						// CheckBox and OptionButton items must carry a checked attribute, and only
						// the exact text "true" counts as checked.
						mChanged |= ((CheckBox)mItem).Checked != (xItem.Attributes["checked"].Value == "true" ? true : false);
						((CheckBox)mItem).Checked = (xItem.Attributes["checked"].Value == "true" ? true : false);
					}

					if (xItem.Attributes["type"] != null && xItem.Attributes["type"].Value == "OptionButton")
					{
						mChanged |= ((OptionButton)mItem).Selected != (xItem.Attributes["checked"].Value == "true" ? true : false);
						((OptionButton)mItem).Selected = (xItem.Attributes["checked"].Value == "true" ? true : false);
					}

					// Values
					if (xItem.Attributes["value"] != null)
					{
						// Any item with a value attribute, of whatever type, must implement
						// IValue, or the cast throws.
						mChanged |= ((IValue)mItem).Value != xItem.Attributes["value"].Value;
						((IValue)mItem).Value = xItem.Attributes["value"].Value;
					}

					// Set Form mode
					if (mChanged && mItem.AffectsFormMode && mForm.Mode == Form.FormModes.OK)
					{
						// Only a real change to an item with AffectsFormMode set moves the form
						// from OK to UPDATE, and other modes are left alone. For example, on a
						// form in OK mode, a value "A" posted as "B" gives UPDATE, while "A"
						// posted as "A" stays OK.
						mForm.Mode = Form.FormModes.UPDATE;
					}
				}
			

			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);

			}
		}

		public void SetItemActive(string formUniqueId, string uniqueId)
		{
			try
			{
				// The form is selected before its active item is set; an unknown form UID is
				// ignored without a log entry.
				if (FormWeb.FormExists(formUniqueId))
				{
					Form.GetFormFromUID(formUniqueId).Select();
					Form.GetFormFromUID(formUniqueId).ActiveItem = uniqueId;
				}
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
			}
		}

		public void CloseForm(string uniqueId)
		{
			try
			{
				// A null or empty uid closes every form instead of one.
				if (String.IsNullOrEmpty(uniqueId))
					FormWeb.CloseAllForms();
				else
					FormWeb.CloseForm(uniqueId);
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
			}
		}

		public string GetSelectedForm()
		{
			try
			{
				return FormWeb.SelectedFormUniqueId;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
				return "";
			}
		}

		public void SelectForm(string uniqueId)
		{
			try
			{
				if (FormWeb.FormExists(uniqueId))
				{
					Form.GetFormFromUID(uniqueId).Select();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
			}
		}

		public void SelectFolder(string formUID, string uniqueId)
		{
			try
			{
				// Needs both the form UID and the folder UID; failures are only logged.
				Folder.GetFromUID(Form.GetFormFromUID(formUID), uniqueId).Select();
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
			}
		}

		public bool ExecuteItemEvent(string formType, string formUID, string itemUID, string colUID, int rowIndex, int eventType, bool itemChanged)
		{
			try
			{
				// eventType is cast to SAPbouiCOM.BoEventTypes and passed along with the form's
				// current mode. A missing form or any exception gives false.
				if (FormWeb.FormExists(formUID))
				{
					return UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(formType, formUID, itemUID, colUID, rowIndex, (SAPbouiCOM.BoEventTypes)eventType, itemChanged, Form.GetFormFromUID(formUID).Mode);
				}
				return false;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception); 
				return false;
			}
		}

		public bool CreateMenuEvent(string menuUniqueId)
		{
			try
			{
				// Passes on the menu handler's result, or false if it throws.
				return UI.MenuBase.MenuBase.Instance.MenuEvents.HandleEvent(menuUniqueId);
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception); 
				return false;
			}
		}

		public string GetUsername()
		{
			try
			{
				// Reads from the current connector's company object. If that access throws, an
				// empty string is returned.
				return B1Connector.GetB1Connector().Company.UserName;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
				return "";
			}
		}

		public string GetCompanyName()
		{
			try
			{
				return B1Connector.GetB1Connector().Company.CompanyName;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
				return "";
			}
		}
	}
}
