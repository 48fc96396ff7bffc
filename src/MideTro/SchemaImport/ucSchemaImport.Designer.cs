namespace MideTro.SchemaImport
{
    partial class ucSchemaImport
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSchemaImport));
            this.picActLogo = new System.Windows.Forms.PictureBox();
            this.lblImportSchemaDescription1 = new System.Windows.Forms.Label();
            this.lblImportSchema = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.pnlNavigation = new System.Windows.Forms.Panel();
            this.tabControl = new TablessControl();
            this.tabWelcome = new System.Windows.Forms.TabPage();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblImportSchemaName = new System.Windows.Forms.Label();
            this.lblAdvice = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lblWelcome = new System.Windows.Forms.Label();
            this.tabImportFinalReport = new System.Windows.Forms.TabPage();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStageImportNotStarted = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblActImportPADFileUsedDesc = new System.Windows.Forms.Label();
            this.lblActImportComplete = new System.Windows.Forms.Label();
            this.tabImportOptions = new System.Windows.Forms.TabPage();
            this.cbOpenFile = new System.Windows.Forms.CheckBox();
            this.tabImportStuff = new System.Windows.Forms.TabPage();
            this.lblImportInformation = new System.Windows.Forms.Label();
            this.lblStageImportComplete = new System.Windows.Forms.Label();
            this.tabImportFinish = new System.Windows.Forms.TabPage();
            this.gbEntityOptions = new System.Windows.Forms.GroupBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.tabImportComplete = new System.Windows.Forms.TabPage();
            this.lblReportingLog = new System.Windows.Forms.Label();
            this.lblPAD = new System.Windows.Forms.Label();
            this.cbSaveLogToFile = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picActLogo)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.pnlNavigation.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabWelcome.SuspendLayout();
            this.tabImportFinalReport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabImportOptions.SuspendLayout();
            this.tabImportStuff.SuspendLayout();
            this.tabImportFinish.SuspendLayout();
            this.gbEntityOptions.SuspendLayout();
            this.tabImportComplete.SuspendLayout();
            this.SuspendLayout();
            // 
            // picActLogo
            // 
            this.picActLogo.Image = ((System.Drawing.Image)(resources.GetObject(GetResourceString(6536))));
            this.picActLogo.Location = new System.Drawing.Point(528, 3);
            this.picActLogo.Name = "picActLogo";
            this.picActLogo.Size = new System.Drawing.Size(94, 82);
            this.picActLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picActLogo.TabIndex = 2;
            this.picActLogo.TabStop = false;
            // 
            // lblImportSchemaDescription1
            // 
            this.lblImportSchemaDescription1.BackColor = System.Drawing.Color.Transparent;
            this.lblImportSchemaDescription1.Location = new System.Drawing.Point(15, 42);
            this.lblImportSchemaDescription1.Name = "lblImportSchemaDescription1";
            this.lblImportSchemaDescription1.Size = new System.Drawing.Size(507, 42);
            this.lblImportSchemaDescription1.TabIndex = 1;
            this.lblImportSchemaDescription1.Text = "%schemaimportdescription%";
            // 
            // lblImportSchema
            // 
            this.lblImportSchema.AutoSize = true;
            this.lblImportSchema.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImportSchema.Location = new System.Drawing.Point(15, 22);
            this.lblImportSchema.Name = "lblImportSchema";
            this.lblImportSchema.Size = new System.Drawing.Size(66, 15);
            this.lblImportSchema.TabIndex = 0;
            this.lblImportSchema.Text = GetResourceString(5276);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.Controls.Add(this.picActLogo);
            this.pnlHeader.Controls.Add(this.lblImportSchemaDescription1);
            this.pnlHeader.Controls.Add(this.lblImportSchema);
            this.pnlHeader.Location = new System.Drawing.Point(3, 3);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(648, 88);
            this.pnlHeader.TabIndex = 9;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Enabled = false;
            this.btnPrevious.Location = new System.Drawing.Point(307, 12);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.TabIndex = 2;
            this.btnPrevious.Text = "< &Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(388, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "&Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(550, 11);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.OnCloseClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(550, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Enabled = false;
            this.btnFinish.Location = new System.Drawing.Point(469, 12);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 4;
            this.btnFinish.Text = "&Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // pnlNavigation
            // 
            this.pnlNavigation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNavigation.Controls.Add(this.btnPrevious);
            this.pnlNavigation.Controls.Add(this.btnNext);
            this.pnlNavigation.Controls.Add(this.btnCancel);
            this.pnlNavigation.Controls.Add(this.btnFinish);
            this.pnlNavigation.Controls.Add(this.btnClose);
            this.pnlNavigation.Location = new System.Drawing.Point(-2, 393);
            this.pnlNavigation.Name = "pnlNavigation";
            this.pnlNavigation.Size = new System.Drawing.Size(676, 87);
            this.pnlNavigation.TabIndex = 10;
            this.pnlNavigation.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlNavigation_Paint);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabWelcome);
            this.tabControl.Controls.Add(this.tabImportFinalReport);
            this.tabControl.Controls.Add(this.tabImportOptions);
            this.tabControl.Controls.Add(this.tabImportStuff);
            this.tabControl.Controls.Add(this.tabImportFinish);
            this.tabControl.Controls.Add(this.tabImportComplete);
            this.tabControl.Location = new System.Drawing.Point(9, 91);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(616, 309);
            this.tabControl.TabIndex = 8;
            this.tabControl.TabStop = false;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabWelcome
            // 
            this.tabWelcome.BackColor = System.Drawing.SystemColors.Control;
            this.tabWelcome.Controls.Add(this.linkLabel1);
            this.tabWelcome.Controls.Add(this.lblImportSchemaName);
            this.tabWelcome.Controls.Add(this.lblAdvice);
            this.tabWelcome.Controls.Add(this.lblInstructions);
            this.tabWelcome.Controls.Add(this.lblWelcome);
            this.tabWelcome.Location = new System.Drawing.Point(4, 22);
            this.tabWelcome.Name = "tabWelcome";
            this.tabWelcome.Padding = new System.Windows.Forms.Padding(3);
            this.tabWelcome.Size = new System.Drawing.Size(608, 283);
            this.tabWelcome.TabIndex = 0;
            this.tabWelcome.Text = GetResourceString(5276);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(39, 252);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(28, 13);
            this.linkLabel1.TabIndex = 3;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Return to the Plugin Gallery and request more help";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lblImportSchemaName
            // 
            this.lblImportSchemaName.AutoSize = true;
            this.lblImportSchemaName.Location = new System.Drawing.Point(64, 252);
            this.lblImportSchemaName.Name = "lblImportSchemaName";
            this.lblImportSchemaName.Size = new System.Drawing.Size(131, 13);
            this.lblImportSchemaName.TabIndex = 4;
            this.lblImportSchemaName.Text = "%schemaimportheader%";
            // 
            // lblAdvice
            // 
            this.lblAdvice.AutoSize = true;
            this.lblAdvice.Location = new System.Drawing.Point(11, 252);
            this.lblAdvice.Name = "lblAdvice";
            this.lblAdvice.Size = new System.Drawing.Size(30, 13);
            this.lblAdvice.TabIndex = 2;
            this.lblAdvice.Text = "Here";
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new System.Drawing.Point(11, 218);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(591, 34);
            this.lblInstructions.TabIndex = 1;
            this.lblInstructions.Text = GetResourceString(7124);
            // 
            // lblWelcome
            // 
            this.lblWelcome.Location = new System.Drawing.Point(11, 26);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(529, 57);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = GetResourceString(7506);
            // 
            // tabImportFinalReport
            // 
            this.tabImportFinalReport.BackColor = System.Drawing.SystemColors.Control;
            this.tabImportFinalReport.Controls.Add(this.lblStatus);
            this.tabImportFinalReport.Controls.Add(this.lblStageImportNotStarted);
            this.tabImportFinalReport.Controls.Add(this.pictureBox3);
            this.tabImportFinalReport.Controls.Add(this.pictureBox2);
            this.tabImportFinalReport.Controls.Add(this.lblActImportPADFileUsedDesc);
            this.tabImportFinalReport.Controls.Add(this.lblActImportComplete);
            this.tabImportFinalReport.Location = new System.Drawing.Point(4, 22);
            this.tabImportFinalReport.Name = "tabImportFinalReport";
            this.tabImportFinalReport.Padding = new System.Windows.Forms.Padding(3);
            this.tabImportFinalReport.Size = new System.Drawing.Size(608, 283);
            this.tabImportFinalReport.TabIndex = 1;
            this.tabImportFinalReport.Text = "Final Report";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(69, 245);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 3;
            // 
            // lblStageImportNotStarted
            // 
            this.lblStageImportNotStarted.AutoSize = true;
            this.lblStageImportNotStarted.Location = new System.Drawing.Point(6, 19);
            this.lblStageImportNotStarted.Name = "lblStageImportNotStarted";
            this.lblStageImportNotStarted.Size = new System.Drawing.Size(118, 13);
            this.lblStageImportNotStarted.TabIndex = 2;
            this.lblStageImportNotStarted.Text = "Schema has been exported";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Location = new System.Drawing.Point(15, 95);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(41, 33);
            this.pictureBox3.TabIndex = 1;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(15, 50);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(41, 33);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // lblActImportPADFileUsedDesc
            // 
            this.lblActImportPADFileUsedDesc.AutoSize = true;
            this.lblActImportPADFileUsedDesc.Location = new System.Drawing.Point(62, 106);
            this.lblActImportPADFileUsedDesc.Name = "lblActImportPADFileUsedDesc";
            this.lblActImportPADFileUsedDesc.Size = new System.Drawing.Size(237, 13);
            this.lblActImportPADFileUsedDesc.TabIndex = 0;
            this.lblActImportPADFileUsedDesc.Text = "Act! PAD file that was used for the schema import:";
            // 
            // lblActImportComplete
            // 
            this.lblActImportComplete.AutoSize = true;
            this.lblActImportComplete.Location = new System.Drawing.Point(62, 61);
            this.lblActImportComplete.Name = "lblActImportComplete";
            this.lblActImportComplete.Size = new System.Drawing.Size(182, 13);
            this.lblActImportComplete.TabIndex = 0;
            this.lblActImportComplete.Text = "xxAct! schema has been imported";
            // 
            // tabImportOptions
            // 
            this.tabImportOptions.BackColor = System.Drawing.SystemColors.Control;
            this.tabImportOptions.Controls.Add(this.cbSaveLogToFile);
            this.tabImportOptions.Controls.Add(this.cbOpenFile);
            this.tabImportOptions.Controls.Add(this.lblPAD);
            this.tabImportOptions.Location = new System.Drawing.Point(4, 22);
            this.tabImportOptions.Name = "tabImportOptions";
            this.tabImportOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabImportOptions.Size = new System.Drawing.Size(608, 283);
            this.tabImportOptions.TabIndex = 3;
            this.tabImportOptions.Text = GetResourceString(8254);
            // 
            // cbOpenFile
            // 
            this.cbOpenFile.AutoSize = true;
            this.cbOpenFile.Checked = true;
            this.cbOpenFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbOpenFile.Location = new System.Drawing.Point(20, 37);
            this.cbOpenFile.Name = "cbOpenFile";
            this.cbOpenFile.Size = new System.Drawing.Size(109, 17);
            this.cbOpenFile.TabIndex = 7;
            this.cbOpenFile.Text = "Open PAD File";
            this.cbOpenFile.UseVisualStyleBackColor = true;
            // 
            // tabImportStuff
            // 
            this.tabImportStuff.BackColor = System.Drawing.SystemColors.Control;
            this.tabImportStuff.Controls.Add(this.lblImportInformation);
            this.tabImportStuff.Controls.Add(this.lblStageImportComplete);
            this.tabImportStuff.Location = new System.Drawing.Point(4, 22);
            this.tabImportStuff.Name = "tabImportStuff";
            this.tabImportStuff.Padding = new System.Windows.Forms.Padding(3);
            this.tabImportStuff.Size = new System.Drawing.Size(608, 283);
            this.tabImportStuff.TabIndex = 2;
            this.tabImportStuff.Text = "Importing";
            // 
            // lblImportInformation
            // 
            this.lblImportInformation.Location = new System.Drawing.Point(27, 46);
            this.lblImportInformation.Name = "lblImportInformation";
            this.lblImportInformation.Size = new System.Drawing.Size(578, 61);
            this.lblImportInformation.TabIndex = 2;
            this.lblImportInformation.Text = GetResourceString(8412);
            // 
            // lblStageImportComplete
            // 
            this.lblStageImportComplete.Location = new System.Drawing.Point(25, 23);
            this.lblStageImportComplete.Name = "lblStageImportComplete";
            this.lblStageImportComplete.Size = new System.Drawing.Size(522, 18);
            this.lblStageImportComplete.TabIndex = 0;
            this.lblStageImportComplete.Text = "Unable to export data";
            // 
            // tabImportFinish
            // 
            this.tabImportFinish.BackColor = System.Drawing.SystemColors.Control;
            this.tabImportFinish.Controls.Add(this.gbEntityOptions);
            this.tabImportFinish.Location = new System.Drawing.Point(4, 22);
            this.tabImportFinish.Name = "tabImportFinish";
            this.tabImportFinish.Size = new System.Drawing.Size(608, 283);
            this.tabImportFinish.TabIndex = 4;
            this.tabImportFinish.Text = "Finish";
            // 
            // gbEntityOptions
            // 
            this.gbEntityOptions.Controls.Add(this.txtLog);
            this.gbEntityOptions.Location = new System.Drawing.Point(8, 3);
            this.gbEntityOptions.Name = "gbEntityOptions";
            this.gbEntityOptions.Size = new System.Drawing.Size(597, 258);
            this.gbEntityOptions.TabIndex = 1;
            this.gbEntityOptions.TabStop = false;
            this.gbEntityOptions.Text = "Final Options";
            // 
            // txtLog
            // 
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.Location = new System.Drawing.Point(3, 16);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(591, 239);
            this.txtLog.TabIndex = 0;
            // 
            // tabImportComplete
            // 
            this.tabImportComplete.BackColor = System.Drawing.SystemColors.Control;
            this.tabImportComplete.Controls.Add(this.lblReportingLog);
            this.tabImportComplete.Location = new System.Drawing.Point(4, 22);
            this.tabImportComplete.Name = "tabImportComplete";
            this.tabImportComplete.Size = new System.Drawing.Size(608, 283);
            this.tabImportComplete.TabIndex = 5;
            this.tabImportComplete.Text = GetResourceString(8896);
            // 
            // lblReportingLog
            // 
            this.lblReportingLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReportingLog.Location = new System.Drawing.Point(16, 18);
            this.lblReportingLog.Name = "lblReportingLog";
            this.lblReportingLog.Size = new System.Drawing.Size(529, 57);
            this.lblReportingLog.TabIndex = 1;
            this.lblReportingLog.Text = "Import Log";
            // 
            // lblPAD
            // 
            this.lblPAD.AutoSize = true;
            this.lblPAD.Location = new System.Drawing.Point(17, 10);
            this.lblPAD.Name = "lblPAD";
            this.lblPAD.Size = new System.Drawing.Size(124, 13);
            this.lblPAD.TabIndex = 0;
            this.lblPAD.Text = "PAD Contents";
            // 
            // cbSaveLogToFile
            // 
            this.cbSaveLogToFile.AutoSize = true;
            this.cbSaveLogToFile.Checked = true;
            this.cbSaveLogToFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSaveLogToFile.Location = new System.Drawing.Point(20, 60);
            this.cbSaveLogToFile.Name = "cbSaveLogToFile";
            this.cbSaveLogToFile.Size = new System.Drawing.Size(115, 17);
            this.cbSaveLogToFile.TabIndex = 8;
            this.cbSaveLogToFile.Text = "Save Log To File";
            this.cbSaveLogToFile.UseVisualStyleBackColor = true;
            // 
            // ucSchemaImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlNavigation);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.tabControl);
            this.Name = "ucSchemaImport";
            this.Size = new System.Drawing.Size(644, 437);
            this.Load += new System.EventHandler(this.OnLoadSchemaImport);
            ((System.ComponentModel.ISupportInitialize)(this.picActLogo)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlNavigation.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabWelcome.ResumeLayout(false);
            this.tabWelcome.PerformLayout();
            this.tabImportFinalReport.ResumeLayout(false);
            this.tabImportFinalReport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabImportOptions.ResumeLayout(false);
            this.tabImportOptions.PerformLayout();
            this.tabImportStuff.ResumeLayout(false);
            this.tabImportFinish.ResumeLayout(false);
            this.gbEntityOptions.ResumeLayout(false);
            this.gbEntityOptions.PerformLayout();
            this.tabImportComplete.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabImportOptions;
        private System.Windows.Forms.TabPage tabImportStuff;
        private System.Windows.Forms.Label lblStageImportComplete;
        private System.Windows.Forms.PictureBox picActLogo;
        private System.Windows.Forms.Label lblImportSchemaDescription1;
        private System.Windows.Forms.Label lblImportSchema;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnFinish;
        private TablessControl tabControl;
        private System.Windows.Forms.TabPage tabWelcome;
        private System.Windows.Forms.Label lblWelcome;
        private System.Windows.Forms.TabPage tabImportFinalReport;
        private System.Windows.Forms.Panel pnlNavigation;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Label lblImportSchemaName;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label lblAdvice;
        private System.Windows.Forms.Label lblActImportComplete;
        private System.Windows.Forms.Label lblStageImportNotStarted;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblActImportPADFileUsedDesc;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblImportInformation;
        private System.Windows.Forms.TabPage tabImportFinish;
        private System.Windows.Forms.TabPage tabImportComplete;
        private System.Windows.Forms.GroupBox gbEntityOptions;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Label lblReportingLog;
        private System.Windows.Forms.CheckBox cbOpenFile;
        private System.Windows.Forms.CheckBox cbSaveLogToFile;
        private System.Windows.Forms.Label lblPAD;
    }
}
