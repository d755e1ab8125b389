/*
 * Builds a popup menu with entries through the add-on's menu wrappers, loads it into the shared
 * test client, and checks the client's menu tree. It then changes a caption, fires a click and
 * removes the popup. Order matters: an item is added to Menu.MainMenu and loaded before the client
 * lists it. Handlers are added to the instance GetFromUID returns, and the test expects them to
 * fire when the original entry is activated.
 */
using System;
using System.Collections.Generic;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.MenuEvents;
using Xunit;

namespace BelreLio.Tests
{
    public class ClientMenuTests
    {
        [Fact]
        public void MenuEntriesLoadIntoTheClientAndTheirClicksReachTheHandlers()
        {
            var app = Client.App;
            // Looking up an id that was never created must throw rather than return an empty item.
            Assert.Throws<UI.Exceptions.CouldNotCreateObjectException>(() => MenuItem.GetFromUID("BLT_MNU_NONE"));
            MenuItem top = MenuItem.CreateNew("BLT_MNU_TOP");
            top.Value = "Belrelio";
            top.Type = MenuItem.MenuType.Popup;
            // Reading SubMenus.Count on a popup that has no sub-items yet is expected to throw.
            Assert.Throws<UI.Exceptions.OperationNotAllowedException>(() => top.SubMenus.Count);
            MenuItem tools = MenuItem.CreateNew("BLT_MNU_TOOLS");
            tools.Value = "Tools";
            top.SubMenus.AddMenuItem(tools);
            Menu.MainMenu.AddMenuItem(top);
            top.Load();
            Assert.Equal("Belrelio", app.Menus.Item("BLT_MNU_TOP").String);
            Assert.Equal("Tools", app.Menus.Item("BLT_MNU_TOP").SubMenus.Item("BLT_MNU_TOOLS").String);

            MenuItem entry = MenuItem.CreateNew("BLT_MNU_RUN");
            entry.Value = "Run";
            top.SubMenus.AddMenuItem(entry);
            // Loading again after adding a second entry must put it under the popup already in the
            // client.
            top.Load();
            Assert.True(Menu.MainMenu.Exists("BLT_MNU_RUN"));
            Assert.Equal("Run", app.Menus.Item("BLT_MNU_TOP").SubMenus.Item("BLT_MNU_RUN").String);

            // Setting Value after loading is expected to change the caption in the client at once,
            // with no further Load.
            entry.Value = "Run now";
            Assert.Equal("Run now", app.Menus.Item("BLT_MNU_RUN").String);

            var seen = new List<string>();
            MenuItem run = MenuItem.GetFromUID("BLT_MNU_RUN");
            // The before handler logs the unique id. The after handler reads the event source's
            // Value, so it shows the caption changed above.
            run.AddHandler_Click(e => seen.Add("before " + e.UniqueId), e => seen.Add("after " + e.EventSource.Value));
            entry.Activate();
            Assert.Equal(new[] { "before BLT_MNU_RUN", "after Run now" }, seen);

            run.RemoveAllHandlers();
            // Removing the popup takes its entries with it, so the sub-entry no longer exists.
            Menu.MainMenu.Remove("BLT_MNU_TOP");
            Assert.False(Menu.MainMenu.Exists("BLT_MNU_RUN"));
        }
    }
}
