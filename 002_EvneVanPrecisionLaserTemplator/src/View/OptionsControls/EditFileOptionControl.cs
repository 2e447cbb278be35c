/*
 * A settings row whose Edit button passes the setting's file, under the application data folder,
 * to Process.Start. The system then opens the file with the program associated with its type.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    /// <summary>
    /// A button that opens the attribute's file in the program the system uses to edit it.
    /// </summary>
    public class EditFileOptionControl : LabelOptionControl
    {
        private readonly string _path;

        public EditFileOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            // The path is fixed once in the constructor; a change to ApplicationDataPath later is
            // not picked up.
            _path = Path.Combine(FileUpdateCtrl.ApplicationDataPath, attribute.FileName);
            Button1 = new Button();
            Button1.Text = LanguageUtility.GetLocalizedTextOrDefault("EDIT_FILE", "Edit...");
            Button1.Click += Edit_Click;
            AddInput(Button1);
        }

        public Button Button1 { get; private set; }

        private void Edit_Click(object sender, EventArgs e)
        {
            Process.Start(_path);
        }
    }
}
