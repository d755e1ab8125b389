/*
 * Text input styled from LayoutFactory defaults whose background follows its enabled and focus
 * state. InitializeComponent creates a hidden SAPArrow. When the box gets a parent, the arrow is
 * added to that parent just left of the field. The arrow shows while both LinkedObjectType and
 * Text are non-empty, and clicking it opens a form by that type and the current text. Focus and
 * Ctrl+A select all text, and SupportChooseFromList turns Tab into an input key.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.ComponentModel;

namespace BelreLio.UI.Components.Windows
{
    public class SAPTextBox : TextBox
    {

        #region Constants

        /// <summary>
        /// Windows message code for a key press, checked in PreProcessMessage.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;

        #endregion

        #region Attributes

        private SAPArrow sapArrow;
        private bool supportChooseFromList;
        private String linkedObjectType = "";
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor

        public SAPTextBox() : base()
        {
            // Must run before the handlers are wired below, since they all dereference sapArrow.
            InitializeComponent();
            this.Font = new Font(LayoutFactory.getDefaultFontName(), LayoutFactory.getDefaultFontSize());
            this.ForeColor = LayoutFactory.getDefaultInputFieldFgColor();
            if (this.Enabled)
                this.BackColor = LayoutFactory.getDefaultInputFieldBgColor();
            else
                this.BackColor = LayoutFactory.getDefaultInputFieldDisabledBgColor();
            this.EnabledChanged += new EventHandler(SAPTextBox_EnabledChanged);
            this.ParentChanged += new EventHandler(SAPTextBox_ParentChanged);
            this.TextChanged += new EventHandler(SAPTextBox_TextChanged);
            this.Height = LayoutFactory.getDefaultInputFieldHeight();
            this.BorderStyle = LayoutFactory.getDefaultInputFieldBorderStyle();
            this.Width = 137;
        }

        #endregion

        #region Methods

        private void SAPTextBox_ParentChanged(object sender, EventArgs e)
        {
            // The arrow sits in the same parent, just left of the field.
            if (this.Parent != null)
            {
                this.Parent.Controls.Add(sapArrow);
                // Centres the arrow vertically 2 pixels left of the field. For example, Left 100,
                // Top 20 and Height 20 with a 16×16 arrow gives (82, 22). The position is set only
                // when the parent changes, so moving the box later leaves the arrow behind.
                sapArrow.Location = new Point(this.Left - sapArrow.Width - 2, this.Top + (this.Height - sapArrow.Height) / 2);
            }
        }

        private void SAPTextBox_TextChanged(object sender, EventArgs e)
        {
            sapArrow.Visible = linkedObjectType != "" && this.Text != "";
        }
       

        #endregion

        #region EventHanders

        protected void sapArrow_Click(object sender, EventArgs e)
        {
            Form.OpenFormByKey(linkedObjectType, this.Text);
        }

        #endregion


        #region Properties

        [DescriptionAttribute("Enables the TAB key for the KeyDown/Up event."),
        CategoryAttribute("Behaviour")]
        public bool SupportChooseFromList
        {
            get { return this.supportChooseFromList; }
            set { this.supportChooseFromList = value; }
        }


        [DescriptionAttribute("Shows a linked arrow if the TextBox contains any value."),
         CategoryAttribute("Behaviour"),
         DefaultValue("")]
        public String LinkedObjectType
        {
            get { return this.linkedObjectType; }
            // Re-evaluates arrow visibility at once, so changing the type while text is present
            // updates the arrow without waiting for a text change.
            set { this.linkedObjectType = value; SAPTextBox_TextChanged(this, EventArgs.Empty); }
        }

        private void SAPTextBox_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.BackColor = LayoutFactory.getDefaultInputFieldBgColor();
            else
                this.BackColor = LayoutFactory.getDefaultInputFieldDisabledBgColor();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // The focus colour replaces the enabled colour until OnLostFocus restores the normal
            // input colour.
            this.BackColor = LayoutFactory.getDefaultInputFieldSelectedBgColor();
            this.Select(0, this.Text.Length);
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.BackColor = LayoutFactory.getDefaultInputFieldBgColor();
            base.OnLostFocus(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (this.SupportChooseFromList)
            {
                // Returning true keeps Tab inside the control, so KeyDown and KeyUp see it instead
                // of focus moving on.
                if (keyData == Keys.Tab) return true;
            }

            return base.IsInputKey(keyData);
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == WM_KEYDOWN)
            {
                // For WM_KEYDOWN, WParam carries the key code. ModifierKeys must equal Control
                // exactly, so Ctrl+Shift+A does not match. The message still goes on to the base
                // class.
                if (msg.WParam.ToInt32() == (int)Keys.A && ModifierKeys == Keys.Control)
                {
                    this.Select(0, this.Text.Length);
                }
            }
            return base.PreProcessMessage(ref msg);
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
            this.sapArrow = new SAPArrow(this.components);
            this.sapArrow.Visible = false;
            this.sapArrow.Click += new EventHandler(sapArrow_Click);
        }
    }
    #endregion

}
