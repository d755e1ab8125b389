/*
 * Wraps a WinForms save-file dialog and passes its settings straight through, including
 * CreatePrompt, OverwritePrompt and a FileName that can be set in advance. ShowDialog runs the
 * dialog on its own STA thread and blocks the caller until it closes. The result arrives only
 * through events: FileSetEvent receives the chosen path, and FileNotSetEvent fires for every other
 * outcome. Both run on the worker thread before ShowDialog returns.
 */
using System.Windows.Forms;
using System.Threading;

namespace BelreLio.Utils.Windows
{
    public class SaveFileDialog
    {
#pragma warning disable 67
        public delegate void FileSetHandler(string path);
        public event FileSetHandler FileSetEvent;

        public delegate void FileNotSetHandler();
        public event FileNotSetHandler FileNotSetEvent;
#pragma warning restore 67
        /// <summary>
        /// The wrapped dialog lives as long as this object, so FileName and the other settings keep
        /// their values between calls to ShowDialog.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

        public string InitialDirectory
        {
            get { return dialog.InitialDirectory; }
            set { dialog.InitialDirectory = value; }
        }

        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        public int FilterIndex
        {
            get { return dialog.FilterIndex; }
            set { dialog.FilterIndex = value; }
        }

        public bool RestoreDirectory
        {
            get { return dialog.RestoreDirectory; }
            set { dialog.RestoreDirectory = value; }
        }

        public bool CheckFileExists
        {
            get { return dialog.CheckFileExists; }
            set { dialog.CheckFileExists = value; }
        }

        public bool CheckPathExists
        {
            get { return dialog.CheckPathExists; }
            set { dialog.CheckPathExists = value; }
        }

        public bool CreatePrompt
        {
            get { return dialog.CreatePrompt; }
            set { dialog.CreatePrompt = value; }
        }

        public bool OverwritePrompt
        {
            get { return dialog.OverwritePrompt; }
            set { dialog.OverwritePrompt = value; }
        }

        public string FileName
        {
            get { return dialog.FileName; }
            set { dialog.FileName = value; }
        }

        public void ShowDialog()
        {
            Thread thread;
            thread = new Thread(new ThreadStart(this.Open));

            // The apartment state must be set to STA before the thread starts, because common file
            // dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The caller waits here until the dialog closes and every event handler has finished.
            thread.Join();
        }

        private void Open()
        {
            ERPWindow win = new ERPWindow();

            // The foreground window at this moment becomes the owner. Only an OK result counts as
            // a chosen file; Cancel and any other result raise FileNotSetEvent.
            if (dialog.ShowDialog(win) == DialogResult.OK)
            {
                string path = dialog.FileName;
                if (FileSetEvent != null)
                    FileSetEvent(path);
            }
            else
            {
                if (FileNotSetEvent != null)
                    FileNotSetEvent();
            }
        }
    }

    class NamespaceDoc { }
}
