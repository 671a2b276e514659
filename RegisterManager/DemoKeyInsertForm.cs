/*
 * Collects a demo key and asks the registration server to confirm it. A confirmed answer starts
 * the trial through Expiration.Start and closes the dialog. A rejected key, a failed request or
 * the Exit button ends the whole process with Environment.Exit. The request carries a tag,
 * Register.CPUID and the key joined by DELIMITER, encoded with CEncryption under Register.KEY.
 */
using System;
using System.Windows.Forms;
using AutoStarter;
using RegisterManager.Utils;

namespace RegisterManager
{
    /// <summary>
    /// Asks for a demo key, which the registration server confirms to start the trial period.
    /// Without a confirmed key EyeRIS does not start.
    /// </summary>
    public class DemoKeyInsertForm : Form
    {
        private static string DELIMITER = "lmmlccg789";
        private string url = "http://www.registration-vendor.example/EyeRIS_reg/EyeRIS_demo.php";

        private System.ComponentModel.IContainer components;
        private Label infoLabel;
        private TextBox keyBox;
        private Button okBtn;
        private Button cancelBtn;

        public DemoKeyInsertForm()
        {
            InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            string key = keyBox.Text.Trim();
            // Keys of 10 characters or fewer are never sent; their empty answer fails the check
            // below and ends in the error path.
            string answer = key.Length > 10
                ? WebHelper.getHTML(url, "v=" + CEncryption.Encode("DemoWW" + DELIMITER + Register.CPUID + DELIMITER + key, Register.KEY))
                : string.Empty;

            // WebHelper returns an empty string on any network error, so a failed request is
            // handled here exactly like a rejected key.
            if (answer.Contains(CEncryption.Encode("OK19LLDeerDsdf23", "<REGISTRATION_RESPONSE_KEY>")))
            {
                Expiration.Start();
                Close();
                return;
            }

            MessageBox.Show(this, LangSource.Get("InvalidKeyError"), LangSource.Get("RegFailed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            Environment.Exit(0);
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.keyBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(300, 30);
            this.infoLabel.Text = "Your trial period has not started or has ended. Please enter a demo key:";
            // 
            // keyBox
            // 
            this.keyBox.Location = new System.Drawing.Point(12, 45);
            this.keyBox.Name = "keyBox";
            this.keyBox.Size = new System.Drawing.Size(300, 20);
            this.keyBox.TabIndex = 0;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(156, 75);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(237, 75);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Exit";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // DemoKeyInsertForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 110);
            this.ControlBox = false;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.keyBox);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DemoKeyInsertForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EyeRIS Demo";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
