// Stand-in for IntelliSpace, the whiteboard program (a separate product) that the EyeRIS toolbar's
// IntelliSpace button starts from the folder "IntelliSpace" beside EyeRIS.exe. It only shows a
// window that says it was started, and from which folder.
using System;
using System.IO;
using System.Windows.Forms;

namespace IntelliSpace
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var form = new Form { Text = "IntelliSpace (stand-in)", Width = 420, Height = 120 };
            form.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = "IntelliSpace was started in " + Directory.GetCurrentDirectory(),
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter
            });
            Application.Run(form);
        }
    }
}
