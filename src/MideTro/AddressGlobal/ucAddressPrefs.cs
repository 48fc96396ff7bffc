/*
 * Builds a preferences panel with one checkbox and two radio buttons inside a group box. The
 * controls are public fields, so a hosting form reads and sets their state directly. Every control
 * name and caption comes from GetLocalizedText.
 */
using System.Windows.Forms;

namespace MideTro.AddressGlobal
{
    public class ucAddressPrefs : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.CheckBox ckbUpdateAddressLabelAutomatically;
        private System.Windows.Forms.GroupBox grpAddress;
        /// <summary>
        /// Both radio buttons sit in grpAddress, so checking one clears the other.
        /// </summary>
        public System.Windows.Forms.RadioButton rbBusinessAddress;
        public System.Windows.Forms.RadioButton rbHomeAddress;

        public ucAddressPrefs()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ckbUpdateAddressLabelAutomatically = new System.Windows.Forms.CheckBox();
            this.grpAddress = new System.Windows.Forms.GroupBox();
            this.rbBusinessAddress = new System.Windows.Forms.RadioButton();
            this.rbHomeAddress = new System.Windows.Forms.RadioButton();
            this.grpAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // ckbUpdateAddressLabelAutomatically
            // 
            this.ckbUpdateAddressLabelAutomatically.AutoSize = true;
            this.ckbUpdateAddressLabelAutomatically.Location = new System.Drawing.Point(12, 10);
            this.ckbUpdateAddressLabelAutomatically.Name = GetLocalizedText(3936);
            this.ckbUpdateAddressLabelAutomatically.Size = new System.Drawing.Size(199, 17);
            this.ckbUpdateAddressLabelAutomatically.TabIndex = 0;
            this.ckbUpdateAddressLabelAutomatically.Text = GetLocalizedText(4008);
            this.ckbUpdateAddressLabelAutomatically.UseVisualStyleBackColor = true;
            // 
            // grpAddress
            // 
            this.grpAddress.Controls.Add(this.rbHomeAddress);
            this.grpAddress.Controls.Add(this.rbBusinessAddress);
            this.grpAddress.Location = new System.Drawing.Point(12, 33);
            this.grpAddress.Name = GetLocalizedText(4084);
            this.grpAddress.Size = new System.Drawing.Size(368, 58);
            this.grpAddress.TabIndex = 1;
            this.grpAddress.TabStop = false;
            this.grpAddress.Text = GetLocalizedText(4106);
            // 
            // rbBusinessAddress
            // 
            this.rbBusinessAddress.AutoSize = true;
            this.rbBusinessAddress.Location = new System.Drawing.Point(48, 22);
            this.rbBusinessAddress.Name = GetLocalizedText(4152);
            this.rbBusinessAddress.Size = new System.Drawing.Size(108, 17);
            this.rbBusinessAddress.TabIndex = 0;
            this.rbBusinessAddress.TabStop = true;
            this.rbBusinessAddress.Text = GetLocalizedText(4190);
            this.rbBusinessAddress.UseVisualStyleBackColor = true;
            // 
            // rbHomeAddress
            // 
            this.rbHomeAddress.AutoSize = true;
            this.rbHomeAddress.Location = new System.Drawing.Point(193, 22);
            this.rbHomeAddress.Name = GetLocalizedText(4226);
            this.rbHomeAddress.Size = new System.Drawing.Size(94, 17);
            this.rbHomeAddress.TabIndex = 1;
            this.rbHomeAddress.TabStop = true;
            this.rbHomeAddress.Text = GetLocalizedText(4256);
            this.rbHomeAddress.UseVisualStyleBackColor = true;
            // 
            // ucAddressPrefs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAddress);
            this.Controls.Add(this.ckbUpdateAddressLabelAutomatically);
            this.Name = GetLocalizedText(4284);
            this.Size = new System.Drawing.Size(396, 123);
            this.grpAddress.ResumeLayout(false);
            this.grpAddress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Resolves the numeric ids used throughout InitializeComponent by returning
        /// ResourceProvider.pf's string for the id.
        /// </summary>
        internal static string GetLocalizedText(int id)
        {
            return global::ResourceProvider.pf(id);
        }
    }
}
