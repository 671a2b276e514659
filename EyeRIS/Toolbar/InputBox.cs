/*
 * A modal prompt for a calibration name: OK or Enter returns DialogResult.OK, Cancel or Escape
 * returns Cancel, and the caller then reads InputText.
 */
using System;
using System.Windows.Forms;

namespace EyeRIS.Toolbar
{
    /// <summary>
    /// Asks for the name of the calibration to save
    /// </summary>
    public class InputBox : Form
    {
        private System.ComponentModel.IContainer components;
        private Label promptLabel;
        private TextBox inputBox;
        private Button okBtn;
        private Button cancelBtn;

        public InputBox()
        {
            InitializeComponent();
        }

        public string InputText
        {
            // The text is trimmed, so a name made only of spaces comes back empty, and the caller
            // must handle that.
            get { return inputBox.Text.Trim(); }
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
            this.promptLabel = new System.Windows.Forms.Label();
            this.inputBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new System.Drawing.Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Text = "Name of the calibration:";
            // 
            // inputBox
            // 
            this.inputBox.Location = new System.Drawing.Point(12, 29);
            this.inputBox.Name = "inputBox";
            this.inputBox.Size = new System.Drawing.Size(240, 20);
            this.inputBox.TabIndex = 0;
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(96, 59);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(177, 59);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // InputBox
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(264, 94);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.inputBox);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save calibration";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
