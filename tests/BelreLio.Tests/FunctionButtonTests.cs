/*
 * Registers three function buttons for form type BLTEST_FB, then loads a form of that type and a
 * form of another type. Buttons show up as items only on the matching form: Key only never appears
 * as an item. All three appear as context menu entries (menu 1280) there, and on the other form
 * the entry is gone. Each event passes its key, form uid and item to one recording delegate, and
 * the buttons are removed in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.UI.Components;
using BelreLio.UI.FunctionButton;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>Function buttons of a form type: they appear on its forms and in its context menu, and raise their events.</summary>
    public class FunctionButtonTests
    {
        [Fact]
        public void FunctionButtonsAppearOnTheirFormsAndRaiseTheirEventsFromButtonAndContextMenu()
        {
            var app = Client.App;
            var seen = new List<string>();
            // Records key, form uid and item uid, so the test can tell a button click from a
            // context menu pick.
            FunctionButton.FunctionButtonDelegate record = e => seen.Add(e.Key + " " + e.FormUID + " " + e.Item.UniqueID);
            // run gets 2 and side gets 1. In both the item list and the context menu, side comes
            // before run.
            var run = new FunctionButton("BLT_FB_RUN", "Run", "BLTEST_FB", record, "", false, 2);
            var side = new FunctionButton("BLT_FB_SIDE", "Side", "BLTEST_FB", record, "", false, 1) { SideBar = true };
            var keyOnly = new FunctionButton("BLT_FB_KEY", "Key only", "BLTEST_FB", record, "", true);
            run.Add();
            side.Add();
            keyOnly.Add();
            Form form = Form.CreateNewForm("BLTEST_FB", "BLT_FB");
            Form other = Form.CreateNewForm("BLTEST_FB_OTHER", "BLT_FB_OTHER");
            try
            {
                form.ClientWidth = 400;
                form.ClientHeight = 300;
                form.AddItem(TextEdit.CreateNew("txtCode"));
                form.Load();
                other.Load();

                var client = app.Forms.Item("BLT_FB");
                // The button items follow txtCode. Key only was added with true and has no item.
                Assert.Equal(new[] { "txtCode", "BLT_FB_SIDE", "BLT_FB_RUN" }, client.Items.Cast<SAPbouiCOM.Item>().Select(i => i.UniqueID));
                Assert.Equal("Run", ((SAPbouiCOM.Button)client.Items.Item("BLT_FB_RUN").Specific).Caption);
                SAPbouiCOM.Item sideItem = client.Items.Item("BLT_FB_SIDE"), runItem = client.Items.Item("BLT_FB_RUN");
                // In a 400x300 client area, the sidebar button sits at the top (330, 5) and the
                // run button near the bottom (330, 276).
                Assert.Equal(new[] { 330, 5, 330, 276 }, new[] { sideItem.Left, sideItem.Top, runItem.Left, runItem.Top });
                Assert.Equal(0, app.Forms.Item("BLT_FB_OTHER").Items.Count);

                client.Items.Item("BLT_FB_RUN").Click();
                // The right-click is on txtCode, so the entry picked from the context menu reports
                // txtCode as its item.
                client.Items.Item("txtCode").RightClick();
                Assert.Equal(new[] { "Key only", "Side", "Run" }, Enumerable.Range(0, app.Menus.Item("1280").SubMenus.Count)
                    .Select(i => app.Menus.Item("1280").SubMenus.Item(i)).Where(m => m.UID.StartsWith("BLT_FB")).Select(m => m.String));
                app.ActivateMenuItem("BLT_FB_KEY");
                // Right-clicking a form of another type takes the buttons' menu entries away.
                app.Forms.Item("BLT_FB_OTHER").RightClick();
                Assert.False(app.Menus.Exists("BLT_FB_KEY"));

                // Side was never clicked, so only two events are recorded.
                Assert.Equal(new[] { "BLT_FB_RUN BLT_FB BLT_FB_RUN", "BLT_FB_KEY BLT_FB txtCode" }, seen);
            }
            finally
            {
                run.Remove();
                side.Remove();
                keyOnly.Remove();
                form.Close();
                other.Close();
            }
        }
    }
}
