using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.Util
{
    /// <summary>
    /// A borderless window with the product name, shown for a few seconds while the program goes on
    /// starting. It lives on the caller's UI thread and closes on that thread's message loop: under
    /// Mono, text drawn from a second UI thread at the same time crashes the font library.
    /// </summary>
    public static class SplashScreen
    {
        public static void ShowSplash(int seconds)
        {
            string title = Configuration.Initialized
                ? Configuration.Instance.EventSource + Environment.NewLine + Configuration.OEM.CorporateName
                : "";
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                TopMost = true,
                Size = new Size(400, 200),
                BackColor = Color.White
            };
            form.Controls.Add(new Label
            {
                Text = title,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 14f)
            });
            var timer = new System.Windows.Forms.Timer { Interval = Math.Max(1, seconds * 1000) };
            timer.Tick += (s, e) => { timer.Stop(); timer.Dispose(); form.Close(); };
            form.Show();
            form.Refresh();
            timer.Start();
        }
    }
}
