/*
 * Registers handlers through the add-on's Form, Button, Grid and MenuItem wrappers, makes the test
 * client raise the matching events, and checks the order and phase in which the handlers ran.
 * Handlers are chosen by form type, form, item, column and form mode. A before handler that sets
 * ExecuteSAPAction to false stops the action and its after phase, while one that throws does not.
 * The last test calls ItemEvents.HandleEvent directly, whose bool result tells whether the action
 * went ahead.
 */
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.ItemEvents;
using Xunit;
using FormModes = BelreLio.UI.Components.ModeComponent.FormModes;

namespace BelreLio.Tests
{
    /// <summary>Events the client raises on user actions, dispatched to the handlers the components registered.</summary>
    public class EventTests
    {
        /// <summary>
        /// Turns the event's BeforeAction flag into the before or after label used in the logs.
        /// </summary>
        private static string Phase(UI.EventHandling.Global.Event e)
        {
            return e.BeforeAction ? "before" : "after";
        }

        [Fact]
        public void ClientItemEventsReachTheHandlersOfTheirFormTypeFormItemColumnAndModeInTheirPhase()
        {
            var log = new List<string>();
            // Registered by form type before any form of that type exists. Given one handler, it
            // is expected to run once, in the after phase, when EVT_F1 loads.
            Form.AddHandler_Load("EVT_TYPE", FormModes.ALL, e => log.Add("type load " + Phase(e) + " " + e.FormUID));
            Form form = Form.CreateNewForm("EVT_TYPE", "EVT_F1");
            Button button = Button.CreateNew("btnGo");
            Grid grid = Grid.CreateNew("grdEvt");
            form.AddItem(button);
            form.AddItem(grid);
            form.AddHandler_Close(FormModes.ALL, e => log.Add("form close " + Phase(e)), e => log.Add("form close " + Phase(e)));
            button.AddHandler_Click(FormModes.ALL, e => log.Add("item click " + Phase(e) + " " + e.ItemUID), e => log.Add("item click " + Phase(e) + " " + e.ItemUID));
            // Registered for ADD mode only, so the press handlers stay silent on the first click
            // and fire only after Mode is set to ADD.
            button.AddHandler_ItemPressed(FormModes.ADD, e => log.Add("add-mode press " + Phase(e)), e => log.Add("add-mode press " + Phase(e)));
            form.Load();
            grid.ExecuteQuery("SELECT 'A' AS \"Code\", 'B' AS \"Name\" FROM DUMMY");
            // The Code column comes from the query, so its handlers are added after ExecuteQuery.
            grid.Columns["Code"].AddHandler_Click(FormModes.ALL, e => log.Add("column click " + Phase(e) + " " + e.ColUID + " " + e.Row), e => log.Add("column click " + Phase(e) + " " + e.ColUID + " " + e.Row));

            SAPbouiCOM.Form client = Client.App.Forms.Item("EVT_F1");
            client.Items.Item("btnGo").Click();
            form.Mode = FormModes.ADD;
            client.Items.Item("btnGo").Click();
            var clientGrid = (SAPbouiCOM.Grid)client.Items.Item("grdEvt").Specific;
            // Clicking Name logs nothing because only Code has handlers. Row 0 is reported as
            // e.Row.
            clientGrid.Columns.Item("Name").Click(0);
            clientGrid.Columns.Item("Code").Click(0);
            client.Close();

            // Each before comes ahead of its after, the item click comes ahead of the
            // mode-specific press, and form close comes last.
            Assert.Equal(new[]
            {
                "type load after EVT_F1",
                "item click before btnGo", "item click after btnGo",
                "item click before btnGo", "item click after btnGo", "add-mode press before", "add-mode press after",
                "column click before Code 0", "column click after Code 0",
                "form close before", "form close after"
            }, log);
        }

        [Fact]
        public void ClientCarriesOutTheActionUnlessABeforeHandlerStopsIt()
        {
            var log = new List<string>();
            Form form = Form.CreateNewForm("EVT_VETO", "EVT_V1");
            Button veto = Button.CreateNew("btnVeto");
            Button failing = Button.CreateNew("btnFail");
            form.AddItem(veto);
            form.AddItem(failing);
            // Every before handler here vetoes or throws, so the only after phase expected in the
            // log is the failing button's.
            form.AddHandler_Close(FormModes.ALL, e => e.ExecuteSAPAction = false, e => log.Add("closed"));
            veto.AddHandler_Click(FormModes.ALL, e => e.ExecuteSAPAction = false, e => log.Add("veto clicked"));
            veto.AddHandler_ItemPressed(FormModes.ALL, e => log.Add("veto pressed"));
            // A before handler that throws does not veto: the click goes ahead, its after handler
            // runs, and btnFail becomes the active item.
            failing.AddHandler_Click(FormModes.ALL, e => { throw new System.InvalidOperationException("handler fails"); }, e => log.Add("fail clicked"));
            form.Load();

            SAPbouiCOM.Form client = Client.App.Forms.Item("EVT_V1");
            client.Items.Item("btnVeto").Click();
            // The vetoed click leaves no active item and skips both the after click and the
            // ItemPressed handler.
            Assert.Equal("", client.ActiveItem);
            // The vetoed close keeps EVT_V1 open, so its button can still be clicked and the form
            // is still listed among the client's forms.
            client.Close();
            client.Items.Item("btnFail").Click();

            Assert.Equal(new[] { "fail clicked" }, log);
            Assert.Equal("btnFail", client.ActiveItem);
            Assert.Contains(Client.App.Forms.Cast<SAPbouiCOM.Form>(), f => f.UniqueID == "EVT_V1");
            // The handlers are removed first, so the close veto no longer applies when the form is
            // closed.
            form.RemoveAllHandlers();
            client.Close();
        }

