using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelreLio.Properties;

namespace BelreLio.UI.Components.Windows
{
    /// <summary>
    /// A picture box showing the arrow image.
    /// </summary>
    public class SAPArrow : System.Windows.Forms.PictureBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for the arrow, added to the given container
        /// </summary>
        /// <param name="container"></param>
        public SAPArrow(System.ComponentModel.IContainer container)  {  
			// Added to the container first, so the container disposes this control along with its
			// other components.
			container.Add(this);
            InitializeComponent();
            setInitialSettings();
        }

        /// <summary>
        /// Constructor for the arrow. 
        /// </summary>
        public SAPArrow()
        {
            InitializeComponent();
            // Settings follow InitializeComponent, in the same order as the container constructor.
            setInitialSettings();
        }
        /// <summary>
        /// Initial Settings for the Picture Box
        /// </summary>
        private void setInitialSettings()
        {
            this.Image = global::BelreLio.Properties.Resources.saparrow;
            // Fixed 13 by 10 size; with the default size mode the image is not scaled to fit it.
            this.Size = new System.Drawing.Size(13, 10);
        }
        /// <summary>
        /// Releases all resources used by the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal; base.Dispose runs in both
            // cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();            
        }		
    }
}
