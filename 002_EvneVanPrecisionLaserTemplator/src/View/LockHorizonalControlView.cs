using System.Drawing;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// Asks the user to lock the laser's horizontal axis before the encoder is orientated; shown
    /// as a dialog that OK closes.
    /// </summary>
    public class LockHorizonalControlView : Form, ILockHorizonalControl
    {
        public LockHorizonalControlView()
        {
            Text = "Lock Horizontal";
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            Label label = new Label();
            label.Text = "Lock the horizontal axis of the laser, then press OK.";
            label.SetBounds(12, 12, 336, 50);

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(273, 72, 75, 26);
            ok.DialogResult = DialogResult.OK;

            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
