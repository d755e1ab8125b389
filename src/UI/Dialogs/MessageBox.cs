/*
 * Shows message boxes with up to three buttons by delegating to the IMessageBox held in
 * Global.MessageBox, and returns the pressed button as a Buttons value. The SAP variant passes the
 * captions and the default button's number to the B1 application's MessageBox and casts the result
 * back to Buttons. The web variant only writes the message to the status bar and returns the
 * default button, or Button1 in the one-button form. ShowDBUpdateWarning asks only once and keeps
 * the answer in static fields.
 */
using System.Windows.Forms;
using SAPbouiCOM;
using BelreLio.Language;

namespace BelreLio.UI.Dialogs
{
    public static class MessageBox
    {
        private static bool showDbUpdateWarning = true;
        private static bool doDbUpdate = false;

        /// <summary>
        /// These numbers are cast to and from int when talking to the B1 MessageBox.
        /// </summary>
        public enum Buttons { Button1 = 1, Button2 = 2, Button3 = 3 };

        public static Buttons Show(string message, string btn1Caption)
        {
            return Global.MessageBox.Show(message, btn1Caption);
        }

        public static Buttons Show(string message, string btn1Caption, string btn2Caption, Buttons defaultButton)
        {
            return Global.MessageBox.Show(message, btn1Caption, btn2Caption, defaultButton);
        }

        public static Buttons Show(string message, string btn1Caption, string btn2Caption, string btn3Caption, Buttons defaultButton)
        {
            return Global.MessageBox.Show(message, btn1Caption, btn2Caption, btn3Caption, defaultButton);
        }

        public static bool ShowDBUpdateWarning()
        {
            if (showDbUpdateWarning == false)
                return doDbUpdate;

            // Cleared before the dialog is shown, so every later call returns the stored answer
            // without asking again.
            showDbUpdateWarning = false;
            string msg = LanguageManager.TranslateKey("Please backup your company database before proceding with the installation. Press Stop to stop the installation.");
            // Continue is the second button, so only a Button2 result sets doDbUpdate. Stop or any
            // other result declines. With the web variant the default Button1 comes back, so the
            // update is declined.
            if (Show(LanguageManager.TranslateKey(msg), 
                    LanguageManager.TranslateKey("Stop"), 
                    LanguageManager.TranslateKey("Continue"),
                    Buttons.Button1) == Buttons.Button2)
            {
                doDbUpdate = true;
            }
            else
            {
                doDbUpdate = false;
            }
            return doDbUpdate;
        }
    }

    internal class MessageBoxSAP : IMessageBox
    {
        public MessageBox.Buttons Show(string message, string btn1Caption)
        {
            return (MessageBox.Buttons) B1Connector.GetB1Connector().Application.MessageBox(message, (int) MessageBox.Buttons.Button1, btn1Caption, "", "");
        }

        public MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, MessageBox.Buttons defaultButton)
        {
            return (MessageBox.Buttons) B1Connector.GetB1Connector().Application.MessageBox(message, (int) defaultButton, btn1Caption, btn2Caption, "");
        }

        public MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, string btn3Caption, Dialogs.MessageBox.Buttons defaultButton)
        {
            return (MessageBox.Buttons) B1Connector.GetB1Connector().Application.MessageBox(message, (int) defaultButton, btn1Caption, btn2Caption, btn3Caption);
        }
    }

    /// <summary>
    /// MBs are ignored, since B1 Web has no equipment for this feature. - Status
    /// </summary>
    internal class MessageBoxWeb : IMessageBox
    {
        public MessageBox.Buttons Show(string message, string btn1Caption)
        {
            Messaging.StatusBar.Write(message);
            
            return MessageBox.Buttons.Button1;
        }


        public MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, MessageBox.Buttons defaultButton)
        {
            Messaging.StatusBar.Write(message);

            return defaultButton;
        }

        public MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, string btn3Caption, Dialogs.MessageBox.Buttons defaultButton)
        {
            Messaging.StatusBar.Write(message);

            return defaultButton;
        }
    }

}
