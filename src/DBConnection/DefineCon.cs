/*
 * Shows a fixed-size dialog for the direct database connection, filled in from the connected DI
 * company except for the password. Each read of ConnectionString or HanaConnectionString turns the
 * four entries into a new SQL or HANA builder. When shown modally, OK and Cancel close it through
 * their DialogResult.
 */
using System;
using System.Windows.Forms;

namespace BelreLio.DBConnection
{
    /// <summary>
    /// Dialog that asks for the direct database connection: server, database, user and password.
    /// Server, database and user start with the connected company's values. The same entries are handed
    /// back as SQL and as HANA settings.
    /// </summary>
    internal class DefineCon : Form
    {
        private TextBox server = new TextBox();
        private TextBox database = new TextBox();
        private TextBox user = new TextBox();
        private TextBox password = new TextBox();

        public DefineCon()
        {
            this.Text = "Database connection";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(300, 160);

            // The typed password is masked, and it is never filled in, so it starts empty.
            password.UseSystemPasswordChar = true;
            // Rows are 30 pixels apart, so the last one spans 100 to 120, above the buttons at
            // 128.
            AddRow("Server", server, 10);
            AddRow("Database", database, 40);
            AddRow("User", user, 70);
            AddRow("Password", password, 100);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(130, 128, 75, 23);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(215, 128, 75, 23);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            // Enter presses OK. The example add-on's timer clicks the AcceptButton of every modal
            // form, which confirms the filled-in values unchanged.
            this.AcceptButton = ok;
            this.CancelButton = cancel;

            // GetB1Connector returns its stored instance once it is set, so these three calls read
            // the same company without reconnecting.
            server.Text = B1Connector.GetB1Connector().Company.Server;
            database.Text = B1Connector.GetB1Connector().Company.CompanyDB;
            user.Text = B1Connector.GetB1Connector().Company.DbUserName;
        }

        private void AddRow(string caption, TextBox box, int top)
        {
            Label label = new Label();
            label.Text = caption;
            // The label sits 3 pixels lower than its box so the texts line up; label 10 to 90 and
            // box 100 to 290 fit the 300-pixel width.
            label.SetBounds(10, top + 3, 80, 20);
            box.SetBounds(100, top, 190, 20);
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        /// <summary>
        /// A new SQL builder from the current entries.
        /// </summary>
        public SqlConnStringBuilder ConnectionString
        {
            get
            {
                // Each read builds a fresh builder, so later edits in the boxes don't change one
                // already returned; an empty server and database give an empty ConnectionString.
                SqlConnStringBuilder con = new SqlConnStringBuilder();
                con.Server = server.Text;
                con.Database = database.Text;
                con.UserID = user.Text;
                con.Password = password.Text;
                return con;
            }
        }

        /// <summary>
        /// A new HANA builder from the current entries.
        /// </summary>
        public HanaConnStringBuilder HanaConnectionString
        {
            get
            {
                HanaConnStringBuilder con = new HanaConnStringBuilder();
                con.Server = server.Text;
                con.Database = database.Text;
                con.UserID = user.Text;
                con.Password = password.Text;
                return con;
            }
        }
    }
}
