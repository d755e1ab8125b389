/*
 * Sends keystroke text through the ISendKeys implementation held in Global.SendKeys; the SAP
 * variant passes it to the B1 application, and the web variant does nothing.
 */
namespace BelreLio.Messaging
{
    public static class SendKeys
    {
        public static void Send(string text)
        {
            Global.SendKeys.SendKeys(text);
        }
    }

    internal class SendKeysSAP : ISendKeys
    {
        public void SendKeys(string text)
        {
            B1Connector.GetB1Connector().Application.SendKeys(text);
        }
    }

    internal class SendKeysWeb : ISendKeys
    {
        public void SendKeys(string text)
        {
            
        }
    }
}
