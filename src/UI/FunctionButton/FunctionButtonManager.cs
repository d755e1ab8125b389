using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI;
using BelreLio.Messaging;

namespace BelreLio.UI.FunctionButton
{
    internal class NamespaceDoc
    {
    }

    /// <summary>
    /// Describes a button attached to one form type, together with the handler that receives a
    /// FunctionButtonEvent. Add and Remove register it with the one manager returned by GetManager.
    /// </summary>
    public class FunctionButton
    {
        private string key;
        private string name;
        private string formType;
        private FunctionButtonDelegate functionEvent;
        private string picturePath;
        private bool noButton;
        private bool sideBar;
        private int position;

        public delegate void FunctionButtonDelegate(FunctionButtonEvent pVal);

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Holds the user-facing name. The backing field is name, not a data value.
        /// </summary>
        public string Value
        {
            get { return name; }
            set { name = value; }
        }

        public string FormType
        {
            get { return formType; }
            set { formType = value; }
        }

        public FunctionButtonDelegate FunctionEvent
        {
            get { return functionEvent; }
            set { functionEvent = value; }
        }

        public string PicturePath
        {
            get { return picturePath; }
            set { picturePath = value; }
        }

        public bool NoButton
        {
            get { return noButton; }
            set { noButton = value; }
        }

        /// <summary>
        /// No constructor sets SideBar, so it stays false unless assigned through this property.
        /// </summary>
        public bool SideBar
        {
            get { return sideBar; }
            set { sideBar = value; }
        }

        /// <summary>
        /// Stays 0 when the constructor without a position argument is used.
        /// </summary>
        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The unique key associated with the FunctionButton. Typically created by the Reflection class at run-time.</param>
        /// <param name="value">A user-facing name that the function button will display</param>
        /// <param name="formType">The formtype to which the FunctionButton will be attached.</param>
        /// <param name="functionEvent">The event handler which will be called when the Function Button is pressed.</param>
        /// <param name="picturePath">The path to the desired picture</param>
        /// <param name="noButton">Prevent display of the FunctionButton, for menu items that should be handled via a keystroke, if any.</param>
        public FunctionButton(string key, string value, string formType, FunctionButtonDelegate functionEvent, string picturePath, bool noButton)
        {
            // Position and SideBar keep their default values of 0 and false here.
            this.Key = key;
            this.Value = value;
            this.FormType = formType;
            this.FunctionEvent = functionEvent;
            this.PicturePath = picturePath;
            this.NoButton = noButton;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The unique key associated with the FunctionButton. Typically created by the Reflection class at run-time.</param>
        /// <param name="value">A user-facing name that the function button will display</param>
        /// <param name="formType">The formtype to which the FunctionButton will be attached.</param>
        /// <param name="functionEvent">The event handler which will be called when the Function Button is pressed.</param>
        /// <param name="picturePath">The path to the desired picture</param>
        /// <param name="noButton">Prevent display of the FunctionButton, for menu items that should be handled via a keystroke, if any.</param>
        /// <param name="position">The position of the FunctionButton</param>
        public FunctionButton(string key, string value, string formType, FunctionButtonDelegate functionEvent, string picturePath, bool noButton, int position)
        {
            this.Key = key;
            this.Value = value;
            this.FormType = formType;
            this.FunctionEvent = functionEvent;
            this.PicturePath = picturePath;
            this.NoButton = noButton;
            this.Position = position;
        }

        /// <summary>
        /// Called when a FunctionButton is created to add it to the FMB.
        /// </summary>
        public void Add()
        {
            // Creating the object does not register it. The button reaches the manager only once
            // Add is called.
            FunctionButtonManager.GetManager().AddItem(this);
        }

        /// <summary>
        /// Called when a FunctionButton is destroyed - removes it from the FMB.
        /// </summary>
        public void Remove()
        {
            // Registration is not undone automatically. Remove has to be called.
            FunctionButtonManager.GetManager().RemoveItem(this);
        }
    }

    /// <summary>
    /// Keeps the registered FunctionButtons per form type. A loaded form of such a type gets a
    /// button for each entry (in a column at its right edge for SideBar, none for NoButton), and a
    /// right click on it lists every entry in the context menu. Using a button or an entry calls
    /// the entry's FunctionEvent with a FunctionButtonEvent.
    /// </summary>
    internal class FunctionButtonManager
    {
        /// <summary>
        /// The client's menu whose entries the right-click menu shows.
        /// </summary>
        private const string ContextMenuUID = "1280";
        private const int ButtonWidth = 65;
        private const int ButtonHeight = 19;
        private const int Margin = 5;

        private static FunctionButtonManager manager;

        // <formtype, buttons>
        private Dictionary<string, List<FunctionButton>> buttons = new Dictionary<string, List<FunctionButton>>();

        /// <summary>
        /// The entries that the last right click added to the context menu and the event built
        /// from it; Key is set when an entry is chosen.
        /// </summary>
        private List<FunctionButton> contextEntries = new List<FunctionButton>();
        private FunctionButtonEvent contextEvent;

        private FunctionButtonManager()
        {
            // The manager reacts to the client's events only, so it works in the SAP view.
            Global.ItemEvent += new Global.ItemEventHandler(Global_ItemEvent);
            Global.RightClickEvent += new Global.RightClickHandler(Global_RightClickEvent);
            Global.MenuEvent += new Global.MenuEventHandler(Global_MenuEvent);
        }

