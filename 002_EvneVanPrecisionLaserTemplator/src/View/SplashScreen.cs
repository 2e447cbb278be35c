/*
 * A borderless, centred window, hidden from the taskbar, that shows the program name with a status
 * line under it. Each ShowActivity call replaces the status text, and Exit closes the window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// Shown while the startup activities run.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly Label _activity = new Label();

        public SplashScreen()
        {
            Text = "Precision Laser Templator";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 160);
            BackColor = Color.White;

            // The title reuses the window's Text, drawn at 16 pt bold in the form's font family.
            Label title = new Label() { Text = Text, Font = new Font(Font.FontFamily, 16, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter, Dock = DockStyle.Fill };
            _activity.Dock = DockStyle.Bottom;
            _activity.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(title);
            // Added after the filled title, so it docks first and keeps the bottom strip.
            Controls.Add(_activity);
        }

        /// <summary>
        /// Shows the name of the running startup activity.
        /// </summary>
        public void ShowActivity(string activityName)
        {
            _activity.Text = activityName + "...";
            // Refresh repaints at once instead of waiting for the message loop, so the new text
            // shows right away.
            Refresh();
        }

        public void Exit()
        {
            Close();
        }
    }
}
