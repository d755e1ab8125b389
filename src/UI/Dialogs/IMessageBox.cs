namespace BelreLio.UI.Dialogs
{
    /// <summary>
    /// Front-end message box behind MessageBox: one, two or three buttons, returning the button
    /// chosen.
    /// </summary>
    interface IMessageBox
    {
        MessageBox.Buttons Show(string message, string btn1Caption);
        MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, MessageBox.Buttons defaultButton);
        MessageBox.Buttons Show(string message, string btn1Caption, string btn2Caption, string btn3Caption, MessageBox.Buttons defaultButton);
    }
}
