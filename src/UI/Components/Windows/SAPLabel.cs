/*
 * Windows Forms label that takes its font name, font size and text colour from LayoutFactory's
 * defaults when it is constructed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BelreLio.UI.Components.Windows
{
    /// <summary>
    /// A caption styled from LayoutFactory.
    /// </summary>
    public class SAPLabel : System.Windows.Forms.Label
    {
        public SAPLabel() : base()
        {
            this.Font = new Font(LayoutFactory.getDefaultFontName(), LayoutFactory.getDefaultFontSize());
            this.ForeColor = LayoutFactory.getDefaultFgColor();
        }
    }
}
