/*
 * Dialog that collects contact details and a registration key; the caller reads RegisteredContact
 * and WWKEY after it closes. WWKEY stays "0" unless Register is clicked, so Cancel (labelled "Try
 * first" in test mode) reports no key, and RegisteredContact is set only on Register.
 */
using System;
using System.Windows.Forms;

namespace RegisterManager
{
    /// <summary>
    /// Asks for the contact and the registration key
    /// </summary>
    public class RegisterForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label infoLabel;
        private Label orgaLabel;
        private Label nameLabel;
        private Label emailLabel;
        private Label countryLabel;
        private Label keyLabel;
        private TextBox orgaBox;
        private TextBox nameBox;
        private TextBox emailBox;
        private TextBox countryBox;
        private TextBox keyBox;
        private Button okBtn;
        private Button cancelBtn;

        public RegisterForm(bool isTest)
        {
            InitializeComponent();
            // Set before any click, so a caller still sees "0" when the form is closed without
            // pressing a button.
            WWKEY = "0";
            if (isTest)
            {
                this.cancelBtn.Text = "Try first";
            }
        }

        public Contact RegisteredContact { get; set; }

        /// <summary>
        /// The entered key; "0" when cancelled
        /// </summary>
        public string WWKEY { get; set; }

        private void okBtn_Click(object sender, EventArgs e)
        {
            RegisteredContact = new Contact() { Orga = orgaBox.Text, Name = nameBox.Text, Email = emailBox.Text, Country = countryBox.Text };
            // The key is trimmed but not checked; an empty box gives an empty string, which
            // differs from the cancel value "0".
            WWKEY = keyBox.Text.Trim();
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            WWKEY = "0";
            Close();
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
            this.orgaLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.countryLabel = new System.Windows.Forms.Label();
            this.keyLabel = new System.Windows.Forms.Label();
            this.orgaBox = new System.Windows.Forms.TextBox();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.emailBox = new System.Windows.Forms.TextBox();
            this.countryBox = new System.Windows.Forms.TextBox();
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
            this.infoLabel.Text = "Please enter your contact and the registration key of EyeRIS.";
            // 
            // labels
            // 
            this.orgaLabel.Location = new System.Drawing.Point(12, 45);
            this.orgaLabel.Name = "orgaLabel";
            this.orgaLabel.Size = new System.Drawing.Size(90, 20);
            this.orgaLabel.Text = "Organisation:";
            this.nameLabel.Location = new System.Drawing.Point(12, 71);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(90, 20);
            this.nameLabel.Text = "Name:";
            this.emailLabel.Location = new System.Drawing.Point(12, 97);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(90, 20);
            this.emailLabel.Text = "E-mail:";
            this.countryLabel.Location = new System.Drawing.Point(12, 123);
            this.countryLabel.Name = "countryLabel";
            this.countryLabel.Size = new System.Drawing.Size(90, 20);
            this.countryLabel.Text = "Country:";
            this.keyLabel.Location = new System.Drawing.Point(12, 155);
            this.keyLabel.Name = "keyLabel";
            this.keyLabel.Size = new System.Drawing.Size(90, 20);
            this.keyLabel.Text = "Key:";
            // 
            // text boxes
            // 
            this.orgaBox.Location = new System.Drawing.Point(108, 42);
            this.orgaBox.Name = "orgaBox";
            this.orgaBox.Size = new System.Drawing.Size(204, 20);
            this.orgaBox.TabIndex = 0;
            this.nameBox.Location = new System.Drawing.Point(108, 68);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(204, 20);
            this.nameBox.TabIndex = 1;
            this.emailBox.Location = new System.Drawing.Point(108, 94);
            this.emailBox.Name = "emailBox";
            this.emailBox.Size = new System.Drawing.Size(204, 20);
            this.emailBox.TabIndex = 2;
            this.countryBox.Location = new System.Drawing.Point(108, 120);
            this.countryBox.Name = "countryBox";
            this.countryBox.Size = new System.Drawing.Size(204, 20);
            this.countryBox.TabIndex = 3;
            this.keyBox.Location = new System.Drawing.Point(108, 152);
            this.keyBox.Name = "keyBox";
            this.keyBox.Size = new System.Drawing.Size(204, 20);
            this.keyBox.TabIndex = 4;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(156, 186);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 5;
            this.okBtn.Text = "Register";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(237, 186);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 6;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // RegisterForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 221);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.infoLabel, this.orgaLabel, this.nameLabel, this.emailLabel, this.countryLabel, this.keyLabel,
            this.orgaBox, this.nameBox, this.emailBox, this.countryBox, this.keyBox, this.okBtn, this.cancelBtn});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EyeRIS Registration";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
