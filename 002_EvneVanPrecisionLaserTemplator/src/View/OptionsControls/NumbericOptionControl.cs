/*
 * A settings row with a NumericUpDown whose maximum is raised to int.MaxValue; the minimum stays
 * at the control's default of 0, with no decimal places.
 */
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    public class NumbericOptionControl : LabelOptionControl
    {
        public NumbericOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            NumericUpDown1 = new NumericUpDown();
            NumericUpDown1.Maximum = int.MaxValue;
            AddInput(NumericUpDown1);
        }

        public NumericUpDown NumericUpDown1 { get; private set; }
    }
}
