/*
 * A text settings row that shows typed text until MakePassword is called; from then on the system
 * password character masks it.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    public class PasswordOptionControl : TextOptionControl
    {
        public PasswordOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
        }

        /// <summary>
        /// Masks the typed characters.
        /// </summary>
        public void MakePassword()
        {
            TextBox1.UseSystemPasswordChar = true;
        }
    }
}
