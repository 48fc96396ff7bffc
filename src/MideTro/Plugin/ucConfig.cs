/*
 * Builds a settings panel with title and company-name text boxes, each with a disabled hint label
 * and a help link. Clicking a help link shows a resource string in the shared tooltip for 30
 * seconds, and leaving the link hides it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using e;

namespace MideTro.Plugin
{
	public partial class ucConfig : UserControl
	{
		public ucConfig()
		{
			toolTip = new ToolTip();
			PrepareControl(this);
			InitializeComponent();
			toolTip.ToolTipIcon = ToolTipIcon.Info;
			toolTip.UseAnimation = true;
			toolTip.ShowAlways = true;
			// Setting AutomaticDelay also resets the other three delays, so it must come before
			// the lines that set them explicitly.
			toolTip.AutomaticDelay = 300000;
			toolTip.AutoPopDelay = 300000;
			toolTip.InitialDelay = 200;
			toolTip.ReshowDelay = 200;
		}

		private void lnkTitleHelp_MouseHover(object sender, EventArgs e)
		{
		}

		private void lnkTitleHelp_MouseLeave(object sender, EventArgs e)
		{
			toolTip.Hide(lnkTitleHelp);
		}

		private void lnkTitleHelp_Click(object sender, EventArgs e)
		{
			toolTip.Show(GetString(548), lnkTitleHelp, 30000);
		}

		private void lnkCompanyNameHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			toolTip.Show(GetString(650), lnkCompanyNameHelp, 30000);
		}

		private void lnkCompanyNameHelp_MouseLeave(object sender, EventArgs e)
		{
			toolTip.Hide(lnkCompanyNameHelp);
		}

		private void ucConfig_Load(object sender, EventArgs e)
		{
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
			lblTitle = new Label();
			tbTitle = new TextBox();
			lblTitleHint = new Label();
			lblCompanyName = new Label();
			tbCompanyName = new TextBox();
			lblCompanyNameHint = new Label();
			lnkTitleHelp = new LinkLabel();
			lnkCompanyNameHelp = new LinkLabel();
			SuspendLayout();
			lblTitle.AutoSize = true;
			lblTitle.Location = new Point(3, 17);
			lblTitle.Name = GetString(810);
			lblTitle.Size = new Size(104, 13);
			lblTitle.TabIndex = 0;
			lblTitle.Text = GetString(826);
			tbTitle.Location = new Point(129, 14);
			tbTitle.Name = GetString(870);
			tbTitle.Size = new Size(255, 20);
			tbTitle.TabIndex = 1;
			lblTitleHint.AutoSize = true;
			lblTitleHint.Enabled = false;
			lblTitleHint.Location = new Point(126, 37);
			lblTitleHint.Name = GetString(888);
			lblTitleHint.Size = new Size(104, 13);
			lblTitleHint.TabIndex = 2;
			lblTitleHint.Text = GetString(904);
			lblCompanyName.AutoSize = true;
			lblCompanyName.Location = new Point(3, 66);
			lblCompanyName.Name = GetString(948);
			lblCompanyName.Size = new Size(117, 13);
			lblCompanyName.TabIndex = 3;
			lblCompanyName.Text = GetString(964);
			tbCompanyName.Location = new Point(126, 63);
			tbCompanyName.Name = GetString(1008);
			tbCompanyName.Size = new Size(258, 20);
			tbCompanyName.TabIndex = 4;
			lblCompanyNameHint.AutoSize = true;
			lblCompanyNameHint.Enabled = false;
			lblCompanyNameHint.Location = new Point(123, 86);
			lblCompanyNameHint.Name = GetString(1038);
			lblCompanyNameHint.Size = new Size(104, 13);
			lblCompanyNameHint.TabIndex = 2;
			lblCompanyNameHint.Text = GetString(904);
			lnkTitleHelp.AutoSize = true;
			lnkTitleHelp.Location = new Point(390, 17);
			lnkTitleHelp.Name = GetString(1054);
			lnkTitleHelp.Size = new Size(13, 13);
			lnkTitleHelp.TabIndex = 5;
			lnkTitleHelp.TabStop = true;
			lnkTitleHelp.Text = GetString(1078);
			lnkTitleHelp.Click += new EventHandler(lnkTitleHelp_Click);
			lnkTitleHelp.MouseLeave += new EventHandler(lnkTitleHelp_MouseLeave);
			lnkTitleHelp.MouseHover += new EventHandler(lnkTitleHelp_MouseHover);
			lnkCompanyNameHelp.AutoSize = true;
			lnkCompanyNameHelp.Location = new Point(390, 66);
			lnkCompanyNameHelp.Name = GetString(1084);
			lnkCompanyNameHelp.Size = new Size(13, 13);
			lnkCompanyNameHelp.TabIndex = 5;
			lnkCompanyNameHelp.TabStop = true;
			lnkCompanyNameHelp.Text = GetString(1078);
			lnkCompanyNameHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkCompanyNameHelp_LinkClicked);
			lnkCompanyNameHelp.MouseLeave += new EventHandler(lnkCompanyNameHelp_MouseLeave);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(lnkCompanyNameHelp);
			Controls.Add(lnkTitleHelp);
			Controls.Add(tbCompanyName);
			Controls.Add(lblCompanyName);
			Controls.Add(lblCompanyNameHint);
			Controls.Add(lblTitleHint);
			Controls.Add(tbTitle);
			Controls.Add(lblTitle);
			Name = GetString(1108);
			Size = new Size(417, 128);
			Load += new EventHandler(ucConfig_Load);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Every visible text and control name is looked up by numeric id through ResourceStrings.
		/// </summary>
		private static string GetString(int id)
		{
			return ResourceStrings.ib(id);
		}

		private ToolTip toolTip;

		private IContainer components;

		private Label lblTitle;

		/// <summary>
		/// Public so code outside the control can read or set the title directly, as with
		/// tbCompanyName.
		/// </summary>
		public TextBox tbTitle;

		private Label lblTitleHint;

		private Label lblCompanyName;

		public TextBox tbCompanyName;

		private Label lblCompanyNameHint;

		private LinkLabel lnkTitleHelp;

		private LinkLabel lnkCompanyNameHelp;
	}
}
