/*
 * A settings row whose input is one check box filling the space right of the label; callers set
 * and read the value through CheckBox1.
 */
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    public class BooleanOptionControl : LabelOptionControl
    {
        public BooleanOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            CheckBox1 = new CheckBox();
            AddInput(CheckBox1);
        }

        public CheckBox CheckBox1 { get; private set; }
    }
}
