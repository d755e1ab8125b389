/*
 * Checks that status bar writes, a progress indicator, a message box and sent keys reach the test
 * client, by reading back what the client recorded after each call.
 */
using System;
using System.Diagnostics;
using BelreLio.Messaging;
using Xunit;

namespace BelreLio.Tests
{
    public class ClientMessagingTests
    {
        [Fact]
        public void StatusMessagesMessageBoxesAndKeysReachTheClient()
        {
            var app = Client.App;
            StatusBar.WriteError("Import failed");
            Assert.Equal("Import failed", app.StatusBar.Text);
            Assert.Equal(SAPbouiCOM.BoStatusBarMessageType.smt_Error, app.StatusBar.MessageType);
            StatusBar.WriteSucess("Import done", StatusBar.MessageTime.Long);
            Assert.Equal(SAPbouiCOM.BoStatusBarMessageType.smt_Success, app.StatusBar.MessageType);

            // With a total of 4 and step 2 the text should start with 50%. The indicator updates
            // on its own timing, so the test polls the status text for up to 5000 ms before
            // stopping it.
            var progress = new StatusBar.StatusProgressInfo("Importing", StatusBar.StatusRotatorInfo.StatusTypes.Warning, 4);
            progress.Start();
            progress.SetStep(2);
            var clock = Stopwatch.StartNew();
            while (!app.StatusBar.Text.StartsWith(" 50% Importing") && clock.ElapsedMilliseconds < 5000) System.Threading.Thread.Sleep(50);
            progress.Stop();
            Assert.StartsWith(" 50% Importing .", app.StatusBar.Text);
            Assert.Equal(SAPbouiCOM.BoStatusBarMessageType.smt_Warning, app.StatusBar.MessageType);

            // Show is expected to return Button2, the value passed as its last argument. The
            // client also records the prompt as its last message.
            Assert.Equal(UI.Dialogs.MessageBox.Buttons.Button2, UI.Dialogs.MessageBox.Show("Save changes?", "Yes", "No", UI.Dialogs.MessageBox.Buttons.Button2));
            Assert.Equal("Save changes?", app.LastMessage);

            SendKeys.Send("^F");
            Assert.Equal("^F", app.SentKeys[app.SentKeys.Count - 1]);
        }
    }
}
