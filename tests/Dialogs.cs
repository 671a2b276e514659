using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the dialogs that the code under test opens, as a user would: while it lives, a timer on
    /// the UI thread clicks the first of the given buttons that an open form shows, once per form.
    /// Seen holds "caption: message" of each form it answered.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, which the forms require, and only while
        /// messages are pumped, as modal dialogs do.
        /// </summary>
        private readonly Timer Timer = new Timer { Interval = 150 };
        private readonly HashSet<Form> Answered = new HashSet<Form>();
        public readonly List<string> Seen = new List<string>();

        /// <summary>Called with each form before it is answered.</summary>
        public Action<Form> Fill;

        public Dialogs(params string[] buttons)
        {
            Timer.Tick += (s, e) =>
            {
                // A copy, because clicking a button may close a form and change OpenForms during
                // the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (Answered.Contains(f) || !f.Visible)
                        continue;
                    // The first matching button text in the given order wins.
                    Button b = buttons.Select(t => Find(f, t)).FirstOrDefault(x => x != null);
                    if (b == null)
                        continue;
                    Answered.Add(f);
                    // msgbox_text is read if the form has it; other forms add an empty message.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Seen.Add(f.Text + ": " + (text == null ? "" : text.GetValue(f)));
                    if (Fill != null)
                        Fill(f);
                    b.PerformClick();
                }
            };
            Timer.Start();
        }

        public static Button Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                // The "&" of a mnemonic is dropped before comparing. The search goes depth first
                // and takes only visible buttons.
                if (c is Button && c.Text.Replace("&", "") == text && c.Visible)
                    return (Button)c;
                Button inner = Find(c, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public void Dispose()
        {
            Timer.Dispose();
        }
    }
}
