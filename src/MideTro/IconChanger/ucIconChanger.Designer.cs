namespace MideTro.IconChanger
{
    partial class ucIconChanger
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblFilePath = new System.Windows.Forms.Label();
            this.tbFilePath = new System.Windows.Forms.TextBox();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.rbURL = new System.Windows.Forms.RadioButton();
            this.ckbSaveLocalCopy = new System.Windows.Forms.CheckBox();
            this.pbImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFilePath
            // 
            this.lblFilePath.AutoSize = true;
            this.lblFilePath.Location = new System.Drawing.Point(3, 15);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Text = "Image file or web address:";
            // 
            // tbFilePath
            // 
            this.tbFilePath.Location = new System.Drawing.Point(6, 35);
            this.tbFilePath.Name = "tbFilePath";
            this.tbFilePath.Size = new System.Drawing.Size(380, 20);
            this.tbFilePath.TabIndex = 0;
            // 
            // rbLocal
            // 
            this.rbLocal.AutoSize = true;
            this.rbLocal.Checked = true;
            this.rbLocal.Location = new System.Drawing.Point(6, 65);
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.TabIndex = 1;
            this.rbLocal.TabStop = true;
            this.rbLocal.Text = "Local file";
            // 
            // rbURL
            // 
            this.rbURL.AutoSize = true;
            this.rbURL.Location = new System.Drawing.Point(120, 65);
            this.rbURL.Name = "rbURL";
            this.rbURL.TabIndex = 2;
            this.rbURL.Text = "Web address";
            // 
            // ckbSaveLocalCopy
            // 
            this.ckbSaveLocalCopy.AutoSize = true;
            this.ckbSaveLocalCopy.Location = new System.Drawing.Point(6, 92);
            this.ckbSaveLocalCopy.Name = "ckbSaveLocalCopy";
            this.ckbSaveLocalCopy.TabIndex = 3;
            this.ckbSaveLocalCopy.Text = "Save a local copy";
            // 
            // pbImage
            // 
            this.pbImage.Location = new System.Drawing.Point(6, 120);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(120, 40);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // ucIconChanger
            // 
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.tbFilePath);
            this.Controls.Add(this.rbLocal);
            this.Controls.Add(this.rbURL);
            this.Controls.Add(this.ckbSaveLocalCopy);
            this.Controls.Add(this.pbImage);
            this.Name = "ucIconChanger";
            this.Size = new System.Drawing.Size(400, 170);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblFilePath;
        internal System.Windows.Forms.TextBox tbFilePath;
        internal System.Windows.Forms.RadioButton rbLocal;
        internal System.Windows.Forms.RadioButton rbURL;
        internal System.Windows.Forms.CheckBox ckbSaveLocalCopy;
        internal System.Windows.Forms.PictureBox pbImage;
    }
}
