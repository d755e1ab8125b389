/*
 * Pairs a label and a borderless text box on one 15-pixel row, passing their text and the box's
 * enabled state through properties; focus given to the control is handed on to the text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelreLio.UI.Components.Windows
{
    public class SAPInput : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private SAPLabel sapLabel;
        private SAPTextBox sapTextBox;

        public string LabelText
        {
            get
            {
                return sapLabel.Text;
            }
            set
            {
                sapLabel.Text = value;
            }
        }
        public string TextBoxText
        {
            get
            {
                return sapTextBox.Text;
            }
            set
            {
                sapTextBox.Text = value;
            }
        }
        public bool TextBoxEnabled
        {
            get
            {
                return sapTextBox.Enabled;
            }
            set
            {
                sapTextBox.Enabled = value;
            }
        }

        public SAPInput()
        {
            // Must run first, because both child fields stay null until it creates them.
            InitializeComponent();
            GotFocus += SAPInput_GotFocus;
            // Copied once here, so later TabIndex changes don't reach the box.
            sapTextBox.TabIndex = TabIndex;
        }

        private void SAPInput_GotFocus(object sender, EventArgs e)
        {
            // Forwards focus so the caret lands in the text box.
            sapTextBox.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sapTextBox = new BelreLio.UI.Components.Windows.SAPTextBox();
            this.sapLabel = new BelreLio.UI.Components.Windows.SAPLabel();
            this.SuspendLayout();
            // 
            // sapTextBox
            // 
            this.sapTextBox.BackColor = System.Drawing.Color.White;
            this.sapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sapTextBox.Font = new System.Drawing.Font("Tahoma", 8F);
            this.sapTextBox.ForeColor = System.Drawing.Color.Black;
            this.sapTextBox.Location = new System.Drawing.Point(72, 1);
            this.sapTextBox.Name = "sapTextBox";
            this.sapTextBox.Size = new System.Drawing.Size(137, 13);
            this.sapTextBox.TabIndex = 2;
            // 
            // sapLabel
            // 
            this.sapLabel.AutoSize = false;
            this.sapLabel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.sapLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            this.sapLabel.Location = new System.Drawing.Point(-1, 1);
            this.sapLabel.Name = "sapLabel";
            this.sapLabel.Size = new System.Drawing.Size(55, 13);
            this.sapLabel.TabIndex = 0;
            this.sapLabel.Text = "sapLabel1";
            // 
            // SAPInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sapTextBox);
            this.Controls.Add(this.sapLabel);
            this.Name = "SAPInput";
            this.Size = new System.Drawing.Size(210, 15);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Controls

        /// <summary>
        /// Exposes the inner box for members the pass-through properties don't cover.
        /// </summary>
        public SAPTextBox SapTextBox
        {
            get
            {
                return sapTextBox;
            }

        }
        #endregion

    }
}
