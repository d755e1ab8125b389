/*
 * Draws its own tab strip. The constructor turns on user painting and double buffering. OnPaint
 * then draws every tab header, a white border around the page area, and a line over the selected
 * tab's lower edge, in that order. Each header outline is a GraphicsPath that GetPath builds from
 * GetTabRect; it is filled, outlined, and then its text is drawn on top. The parent is painted
 * behind the control, so the area beside the tabs shows the parent's content.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BelreLio.UI.Components.Windows
{
    using Rectangle = System.Drawing.Rectangle;

    public class SAPTabControl : TabControl
    {
        private System.ComponentModel.IContainer components;

        public SAPTabControl()
        {
            this.BackColor = LayoutFactory.getDefaultBgColor();
            this.ForeColor = LayoutFactory.getDefaultFgColor();
            this.Font = new Font(LayoutFactory.getDefaultFontName(), LayoutFactory.getDefaultFontSize());
            // UserPaint makes OnPaint responsible for all drawing, so the paths below replace the
            // system-drawn tabs. Double buffering keeps the repeated per-tab drawing from
            // flickering, and ResizeRedraw repaints the whole control on resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.ResizeRedraw = true;

            // A width of 0 with Normal size mode leaves each tab's width to its text, while the
            // height fixes the header strip at 15 pixels. Every GetTabRect result, and so all the
            // path geometry below, derives from this.
            ItemSize = new Size(0, 15);
            SizeMode = TabSizeMode.Normal;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Paints the parent's background and content into this control's graphics, so the
            // parent shows through wherever no tab or border is drawn.
            InvokePaintBackground(this.Parent, pevent);
            InvokePaint(this.Parent, pevent);
        }

        /// <summary>
        /// The selected tab must be drawn last, because its line is meant to cover the page border
        /// beneath the tab and join the tab to the page.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintAllTheTabs(e);
            PaintTheTabPageBorder(e);
            PaintTheSelectedTab(e);
        }

        private void PaintAllTheTabs(PaintEventArgs e)
        {
            if (TabCount > 0)
            {
                for (int i = 0; i < this.TabCount; i++)
                {
                    PaintTab(e, i);
                }
            }
        }

        private void PaintTab(PaintEventArgs e, int index)
        {
            if (index < 0)
                return;

            // The path is built once and shared by the fill and the outline, so both trace exactly
            // the same shape.
            GraphicsPath TabBounds = GetPath(index);

            PaintTabBackground(e.Graphics, index, TabBounds);
            PaintTabBorder(e.Graphics, index, TabBounds);
            PaintTabText(e.Graphics, index);
        }

        private void PaintTabBackground(Graphics graph, int index, GraphicsPath path)
        {
            Rectangle tabBounds = this.GetTabRect(index);

            Brush b;
            // The selected tab gets the lighter fill. PaintTheSelectedTab uses the same RGB value
            // for its line, so the two must change together.
            if (index == this.SelectedIndex)
            {
                b = new SolidBrush(Color.FromArgb(222, 223, 206));
            }
            else
            {
                b = new SolidBrush(Color.FromArgb(206, 207, 189));
            }

            graph.FillPath(b, path);
            b.Dispose();
        }
        private void PaintTabBorder(Graphics graph, int index, GraphicsPath path)
        {
            Pen p;
            if (index == this.SelectedIndex)
            {
                p = new Pen(Color.White);
            }
            else
            {
                p = new Pen(Color.White);
            }
            graph.DrawPath(p, path);
            p.Dispose();
        }

        private void PaintTabText(Graphics graph, int index)
        {
            // 1. Get where to draw!
            Rectangle tabbounds = this.GetTabRect(index);
            // The first tab's text starts one tab-height in, past the long slanted left edge that
            // GetPath draws for index 0. For example, a rect with Left 2, Width 60 and Height 15
            // gives text bounds starting at x 17 with width 45. The other tabs skip only 5 pixels
            // for their small corner.
            Rectangle stringBounds = new Rectangle(tabbounds.Left + tabbounds.Height, tabbounds.Top, tabbounds.Width - tabbounds.Height, tabbounds.Height);

            if (index > 0)
            {
                stringBounds = new Rectangle(tabbounds.Left + 5, tabbounds.Top, tabbounds.Width - 5, tabbounds.Height);
            }

            // 2. Get what to draw
            string tabHeader = this.TabPages[index].Text;

            // 3. Get format of string (centered)
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            // Far aligns the text to the bottom of the header rect. EllipsisCharacter trims a
            // title that is too long instead of letting it run past the tab.
            stringFormat.LineAlignment = StringAlignment.Far;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;

            // 4. Create Brush
            SolidBrush textBrush = new SolidBrush(this.ForeColor);

            // 5. Draw the text
            graph.DrawString(tabHeader, this.TabPages[index].Font, textBrush, stringBounds, stringFormat);

            textBrush.Dispose();

        }
        private void PaintTheTabPageBorder(PaintEventArgs e)
        {
            if(TabCount>0)
            {
                // All pages of a TabControl share one display area, so the first page's bounds
                // stand for whichever page is shown. Inflate(1, 1) puts the white line one pixel
                // outside the page.
                Rectangle rect = TabPages[0].Bounds;
                rect.Inflate(1, 1);
                ControlPaint.DrawBorder(e.Graphics, rect, Color.White, ButtonBorderStyle.Solid);
            }
        }
        private void PaintTheSelectedTab(PaintEventArgs e)
        {
            int secondRight = 0;

            // SelectedIndex -1 means no selection, so nothing is drawn. For index 0 the line
            // starts 2 pixels in to stay inside the slanted edge. For example, a selected tab with
            // Left 60, Right 120 and Bottom 17 gets a line from (60,18) to (118,18).
            switch (SelectedIndex)
            {
                case 0:
                    Rectangle tabRect = this.GetTabRect(this.SelectedIndex);
                    secondRight = tabRect.Right;
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(222, 223, 206)), tabRect.Left + 2, tabRect.Bottom + 1, secondRight - 2, tabRect.Bottom + 1);
                    break;
                case -1:
                    break;
                default:
                    Rectangle tabRect1 = this.GetTabRect(this.SelectedIndex);
                    secondRight = tabRect1.Right;
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(222, 223, 206)), tabRect1.Left, tabRect1.Bottom + 1, secondRight - 2, tabRect1.Bottom + 1);
                    break;

            }
        }
        /// <summary>
        /// Index 0 is checked before selection, so the first tab has one shape whether selected or
        /// not: a diagonal from its bottom-left rising over one tab-height, then the top and the
        /// right edge, left open along the bottom. The other tabs get a small chamfered top-left
        /// corner and are closed along the bottom. Unselected ones start one pixel further left
        /// than the selected one.
        /// </summary>
        private GraphicsPath GetPath(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.Reset();

            Rectangle tabBounds = GetTabRect(index);
            if (index == 0)
            {
                path.AddLine(tabBounds.Left + 1, tabBounds.Bottom + 1, tabBounds.Left + tabBounds.Height, tabBounds.Top + 2);
                path.AddLine(tabBounds.Left + tabBounds.Height + 4, tabBounds.Top, tabBounds.Right - 3, tabBounds.Top);
                path.AddLine(tabBounds.Right - 1, tabBounds.Top + 2, tabBounds.Right - 1, tabBounds.Bottom + 1);
            }
            else if (index == this.SelectedIndex)
            {
                path.AddLine(tabBounds.Left + 1, tabBounds.Top + 5, tabBounds.Left + 4, tabBounds.Top + 2);
                path.AddLine(tabBounds.Left + 8, tabBounds.Top, tabBounds.Right - 3, tabBounds.Top);
                path.AddLine(tabBounds.Right - 1, tabBounds.Top + 2, tabBounds.Right - 1, tabBounds.Bottom + 1);
                path.AddLine(tabBounds.Right - 1, tabBounds.Bottom + 1, tabBounds.Left + 1, tabBounds.Bottom + 1);
            }
            else
            {
               
                path.AddLine(tabBounds.Left, tabBounds.Top + 6, tabBounds.Left + 4, tabBounds.Top + 2);
                path.AddLine(tabBounds.Left + 8, tabBounds.Top, tabBounds.Right - 3, tabBounds.Top);
                path.AddLine(tabBounds.Right - 1, tabBounds.Top + 2, tabBounds.Right - 1, tabBounds.Bottom + 1);
                path.AddLine(tabBounds.Right - 1, tabBounds.Bottom + 1, tabBounds.Left, tabBounds.Bottom + 1);
            }
            return path;
        }
        /// <summary>
        /// Releases the components container when one exists, then lets the base TabControl free
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
