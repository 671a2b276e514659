/*
 * Shows a small topmost dialog that lists capture device names in a drop-down; OK stores the
 * chosen position in SelectedIndex and disposes the form, while Cancel ends the whole process.
 */
namespace EyeRIS.Toolbar
{
    #region

    using System;
    using System.Reflection;
    using System.Windows.Forms;

    #endregion

    public class DevicePickerForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ComboBox deviceComboBox;
        private Label deviceListLabel;
        private Button okBtn;
        private Button cancelBtn;

        // this is used to know which device was picked by the User
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Entries keep the array's order, so SelectedIndex maps back into devices. An empty array
        /// makes selecting index 0 throw, and a null array throws in the loop; both cases only show
        /// the warning.
        /// </summary>
        public DevicePickerForm(CNX.VideoDev.VideoDevice[] devices)
        {
            InitializeComponent();

            // let the user pick one device
            try
            {
                foreach (CNX.VideoDev.VideoDevice device in devices)
                    deviceComboBox.Items.Add(device.Name);
                deviceComboBox.SelectedIndex = 0;
            }
            catch (Exception)
            {
                MessageBox.Show(LangSource.Get("EnumeratingCapDevError"), LangSource.Get("Error"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            SelectedIndex = deviceComboBox.SelectedIndex;
            // Disposing closes the form, so callers read SelectedIndex after the dialog is gone.
            Dispose();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Terminates the whole process with exit code 0, not just this dialog.
            Environment.Exit(0);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(DevicePickerForm));
            deviceComboBox = new ComboBox();
            deviceListLabel = new Label();
            okBtn = new Button();
            cancelBtn = new Button();
            SuspendLayout();
            // 
            // deviceComboBox
            // 
            deviceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            deviceComboBox.FormattingEnabled = true;
            deviceComboBox.Location = new System.Drawing.Point(15, 30);
            deviceComboBox.Name = "deviceComboBox";
            deviceComboBox.Size = new System.Drawing.Size(313, 21);
            deviceComboBox.TabIndex = 0;
            // 
            // deviceListLabel
            // 
            deviceListLabel.AutoSize = true;
            deviceListLabel.Location = new System.Drawing.Point(12, 9);
            deviceListLabel.Name = "deviceListLabel";
            deviceListLabel.Size = new System.Drawing.Size(162, 13);
            deviceListLabel.TabIndex = 1;
            deviceListLabel.Text = "List of available capture devices:";
            // 
            // okBtn
            // 
            okBtn.Location = new System.Drawing.Point(172, 57);
            okBtn.Name = "okBtn";
            okBtn.Size = new System.Drawing.Size(75, 23);
            okBtn.TabIndex = 2;
            okBtn.Text = "OK";
            okBtn.UseVisualStyleBackColor = true;
            okBtn.Click += new EventHandler(okBtn_Click);
            // 
            // cancelBtn
            // 
            cancelBtn.Location = new System.Drawing.Point(253, 57);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new System.Drawing.Size(75, 23);
            cancelBtn.TabIndex = 3;
            cancelBtn.Text = "Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += new EventHandler(cancelBtn_Click);
            // 
            // DevicePickerForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(340, 93);
            Controls.Add(cancelBtn);
            Controls.Add(okBtn);
            Controls.Add(deviceListLabel);
            Controls.Add(deviceComboBox);
            Icon = new System.Drawing.Icon(Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico")); 
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DevicePickerForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Devices";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
