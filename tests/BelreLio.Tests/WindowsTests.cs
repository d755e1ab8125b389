/*
 * The tests place the framework's WinForms controls on a red-backed form, let it process pending
 * messages, render each control to a bitmap with DrawToBitmap, and compare pixel colours with
 * LayoutFactory defaults or fixed colours. Fill takes the most frequent colour in a rectangle, so
 * text and edge pixels do not decide the result. Other tests drive focus, Tab key messages, a
 * reflected arrow click and container disposal. The last test round-trips FormSettings through the
 * database and checks the user fields of its table with SQL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelreLio.UI.Components.Windows;
using BelreLio.UI.Components.Windows.Data;
using BelreLio.Utils;
using Xunit;
using WinForms = System.Windows.Forms;

namespace BelreLio.Tests
{
    /// <summary>The framework's own WinForms controls, shown on the test display.</summary>
    public class WindowsTests
    {
        private static WinForms.Form Show(params WinForms.Control[] controls)
        {
            var form = new WinForms.Form { Width = 420, Height = 300, BackColor = Color.Red };
            form.Controls.AddRange(controls);
            form.Show();
            // DoEvents processes pending messages, so handles, layout and focus are in place
            // before any assertion.
            WinForms.Application.DoEvents();
            return form;
        }

        private static Bitmap Paint(WinForms.Control c)
        {
            // The bitmap is exactly the control's size, and DrawToBitmap renders the control
            // itself, not the screen, so other windows cannot cover it.
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
            return bmp;
        }

        /// <summary>The colour painted most often inside the rectangle.</summary>
        private static int Fill(Bitmap bmp, Rectangle r)
        {
            // Every pixel in the rectangle is collected and the most frequent ARGB value wins. For
            // example, four pixels of A and two of B give A. OrderByDescending is stable, so a tie
            // goes to the colour reached first scanning column by column. An empty rectangle makes
            // First throw.
            var seen = new List<int>();
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++) seen.Add(bmp.GetPixel(x, y).ToArgb());
            return seen.GroupBy(c => c).OrderByDescending(g => g.Count()).First().Key;
        }

        [Fact]
        public void TabControlPaintsItsTabsAndFollowsTheSelection()
        {
            var tabs = new SAPTabControl { Location = new Point(10, 10), Size = new Size(360, 200) };
            tabs.TabPages.Add(new SAPTabPage { Text = "General" });
            tabs.TabPages.Add(new SAPTabPage { Text = "Contacts" });
            int changed = 0;
            tabs.SelectedIndexChanged += (s, e) => changed++;
            using (Show(tabs))
            {
                // These are the expected fills of the selected tab and of an unselected tab.
                int selected = Color.FromArgb(222, 223, 206).ToArgb(), other = Color.FromArgb(206, 207, 189).ToArgb();
                Bitmap bmp = Paint(tabs);
                Assert.Equal(selected, Fill(bmp, tabs.GetTabRect(0)));
                Assert.Equal(other, Fill(bmp, tabs.GetTabRect(1)));
                Rectangle page = tabs.TabPages[0].Bounds;
                // The pixel just left of the page bounds, halfway down, is expected to be a white
                // border line.
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(page.Left - 1, page.Top + page.Height / 2).ToArgb());
                // Near the top right, beyond the last tab, the form's red must show through, so
                // the strip beside the tabs is not painted.
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(tabs.Width - 5, 3).ToArgb());

                tabs.SelectedIndex = 1;
                bmp = Paint(tabs);
                // Setting SelectedIndex raises SelectedIndexChanged exactly once, and the two
                // fills swap.
                Assert.Equal(1, changed);
                Assert.Equal(other, Fill(bmp, tabs.GetTabRect(0)));
                Assert.Equal(selected, Fill(bmp, tabs.GetTabRect(1)));
            }
        }

        [Fact]
        public void TabPagesPaintTheDefaultBackgroundAndShowOnlyTheSelectedPagesControls()
        {
            var tabs = new SAPTabControl { Location = new Point(10, 10), Size = new Size(360, 200) };
            var general = new SAPTabPage { Text = "General" };
            var contacts = new SAPTabPage { Text = "Contacts" };
            var name = new SAPInput { Location = new Point(5, 5) };
            general.Controls.Add(name);
            tabs.TabPages.AddRange(new WinForms.TabPage[] { general, contacts });
            using (Show(tabs))
            {
                // The sampled strip starts 30 pixels down and is 50 pixels high, inside the page
                // area.
                Assert.Equal(LayoutFactory.getDefaultBgColor().ToArgb(), Fill(Paint(general), new Rectangle(0, 30, general.Width, 50)));
                Assert.True(name.Visible);
                // Switching tabs hides the General page, and a control inside a hidden page
                // reports Visible as false.
                tabs.SelectedTab = contacts;
                Assert.False(name.Visible);
                Assert.True(contacts.Visible);
            }
        }

        [Fact]
        public void LabelsAndFieldsArePaintedInTheLayoutFactoryLook()
        {
            var label = new SAPLabel { Text = "WWWW", Location = new Point(5, 5), AutoSize = true };
            var field = new SAPTextBox { Location = new Point(80, 5) };
            var other = new SAPTextBox { Location = new Point(80, 30) };
            using (Show(label, field, other))
            {
                // The whole field area is sampled, so the background colour decides the result
                // rather than the text.
                Func<int> fieldColour = () => Fill(Paint(field), new Rectangle(0, 0, field.Width, field.Height));
                field.Focus();
                Assert.Equal(LayoutFactory.getDefaultInputFieldSelectedBgColor().ToArgb(), fieldColour());
                other.Focus();
                Assert.Equal(LayoutFactory.getDefaultInputFieldBgColor().ToArgb(), fieldColour());
                field.Enabled = false;
                // A disabled field uses its own background colour, even though another field now
                // holds the focus.
                Assert.Equal(LayoutFactory.getDefaultInputFieldDisabledBgColor().ToArgb(), fieldColour());
                Bitmap text = Paint(label);
                // The label text covers only a few pixels, so the check only asks that the
                // foreground colour appears somewhere in the label's bitmap.
                Assert.Contains(LayoutFactory.getDefaultFgColor().ToArgb(), Enumerable.Range(0, label.Width).SelectMany(x => Enumerable.Range(0, label.Height).Select(y => text.GetPixel(x, y).ToArgb())));
            }
        }

        [Fact]
        public void TextBoxSelectsItsTextOnFocusAndItsArrowOpensTheLinkedRecord()
        {
            var app = Client.App;
            var field = new SAPTextBox { Location = new Point(60, 10), Text = "BLT_WIN_C1", LinkedObjectType = "2" };
            using (Show(field))
            {
                // The arrow is placed in the text box's parent as a sibling, not inside the text
                // box, and lies to its left.
                SAPArrow arrow = field.Parent.Controls.OfType<SAPArrow>().Single();
                Assert.True(arrow.Visible);
                Assert.True(arrow.Right < field.Left);
                field.Focus();
                Assert.Equal("BLT_WIN_C1", field.SelectedText);
                // OnClick is protected, so it is invoked through reflection to click the arrow
                // without real mouse input.
                typeof(WinForms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(arrow, new object[] { EventArgs.Empty });
                // The form opened by the click is found by title, which must equal the field text,
                // and its TypeEx must equal LinkedObjectType.
                SAPbouiCOM.Form opened = app.Forms.Cast<SAPbouiCOM.Form>().Single(f => f.Title == "BLT_WIN_C1");
                Assert.Equal("2", opened.TypeEx);
                opened.Close();
                // Clearing the text hides the arrow, since there is no record to open.
                field.Text = "";
                Assert.False(arrow.Visible);
            }
        }

        [Fact]
        public void TabStaysInTheTextBoxOnlyWhenItSupportsChooseFromList()
        {
            var first = new SAPTextBox { Location = new Point(10, 10), SupportChooseFromList = true };
            var second = new SAPTextBox { Location = new Point(10, 40) };
            using (Show(first, second))
            {
                first.Focus();
                // This builds a key message carrying the Tab key for the first box's handle.
                var tab = WinForms.Message.Create(first.Handle, 0x100, (IntPtr)WinForms.Keys.Tab, IntPtr.Zero);
                // With SupportChooseFromList on, PreProcessMessage returns false, so focus stays
                // in the box; with it off, the message is handled as navigation and focus moves to
                // the second box.
                Assert.False(first.PreProcessMessage(ref tab));
                Assert.True(first.Focused);
                first.SupportChooseFromList = false;
                Assert.True(first.PreProcessMessage(ref tab));
                Assert.True(second.Focused);
            }
        }

        [Fact]
        public void InputShowsItsCaptionAndValueAndPassesFocusToItsField()
        {
            var input = new SAPInput { Location = new Point(10, 10), LabelText = "Partner", TextBoxText = "Muster AG" };
            var other = new SAPTextBox { Location = new Point(10, 40) };
            using (Show(input, other))
            {
                SAPLabel caption = input.Controls.OfType<SAPLabel>().Single();
                Assert.Equal("Partner", caption.Text);
                // The caption is a separate label inside the input and sits left of its text box.
                Assert.True(caption.Right < input.SapTextBox.Left);
                other.Focus();
                // Focus is first moved away, so focusing the input must hand the focus to its
                // inner text box, which then selects all of its text.
                input.Focus();
                Assert.True(input.SapTextBox.Focused);
                Assert.Equal("Muster AG", input.SapTextBox.SelectedText);
                // TextBoxEnabled affects only the text box; the caption stays enabled.
                input.TextBoxEnabled = false;
                Assert.False(input.SapTextBox.Enabled);
                Assert.True(caption.Enabled);
            }
        }

        [Fact]
        public void ArrowShowsItsImageAndIsDisposedWithItsContainer()
        {
            var container = new System.ComponentModel.Container();
            // Creating the arrow with a container registers it there, so disposing the container
            // disposes the arrow and removes it from the form's Controls.
            var arrow = new SAPArrow(container) { Location = new Point(10, 10) };
            using (WinForms.Form form = Show(arrow))
            {
                // The arrow's size matches its image, 13 by 10.
                Assert.Equal(new Size(13, 10), arrow.Size);
                Assert.Equal(new Size(13, 10), arrow.Image.Size);
                // The centre pixel of the rendered arrow must match the same pixel of its image.
                Assert.Equal(((Bitmap)arrow.Image).GetPixel(6, 5).ToArgb(), Paint(arrow).GetPixel(6, 5).ToArgb());
                container.Dispose();
                Assert.True(arrow.IsDisposed);
                Assert.Empty(form.Controls);
            }
        }

        [Fact]
        public void FormSettingsStoreAFormsPlaceAndSizeForAUser()
        {
            Assert.NotNull(Client.App);
            var stored = new FormSettings { FormType = "BLT_WIN_FS", UserId = 1, Dimension = new Rectangle(10, 20, 640, 480) };
            stored.Save();
            // Save assigns Code, and loading a new instance by that Code must return the stored
            // type, user and rectangle.
            var loaded = new FormSettings { Code = stored.Code };
            loaded.Load();
            Assert.Equal("BLT_WIN_FS", loaded.FormType);
            Assert.Equal(1, loaded.UserId);
            Assert.Equal(new Rectangle(10, 20, 640, 480), loaded.Dimension);
            // STRING_AGG joins each user field of the settings table as alias, type and size,
            // ordered by alias, so the assertion fixes the table's exact field layout in one
            // string.
            var cmd = SQL.CreateCommand("SELECT STRING_AGG(\"AliasID\" || ',' || \"TypeID\" || ',' || \"EditSize\", ';' ORDER BY \"AliasID\") FROM \"CUFD\" WHERE \"TableID\" = ?");
            cmd.Parameters.Add(SQL.CreateParameter("?", "@COR_COR_FS"));
            Assert.Equal("DeletedF,0,1;FormType,0,64;Height,2,4;Left,2,4;Top,2,4;UserId,2,4;Width,2,4", Convert.ToString(SQL.ExecuteScalar(cmd)));
        }
    }
}
