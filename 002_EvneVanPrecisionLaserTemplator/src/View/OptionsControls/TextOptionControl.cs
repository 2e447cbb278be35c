/*
 * A settings row whose input is a plain text box filling the rest of the row, exposed as TextBox1;
 * PasswordOptionControl builds on it.
 */
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    public class TextOptionControl : LabelOptionControl
    {
        public TextOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            TextBox1 = new TextBox();
            AddInput(TextBox1);
        }

        public TextBox TextBox1 { get; private set; }
    }
}