        /// <summary>
        /// The one manager; created, and hooked to the events, on first use.
        /// </summary>
        public static FunctionButtonManager GetManager()
        {
            if (manager == null)
            {
                manager = new FunctionButtonManager();
            }
            return manager;
        }

        /// <summary>
        /// Registers the button for its form type; forms loaded from now on show it.
        /// </summary>
        public void AddItem(FunctionButton button)
        {
            List<FunctionButton> list;
            if (!buttons.TryGetValue(button.FormType, out list))
            {
                list = new List<FunctionButton>();
                buttons.Add(button.FormType, list);
            }
            list.Add(button);
        }

        /// <summary>
        /// Unregisters the button. A button already placed on an open form stays there but no
        /// longer raises anything.
        /// </summary>
        public void RemoveItem(FunctionButton button)
        {
            List<FunctionButton> list;
            if (buttons.TryGetValue(button.FormType, out list))
            {
                list.Remove(button);
            }
        }

        /// <summary>
        /// The registered buttons of a form type in Position order; empty for an unknown type.
        /// </summary>
        private List<FunctionButton> GetButtons(string formType)
        {
            List<FunctionButton> list;
            if (!buttons.TryGetValue(formType, out list))
            {
                return new List<FunctionButton>();
            }
            return list.OrderBy(b => b.Position).ToList();
        }

        private void Global_ItemEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction)
                    return;

                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD)
                {
                    AddButtons(formUID, GetButtons(pVal.FormTypeEx));
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED)
                {
                    foreach (FunctionButton button in GetButtons(pVal.FormTypeEx))
                    {
                        if (!button.NoButton && button.Key == pVal.ItemUID)
                        {
                            button.FunctionEvent(new FunctionButtonEvent(button.Key, pVal));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteMessage("FunctionButtonManager - item event: " + e, Debug.DebugLevel.Exception);
            }
        }

        /// <summary>
        /// Places the buttons that are not NoButton on the form: SideBar ones top down at its right
        /// edge, the others in a row along its bottom, ending at the right edge.
        /// </summary>
        private void AddButtons(string formUID, List<FunctionButton> list)
        {
            List<FunctionButton> shown = list.Where(b => !b.NoButton).ToList();
            if (shown.Count == 0)
                return;

            Components.Form form = Components.Form.GetFormFromUID(formUID);
            int rowCount = shown.Count(b => !b.SideBar);
            int row = 0;
            int side = 0;
            foreach (FunctionButton fb in shown)
            {
                Components.Button button = Components.Button.CreateNew(fb.Key);
                button.Value = fb.Value;
                if (!string.IsNullOrEmpty(fb.PicturePath))
                {
                    button.ButtonType = Components.Button.ButtonTypes.Image;
                    button.Image = fb.PicturePath;
                }
                button.Width = ButtonWidth;
                button.Height = ButtonHeight;
                if (fb.SideBar)
                {
                    button.Left = form.ClientWidth - ButtonWidth - Margin;
                    button.Top = Margin + side * (ButtonHeight + Margin);
                    side++;
                }
                else
                {
                    button.Left = form.ClientWidth - (rowCount - row) * (ButtonWidth + Margin);
                    button.Top = form.ClientHeight - ButtonHeight - Margin;
                    row++;
                }
                form.AddItem(button);
            }
            form.Load();
        }

        /// <summary>
        /// Before the context menu opens, the entries of the previous right click are removed and
        /// those of this form's type are added.
        /// </summary>
        private void Global_RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, ref bool bubbleEvent)
        {
            try
            {
                if (!eventInfo.BeforeAction)
                    return;

                Components.MenuItem contextMenu = null;
                if (contextEntries.Count > 0)
                {
                    contextMenu = Components.MenuItem.GetFromUID(ContextMenuUID);
                    foreach (FunctionButton fb in contextEntries)
                    {
                        if (contextMenu.SubMenus.Exists(fb.Key))
                        {
                            contextMenu.SubMenus.Remove(fb.Key);
                        }
                    }
                }
                contextEntries.Clear();
                contextEvent = null;

                if (buttons.Count == 0)
                    return;

                FunctionButtonEvent ev = new FunctionButtonEvent(null, eventInfo);
                List<FunctionButton> list = GetButtons(ev.Form.Type);
                if (list.Count == 0)
                    return;

                if (contextMenu == null)
                {
                    contextMenu = Components.MenuItem.GetFromUID(ContextMenuUID);
                }
                foreach (FunctionButton fb in list)
                {
                    Components.MenuItem entry = Components.MenuItem.CreateNew(fb.Key);
                    entry.Value = fb.Value;
                    contextMenu.SubMenus.AddMenuItem(entry);
                    contextEntries.Add(fb);
                }
                contextMenu.Load();
                contextEvent = ev;
            }
            catch (Exception e)
            {
                Debug.WriteMessage("FunctionButtonManager - right click: " + e, Debug.DebugLevel.Exception);
            }
        }

        /// <summary>
        /// A chosen context entry raises its button's event with the right click it was added for.
        /// </summary>
        private void Global_MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool bubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction)
                    return;

                foreach (FunctionButton button in contextEntries)
                {
                    if (button.Key == pVal.MenuUID)
                    {
                        contextEvent.Key = button.Key;
                        button.FunctionEvent(contextEvent);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteMessage("FunctionButtonManager - menu event: " + e, Debug.DebugLevel.Exception);
            }
        }
    }
}
