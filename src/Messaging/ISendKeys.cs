/*
 * Internal contract with a single method that sends a text string.
 */
namespace BelreLio.Messaging
{
    interface ISendKeys
    {
        void SendKeys(string text);
    }
}
