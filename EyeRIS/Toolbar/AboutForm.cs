/*
 * A fixed dialog showing the program name and Application.ProductVersion; OK or Enter closes it.
 */
using System.Windows.Forms;

namespace EyeRIS.Toolbar
{
    /// <summary>
    /// The program's name and version
    /// </summary>
    public class AboutForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label nameLabel;
        private Label versionLabel;
        private Button okBtn;

        public AboutForm()
        {
            InitializeComponent();
            versionLabel.Text = "Version " + Application.ProductVersion;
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
        /// <summary>
        /// The icon is read from an embedded resource of the entry assembly, so that resource must
        /// be embedded for the form to be built.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 14F, System.Drawing.FontStyle.Bold);
            this.nameLabel.Location = new System.Drawing.Point(12, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "EyeRIS";
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(14, 45);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Text = "Version";
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(137, 72);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += (s, e) => Close();
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 107);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About EyeRIS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
