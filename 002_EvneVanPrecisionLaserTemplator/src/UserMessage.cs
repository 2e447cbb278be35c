using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator
{
    /// <summary>
    /// Shows messages to the user as message boxes and keeps a log of exceptions under
    /// application data.
    /// </summary>
    public static class UserMessage
    {
        /// <summary>
        /// topMost shows the box above every window, with no owner; otherwise ownedByMainWindow
        /// centres it over the main window when that is showing. A given exception is logged too.
        /// </summary>
        public static DialogResult Display(string title, string text, MessageBoxButtons buttons, MessageBoxIcons icon,
            bool topMost = false, bool ownedByMainWindow = true, Exception exception = null)
        {
            if (exception != null)
                SaveExceptionToLog(exception);

            if (topMost)
                return MessageBox.Show(text, title, buttons, GetIcon(icon), MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

            Form owner = ownedByMainWindow && PresenterContext.MainForm != null && PresenterContext.MainForm.Visible ? PresenterContext.MainForm : null;
            return MessageBox.Show(owner, text, title, buttons, GetIcon(icon));
        }

        /// <summary>
        /// Same, with the buttons' texts given in the order of <paramref name="buttons"/>; each
        /// tag's localized text replaces its text when the language file has it.
        /// </summary>
        public static DialogResult Display(string title, string text, MessageBoxButtons buttons, MessageBoxIcons icon,
            bool topMost, bool ownedByMainWindow, List<string> buttonTexts, List<string> buttonTextTags)
        {
            DialogResult[] results = GetResults(buttons);
            using (Form form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.TopMost = topMost;
                form.ClientSize = new System.Drawing.Size(420, 160);

                FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
                for (int i = buttonTexts.Count - 1; i >= 0; i--)
                {
                    panel.Controls.Add(new Button()
                    {
                        Text = LanguageUtility.GetLocalizedTextOrDefault(buttonTextTags[i], buttonTexts[i]),
                        DialogResult = results[i],
                        AutoSize = true
                    });
                }
                form.Controls.Add(new Label() { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) });
                form.Controls.Add(panel);

                Form owner = ownedByMainWindow && PresenterContext.MainForm != null && PresenterContext.MainForm.Visible ? PresenterContext.MainForm : null;
                return form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Appends the time and the exception, with its stack and inner exceptions, to Error.log.
        /// </summary>
        public static void SaveExceptionToLog(Exception exception)
        {
            File.AppendAllText(PresenterContext.ErrorLogPath,
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + exception + Environment.NewLine + Environment.NewLine);
        }

        private static MessageBoxIcon GetIcon(MessageBoxIcons icon)
        {
            switch (icon)
            {
                case MessageBoxIcons.Error: return MessageBoxIcon.Error;
                case MessageBoxIcons.Question: return MessageBoxIcon.Question;
                case MessageBoxIcons.Warning: return MessageBoxIcon.Warning;
                case MessageBoxIcons.Information:
                case MessageBoxIcons.Checkmark: return MessageBoxIcon.Information;
                default: return MessageBoxIcon.None;
            }
        }

        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
