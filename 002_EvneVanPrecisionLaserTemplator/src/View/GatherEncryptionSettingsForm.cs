/*
 * A fixed-size dialog that collects a masked password and reports Save clicks through
 * SaveRequested. Saving does not close or check anything here: a listener reads Password and can
 * answer through ShowMessage, which puts text in the two-line area under the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.View
{
    public class GatherEncryptionSettingsForm : Form, IGatherEncryptionSettings
    {
        private readonly TextBox _password = new TextBox();
        private readonly Label _message = new Label();

        public GatherEncryptionSettingsForm()
        {
            Text = "Encryption Settings";
            ClientSize = new Size(360, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;

            Label label = new Label() { Text = "Password:" };
            label.SetBounds(12, 15, 80, 20);
            _password.SetBounds(95, 12, 253, 20);
            _password.UseSystemPasswordChar = true;
            _message.SetBounds(12, 45, 336, 30);

            Button save = new Button() { Text = "Save" };
            save.SetBounds(273, 84, 75, 26);
            // The form is passed as sender; with no listener the click does nothing.
            save.Click += (sender, e) => SaveRequested?.Invoke(this, EventArgs.Empty);

            Controls.AddRange(new Control[] { label, _password, _message, save });
            // Enter in the password box clicks Save as well. Because the button has no
            // DialogResult, the form stays open after Save.
            AcceptButton = save;
        }

        public string Password
        {
            get { return _password.Text; }
        }

        public event EventHandler SaveRequested;

        public void ShowMessage(string message)
        {
            _message.Text = message;
        }
    }
}
