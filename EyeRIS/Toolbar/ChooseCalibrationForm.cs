/*
 * A dialog that lists every .calib file under a calibration folder and its subfolders, showing
 * only the file names in a drop-down. It exposes the chosen file's full path as
 * PathToCalibrationFile. The files list and the combo box items stay at the same indexes, which
 * the selection handler relies on. Import copies a chosen file into the folder and appends it to
 * both. The static ImportCalibration copies a file into a given folder without a form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
namespace EyeRIS.Toolbar
{
	public class ChooseCalibrationForm : Form
	{
    /// <summary>
    /// Full paths in the same order as comboBox1.Items; add to both together so the indexes stay
    /// matched.
    /// </summary>
    private List<string> files;

    private System.ComponentModel.IContainer components;
    private ComboBox comboBox1;
    private Button button1;
    private Button button2;
    private Button button3;

    public ChooseCalibrationForm(string output)
    {
      InitializeComponent();
      CalibOutputFolder = output;
      files = new List<string>();
      if (Directory.Exists(CalibOutputFolder))
        files.AddRange(Directory.GetFiles(CalibOutputFolder, "*.calib", SearchOption.AllDirectories));
      if (files.Count > 0)
      {
        foreach (string f in files)
        {
          string[] d = f.Split('\\');
          // Only the text after the last backslash is shown.
          comboBox1.Items.Add(d[d.Length - 1]);
        }
        // Setting index 0 fires SelectedIndexChanged, which fills PathToCalibrationFile; with no
        // files the property stays null.
        comboBox1.SelectedIndex = 0;
      }
    }
    
    public string PathToCalibrationFile { get; set; }

    private string CalibOutputFolder;
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			PathToCalibrationFile = files[comboBox1.SelectedIndex];
		}

    private void button3_Click(object sender, EventArgs e)
    {
      Import();
    }

    private void Import()
    {
      try
      {
        OpenFileDialog d = new OpenFileDialog();
        d.Filter = "EyeRIS Calibration files (.calib)|*.calib";
        if (d.ShowDialog() == DialogResult.OK)
        {
          string[] s = d.FileName.Split('\\');
          if (!Directory.Exists(CalibOutputFolder))
            Directory.CreateDirectory(CalibOutputFolder);
          // Copy may overwrite here, so importing a name that already exists replaces that file.
          File.Copy(d.FileName, CalibOutputFolder + '\\' + s[s.Length - 1], true);
          files.Add(CalibOutputFolder + '\\' + s[s.Length - 1]);
          comboBox1.Items.Add(s[s.Length - 1]);
          comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
        }
      }
      catch (Exception)
      {
        MessageBox.Show(null, LangSource.Get("ImportFailed"), LangSource.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }
    public static void ImportCalibration(string folder)
    {
      try
      {
        OpenFileDialog d = new OpenFileDialog();
        d.Filter = LangSource.Get("EyeRISCalibFiles");
        if (d.ShowDialog() == DialogResult.OK)
        {
          if (!Directory.Exists(folder))
            Directory.CreateDirectory(folder);
          // This Copy does not overwrite, so an existing file of the same name makes it throw, and
          // the import-failed warning appears.
          File.Copy(d.FileName, Path.Combine(folder, Path.GetFileName(d.FileName)));
        }
      }
      catch (Exception)
      {
        MessageBox.Show(null, LangSource.Get("ImportFailed"), LangSource.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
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
      this.comboBox1 = new ComboBox();
      this.button1 = new Button();
      this.button2 = new Button();
      this.button3 = new Button();
      this.SuspendLayout();
      // 
      // comboBox1
      // 
      this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.Location = new System.Drawing.Point(13, 13);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new System.Drawing.Size(238, 21);
      this.comboBox1.TabIndex = 0;
      this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
      // 
      // button1
      // 
      this.button1.DialogResult = DialogResult.OK;
      this.button1.Location = new System.Drawing.Point(13, 40);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(75, 23);
      this.button1.TabIndex = 1;
      this.button1.Text = "&OK";
      this.button1.UseVisualStyleBackColor = true;
      // 
      // button2
      // 
      this.button2.DialogResult = DialogResult.Cancel;
      this.button2.Location = new System.Drawing.Point(95, 40);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(75, 23);
      this.button2.TabIndex = 2;
      this.button2.Text = "&Cancel";
      this.button2.UseVisualStyleBackColor = true;
      // 
      // button3
      // 
      this.button3.Location = new System.Drawing.Point(176, 40);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(75, 23);
      this.button3.TabIndex = 3;
      this.button3.Text = "Import...";
      this.button3.UseVisualStyleBackColor = true;
      this.button3.Click += new EventHandler(this.button3_Click);
      // 
      // ChooseCalibrationForm
      // 
      this.AcceptButton = this.button1;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.button2;
      this.ClientSize = new System.Drawing.Size(266, 73);
      this.ControlBox = false;
      this.Controls.Add(this.button3);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.comboBox1);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.Name = "ChooseCalibrationForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Choose Calibration";
      this.TopMost = true;
      this.ResumeLayout(false);
    }
		}
}
