/*
 * Wraps a WinForms open-file dialog, passes its main settings straight through as properties, and
 * reports the result through events instead of a return value. ShowDialog runs the dialog on its
 * own STA thread and blocks until the dialog closes, so the handlers run on that worker thread
 * before ShowDialog returns. The dialog's owner is whichever window is in the foreground when it
 * opens.
 */
using System.Windows.Forms;
using System.Threading;

namespace BelreLio.Utils.Windows
{
    public class OpenFileDialog
    {
#pragma warning disable 67
        public delegate void FileSetHandler(string path);
        public event FileSetHandler FileSetEvent;

        public delegate void FileNotSetHandler();
        public event FileNotSetHandler FileNotSetEvent;
#pragma warning restore 67
        private System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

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

        public bool Multiselect
        {
            get { return dialog.Multiselect; }
            set { dialog.Multiselect = value; }
        }

        public void ShowDialog()
        {
            Thread thread;
            thread = new Thread(new ThreadStart(this.Open));
            
            // Common file dialogs need a single-threaded apartment, and the apartment state must
            // be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join blocks the caller, so handlers must be attached to FileSetEvent or
            // FileNotSetEvent before ShowDialog is called.
            thread.Join();
        }

        private void Open()
        {
            ERPWindow win = new ERPWindow();

            // Any result other than OK raises FileNotSetEvent. Only FileName is passed on, which
            // is the first file when several are selected.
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

}
