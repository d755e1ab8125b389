/*
 * Tab page that takes its background colour, text colour and font from the LayoutFactory defaults
 * when constructed. Its component container is created in InitializeComponent and released in
 * Dispose.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BelreLio.UI.Components.Windows
{
    public class SAPTabPage : TabPage
    {
        private System.ComponentModel.IContainer components;

        public SAPTabPage() :  base()
        {
            InitializeComponent();
            this.BackColor = LayoutFactory.getDefaultBgColor();
            this.ForeColor = LayoutFactory.getDefaultFgColor();
            this.Font = new Font(LayoutFactory.getDefaultFontName(), LayoutFactory.getDefaultFontSize());
        }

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
