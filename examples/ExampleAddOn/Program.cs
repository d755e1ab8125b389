using System;
using System.Linq;
using BelreLio;
using BelreLio.DI;
using BelreLio.DI.UserTables;
using BelreLio.Messaging;
using BelreLio.UI.Components;

namespace ExampleAddOn
{
    /// <summary>
    /// A note, kept in the user table @BLX_NOTES.
    /// </summary>
    [Tablename("BLX_NOTES"), Description("Example notes")]
    public class Note : DTOUserTable
    {
        [ToPersist, Size(100), Description("Text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// An example add-on. The client starts it with the connection string as its first argument.
    /// It keeps a note, adds a menu entry that opens a form listing the notes, and prints what the
    /// framework hands it as the client's events arrive. The last part plays the user at the client.
    /// </summary>
    static class Program
    {
        const string FormType = "BLX_NOTES_FORM";

        static void Main(string[] args)
        {
            ConfirmDialogs();
            B1Connector connector = B1Connector.GetB1Connector();
            Console.WriteLine("Connected to " + connector.Company.CompanyName);

            Note note = new Note();
            note.Text = "Written at " + DateTime.Now.ToString("HH:mm:ss");
            note.Save();
            Note read = new Note();
            read.Code = note.Code;
            read.Load();
            Console.WriteLine("Note " + read.Code + " reads \"" + read.Text + "\"");

            MenuItem entry = MenuItem.CreateNew("BLX_NOTES_MENU");
            entry.Value = "Example notes";
            MenuItem modules = MenuItem.GetFromUID("43520");
            modules.SubMenus.AddMenuItem(entry);
            modules.Load();
            entry.AddHandler_Click(e => Console.WriteLine("Menu " + e.UniqueId + " clicked"), e => OpenForm());

            // The user at the client: opens the entry, presses the button and closes the form.
            SAPbouiCOM.Application client = connector.Application;
            client.ActivateMenuItem("BLX_NOTES_MENU");
            client.Forms.Item("BLX_NOTES1").Items.Item("btnCount").Click();
            client.Forms.Item("BLX_NOTES1").Close();
            Console.WriteLine("Status bar: " + client.StatusBar.Text);
        }

        static void OpenForm()
        {
            Form form = Form.CreateNewForm(FormType, "BLX_NOTES1");
            form.Value = "Notes";
            form.Width = 400;
            form.Height = 300;
            Grid grid = Grid.CreateNew("grdNotes");
            grid.Top = 10;
            grid.Width = 370;
            grid.Height = 200;
            Button count = Button.CreateNew("btnCount");
            count.Value = "Count";
            count.Top = 220;
            form.AddItem(grid);
            form.AddItem(count);
            form.Load();

            Grid.GetFromUID(form, "grdNotes").ExecuteQuery("SELECT \"Code\", \"U_Text\" FROM \"@BLX_NOTES\" ORDER BY \"Code\"");
            Console.WriteLine("Form " + form.UniqueID + " opened with the columns " + string.Join(", ", Grid.GetFromUID(form, "grdNotes").Columns.Values.Select(c => c.UniqueID)));
            Button.GetFromUID(form, "btnCount").AddHandler_ItemPressed(ModeComponent.FormModes.ALL, null, e =>
            {
                int rows = Grid.GetFromUID(e.Form, "grdNotes").Rows.Count;
                Console.WriteLine("Button " + e.ItemUID + " pressed: " + rows + " notes");
                StatusBar.WriteSucess(rows + " notes");
            });
            form.AddHandler_Close(ModeComponent.FormModes.ALL, null, e => Console.WriteLine("Form " + e.FormUID + " closed"));
        }

        /// <summary>
        /// The user confirms the dialogs the framework opens, such as the database connection it asks
        /// for on the first start in a company.
        /// </summary>
        static void ConfirmDialogs()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                {
                    if (f.Modal && f.AcceptButton != null) f.AcceptButton.PerformClick();
                }
            };
            timer.Start();
        }
    }
}
