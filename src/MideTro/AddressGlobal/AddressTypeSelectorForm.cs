/*
 * Modal dialog that asks the user to choose a business or home address type, with Business checked
 * initially. Yes sets DialogResult.Yes, which closes the dialog, while No only closes it and
 * leaves a result other than Yes. Callers read the public radio buttons afterwards.
 */
using System;
using System.Windows.Forms;

namespace MideTro.AddressGlobal;
public class AddressTypeSelectorForm : Form
{
    private System.ComponentModel.IContainer components;
    private Label lblPrompt;
    private Button btnYes;
    private Button btnNo;
    public RadioButton rbBusiness;
    public RadioButton rbHome;
    public AddressTypeSelectorForm()
    {
        InitializeComponent();
    }

    private void btnYes_Click(object sender, EventArgs args) => DialogResult = DialogResult.Yes;

    private void btnNo_Click(object sender, EventArgs args) => Close();

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private static string GetResourceString(int id) => e.ResourceProvider.pf(id);

    private void InitializeComponent()
    {
        lblPrompt = new Label();
        rbBusiness = new RadioButton();
        rbHome = new RadioButton();
        btnYes = new Button();
        btnNo = new Button();
        SuspendLayout();
        lblPrompt.AutoSize = true;
        lblPrompt.Location = new System.Drawing.Point(12, 9);
        lblPrompt.Name = "lblPrompt";
        lblPrompt.Size = new System.Drawing.Size(407, 13);
        lblPrompt.TabIndex = 0;
        lblPrompt.Text = GetResourceString(3344);
        rbBusiness.AutoSize = true;
        rbBusiness.Checked = true;
        rbBusiness.Location = new System.Drawing.Point(15, 38);
        rbBusiness.Name = "rbBusiness";
        rbBusiness.Size = new System.Drawing.Size(67, 17);
        rbBusiness.TabIndex = 1;
        rbBusiness.TabStop = true;
        rbBusiness.Text = "Business";
        rbBusiness.UseVisualStyleBackColor = true;
        rbHome.AutoSize = true;
        rbHome.Location = new System.Drawing.Point(127, 38);
        rbHome.Name = "rbHome";
        rbHome.Size = new System.Drawing.Size(53, 17);
        rbHome.TabIndex = 2;
        rbHome.Text = "Home";
        rbHome.UseVisualStyleBackColor = true;
        btnYes.Location = new System.Drawing.Point(263, 88);
        btnYes.Name = "btnYes";
        btnYes.Size = new System.Drawing.Size(75, 23);
        btnYes.TabIndex = 3;
        btnYes.Text = "Yes";
        btnYes.UseVisualStyleBackColor = true;
        btnYes.Click += new EventHandler(btnYes_Click);
        btnNo.Location = new System.Drawing.Point(344, 88);
        btnNo.Name = "btnNo";
        btnNo.Size = new System.Drawing.Size(75, 23);
        btnNo.TabIndex = 4;
        btnNo.Text = "No";
        btnNo.UseVisualStyleBackColor = true;
        btnNo.Click += new EventHandler(btnNo_Click);
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(443, 123);
        Controls.Add(btnNo);
        Controls.Add(btnYes);
        Controls.Add(rbHome);
        Controls.Add(rbBusiness);
        Controls.Add(lblPrompt);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = GetResourceString(3622);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Address Type";
        ResumeLayout(false);
        PerformLayout();
    }
}
