/*
 * Internal contract for writing plain, success, warning and error text, each with a
 * StatusBar.MessageTime value.
 */
namespace BelreLio.Messaging
{
    interface IStatusBar
    {
        void WriteSucess(string text, StatusBar.MessageTime messageTime);
        void Write(string text, StatusBar.MessageTime messageTime);
        void WriteWarning(string text, StatusBar.MessageTime messageTime);
        void WriteError(string text, StatusBar.MessageTime messageTime);
    }
}
