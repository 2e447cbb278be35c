/*
 * Builds the labeled option control for one user setting. The attribute's DisplayType picks the
 * control class. The setting's current value is read by reflection from the settings object under
 * the given property name and copied into that control. If the property is not found, the control
 * keeps its starting content, except the check box, which is set to false. Edit-file and image
 * controls take no value from the settings. Each control is returned as its LabelOptionControl
 * base, and an unmatched display type throws.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using System.Reflection;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    public static class OptionCtonrolFactory
    {
        public static LabelOptionControl CreateControl(string labelTag, UserSettingDisplayAttribute attribute, UserSettings settings,string propertyName)
        {
            PropertyInfo info;
            switch(attribute.DisplayType)
            {
                case DisplayType.String:
                    {
                        TextOptionControl txtControl = new TextOptionControl(labelTag, attribute);
                        // GetProperty looks up a public property by its exact, case-sensitive name
                        // on the runtime type of settings, so properties declared on a subclass
                        // are found too.
                        info = settings.GetType().GetProperty(propertyName);
                        if(info != null)
                        {
                            // The cast requires the property to be a string, and a null value
                            // passes through it unchanged.
                            txtControl.TextBox1.Text = (string)info.GetValue(settings,null);
                        }
                        return txtControl;
                    }
                case DisplayType.Password:
                    {
                        PasswordOptionControl passControl = new PasswordOptionControl(labelTag, attribute);
                        info = settings.GetType().GetProperty(propertyName);
                        if (info != null)
                        {
                            passControl.TextBox1.Text = (string)info.GetValue(settings, null);
                        }
                        passControl.MakePassword();
                        return passControl;
                    }
                case DisplayType.Boolean:
                    {
                        BooleanOptionControl boolControl = new BooleanOptionControl(labelTag, attribute);
                        info = settings.GetType().GetProperty(propertyName);
                       
                        // Unboxing needs a non-null bool value, and a missing property falls back
                        // to unchecked instead of throwing.
                        boolControl.CheckBox1.Checked = info != null?  ((bool)info.GetValue(settings,null)):false;

                        return boolControl;
                    }
                case DisplayType.Numeric:
                    {
                        NumbericOptionControl numControl = new NumbericOptionControl(labelTag, attribute);
                        info = settings.GetType().GetProperty(propertyName);
                        if(info != null)
                        {
                            // The value is given to the control in its string form, so any numeric
                            // property type works; for example 12.5 becomes "12.5". A null value
                            // fails at ToString.
                            numControl.NumericUpDown1.Text = info.GetValue(settings, null).ToString();
                        }
                        return numControl;
                    }
                case DisplayType.Directory:
                // Both display types share one control class and the same string loading.
                case DisplayType.File:
                    {
                        DirectoryFileOptionControl dirFileControl = new DirectoryFileOptionControl(labelTag, attribute);
                        info = settings.GetType().GetProperty(propertyName);
                        if(info != null)
                        {
                            dirFileControl.TextBox1.Text = (string)info.GetValue(settings, null);
                        }

                        return dirFileControl;
                    }
                case DisplayType.EditFile:
                    {
                        EditFileOptionControl eFileControl = new EditFileOptionControl(labelTag, attribute);

                        return eFileControl;
                    }
                case DisplayType.Image:
                    {
                        ImageFileOptionControl imageControl = new ImageFileOptionControl(labelTag,attribute);
                        return imageControl;
                    }
                default:
                   // Any DisplayType value without a case above, including an undefined enum
                   // value, ends here.
                   throw new Exception("Unkown type");
            }
        }
    }
}
