using System;
using SAPbouiCOM;

namespace BelreLio.Messaging
{
    /// <summary>
    /// Class for "SBO Statusbar messages", which are automatically hidden.
    /// Functions are thread safe.
    /// </summary>
    public static partial class StatusBar
    {
        /// <summary>
        /// Writes a success-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display. Success</param>
        public static void WriteSucess(string text)
        {
            // The one-argument overloads all use SHORT.
            WriteSucess(text, MessageTime.SHORT);
        }


        
        /// <summary>
        /// Writes a success-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display. Success</param>
        /// <param name="messageTime">Displaytime in seconds.</param>
        public static void WriteSucess(string text, MessageTime messageTime)
        {
            Global.StatusBar.WriteSucess(text, messageTime);
        }



        /// <summary>
        /// Writes a message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        public static void Write(string text)
        {
            Write(text, MessageTime.SHORT);
        }



        /// <summary>
        /// Writes a message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        /// <param name="messageTime">Displaytime in seconds.</param>
        public static void Write(string text, MessageTime messageTime)
        {
            Global.StatusBar.Write(text, messageTime);
        }




        /// <summary>
        /// Writes a warning-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        public static void WriteWarning(string text)
        {
            WriteWarning(text, MessageTime.SHORT);
        }



        /// <summary>
        /// Writes a warning-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        /// <param name="messageTime">Displaytime in seconds.</param>
        public static void WriteWarning(string text, MessageTime messageTime)
        {
            

            Global.StatusBar.WriteWarning(text, messageTime);
        }




        /// <summary>
        /// Writes an error-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        public static void WriteError(string text)
        {
            WriteError(text, MessageTime.SHORT);
        }



        /// <summary>
        /// Writes an error-message to the statusbar.
        /// </summary>
        /// <param name="text">Message to display.</param>
        /// <param name="messageTime">Displaytime in seconds.</param>
        public static void WriteError(string text, MessageTime messageTime)
        {
            Global.StatusBar.WriteError(text, messageTime);
        }
    }



    /// <summary>
    /// Desktop client writer. Failures are logged and never thrown to the caller.
    /// </summary>
    internal class StatusBarSAP : IStatusBar
    {
        public void WriteSucess(string text, StatusBar.MessageTime messageTime)
        {
            // Serialises writes made through this instance; each call takes the same lock.
            lock (this) //LOCK the thread!
            {
                try
                {
                    Application a = B1Connector.GetB1Connector().Application;
                    // messageTime reaches the SDK as BoMessageTime by a plain cast of its numeric
                    // value.
                    a.StatusBar.SetText(text, (BoMessageTime)messageTime, BoStatusBarMessageType.smt_Success);
                }
                catch (Exception e)
                {
                    Debug.WriteMessage("Statusbar - Success: " + e.Message, Debug.DebugLevel.Exception);
                }
            }
        }

        public void Write(string text, StatusBar.MessageTime messageTime)
        {
            lock (this) //LOCK the thread!
            {
                try
                {
                    Application a = B1Connector.GetB1Connector().Application;
                    a.StatusBar.SetText(text, (BoMessageTime)messageTime, BoStatusBarMessageType.smt_None);
                }
                catch (Exception e)
                {
                    Debug.WriteMessage("Statusbar - Default: " + e.Message, Debug.DebugLevel.Exception);
                }
            }
        }

        public void WriteWarning(string text, StatusBar.MessageTime messageTime)
        {
            lock (this) //LOCK the thread!
            {
                try
                {
                    Application a = B1Connector.GetB1Connector().Application;
                    a.StatusBar.SetText(text, (BoMessageTime)messageTime, BoStatusBarMessageType.smt_Warning);
                }
                catch (Exception e)
                {
                    Debug.WriteMessage("Statusbar - Warning: " + e.Message, Debug.DebugLevel.Exception);
                }
            }
        }

        public void WriteError(string text, StatusBar.MessageTime messageTime)
        {
            lock (this) //LOCK the thread!
            {
                try
                {
                    Application a = B1Connector.GetB1Connector().Application;
                    a.StatusBar.SetText(text, (BoMessageTime)messageTime, BoStatusBarMessageType.smt_Error);
                }
                catch (Exception e)
                {
                    Debug.WriteMessage("Statusbar - Error: " + e.Message, Debug.DebugLevel.Exception);
                }
            }
        }
    }



    /// <summary>
    /// Keeps the last status message and its type for the web view.
    /// </summary>
    internal class StatusBarWeb : IStatusBar
    {
        public enum StatusBarTypes { Normal=0 , Success=1, Warning = 2, Error = 3 }

        /// <summary>
        /// Before any write the type is Normal (0) and the message is null.
        /// </summary>
        public StatusBarTypes statusType;

        public string statusMsg;
        
        public string StatusMsg
        {
            get
            {
                return statusMsg;
            }
            set
            {
                this.statusMsg = value;
            }
        }


        /// <summary>
        /// Read-only; only the Write methods change the type.
        /// </summary>
        public StatusBarTypes StatusType
        {
            get
            {
                return statusType;
            }

        }

        public void WriteSucess(string text, StatusBar.MessageTime messageTime)
        {
            statusMsg = text;
            statusType = StatusBarTypes.Success;
        }

        public void Write(string text, StatusBar.MessageTime messageTime)
        {
            statusMsg = text;
            statusType = StatusBarTypes.Normal;
        }

        public void WriteWarning(string text, StatusBar.MessageTime messageTime)
        {
            statusMsg = text;
            statusType = StatusBarTypes.Warning;
        }

        public void WriteError(string text, StatusBar.MessageTime messageTime)
        {
            statusMsg = text;
            statusType = StatusBarTypes.Error;
        }
    }
}
