/*
 * A small, topmost, fixed-border dialog centred on screen that shows one status label. StatusText
 * reads and writes that label, and the window icon is loaded from an embedded resource of the
 * entry assembly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VisualLibrary.Tracking
{
  public class LoadingBar : Form
  {

    public LoadingBar()
    {
      InitializeComponent();
    }

    private IContainer components;
    private Label statusLabel;
    
    public string StatusText
    {
      get { return statusLabel.Text;}
      set { statusLabel.Text = value;}
    }
    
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingBar));
      this.statusLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // statusLabel
      // 
      this.statusLabel.AutoSize = true;
      this.statusLabel.BackColor = System.Drawing.Color.Transparent;
      this.statusLabel.Location = new System.Drawing.Point(16, 11);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(143, 13);
      this.statusLabel.TabIndex = 1;
      this.statusLabel.Text = "Applying background filters...";
      // 
      // LoadingBar
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(174, 35);
      this.Controls.Add(this.statusLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = new Icon((System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico")));
      this.MaximizeBox = false;
      this.Name = "LoadingBar";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Working";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