        [Fact]
        public void FormLoadedEventFollowsTheClientsFormLoad()
        {
            var log = new List<string>();
            // The delegate takes bubble by ref, so the lambda needs explicit parameter types. pVal
            // is cast to the client's ItemEvent to read the event type.
            Global.FormLoadedEventHandler loaded = (string uid, string type, object pVal, ref bool bubble) => log.Add(uid + " " + type + " " + ((SAPbouiCOM.ItemEvent)pVal).EventType);
            Global.FormLoadedEvent += loaded;
            try
            {
                Form.CreateNewForm("EVT_LOADED", "EVT_L1").Load();
                Client.App.Forms.Item("EVT_L1").Close();
            }
            finally
            {
                Global.FormLoadedEvent -= loaded;
            }

            // Exactly one notification is expected for the load; closing the form adds none.
            Assert.Equal(new[] { "EVT_L1 EVT_LOADED et_FORM_LOAD" }, log);
        }

        [Fact]
        public void ClientMenuEventReachesTheMenuItemsClickHandlers()
        {
            // The popup is created directly in the client by an XML batch, and GetFromUID then
            // wraps the existing menu.
            Client.App.LoadBatchActions("<Application><Menus><action type=\"add\"><menu UniqueID=\"EVT_POP\" String=\"Events\" Type=\"2\"/></action></Menus></Application>");
            MenuItem popup = MenuItem.GetFromUID("EVT_POP");
            MenuItem entry = MenuItem.CreateNew("EVT_MNU");
            entry.Value = "Run";
            MenuItem veto = MenuItem.CreateNew("EVT_MNU_VETO");
            veto.Value = "Refused";
            popup.SubMenus.AddMenuItem(entry);
            popup.SubMenus.AddMenuItem(veto);
            popup.Load();
            var log = new List<string>();
            entry.AddHandler_Click(e => log.Add(e.UniqueId + " " + Phase(e)), e => log.Add(e.UniqueId + " " + Phase(e)));
            // Registered statically by unique id. Its before handler vetoes, so its after phase
            // never reaches the log.
            MenuItem.AddHandler_ClickEvent("EVT_MNU_VETO", e => { log.Add(e.UniqueId + " " + Phase(e)); e.ExecuteSAPAction = false; }, e => log.Add(e.UniqueId + " " + Phase(e)));

            Client.App.ActivateMenuItem("EVT_MNU");
            Client.App.ActivateMenuItem("EVT_MNU_VETO");

            Assert.Equal(new[] { "EVT_MNU before", "EVT_MNU after", "EVT_MNU_VETO before" }, log);
        }

        [Fact]
        public void WebItemEventRunsBothPhasesUnlessABeforeHandlerStopsIt()
        {
            var log = new List<string>();
            Form form = Form.CreateNewForm("EVT_WEB", "EVT_W1");
            Button button = Button.CreateNew("btnWeb");
            Button veto = Button.CreateNew("btnWebVeto");
            form.AddItem(button);
            form.AddItem(veto);
            // Two registrations on one button for different modes. With the event sent in OK mode,
            // only the OK pair runs.
            button.AddHandler_Click(FormModes.OK, e => log.Add("ok " + Phase(e) + " " + e.ItemUID), e => log.Add("ok " + Phase(e) + " " + e.ItemUID));
            button.AddHandler_Click(FormModes.ADD, e => log.Add("add " + Phase(e)));
            veto.AddHandler_Click(FormModes.ALL, e => { log.Add("veto " + Phase(e)); e.ExecuteSAPAction = false; }, e => log.Add("veto " + Phase(e)));
            // A single HandleEvent call runs both phases, as the before and after entries for
            // btnWeb show.
            ItemEventBase events = UI.ItemBase.ItemBase.Instance.ItemEvents;

            // true means the action may go ahead. false follows a before handler's veto, which
            // also skips that button's after handler.
            Assert.True(events.HandleEvent("EVT_WEB", "EVT_W1", "btnWeb", "", -1, SAPbouiCOM.BoEventTypes.et_CLICK, false, FormModes.OK));
            Assert.False(events.HandleEvent("EVT_WEB", "EVT_W1", "btnWebVeto", "", -1, SAPbouiCOM.BoEventTypes.et_CLICK, false, FormModes.OK));

            Assert.Equal(new[] { "ok before btnWeb", "ok after btnWeb", "veto before" }, log);
        }
    }
}
