/*
 * A settings row with a path text box and a browse button. The attribute's DisplayType, read once
 * in the constructor, decides whether browsing opens a folder dialog or a file dialog. Either
 * dialog starts from the box's current text and writes back only on OK, so cancelling leaves the
 * path as it was.
 */
using System;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    /// <summary>
    /// A path box with a browse button that picks a folder for Directory settings and a file for
    /// File settings.
    /// </summary>
    public class DirectoryFileOptionControl : LabelOptionControl
    {
        private readonly bool _directory;

        public DirectoryFileOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            // Any DisplayType other than Directory gets the file dialog.
            _directory = attribute.DisplayType == DisplayType.Directory;
            TextBox1 = new TextBox();
            // The button docks right first. AddInput then brings the text box to the front, so the
            // box docks last and fills what the label and button leave.
            AddButton("...", Browse_Click);
            AddInput(TextBox1);
        }

        public TextBox TextBox1 { get; private set; }

        private void Browse_Click(object sender, EventArgs e)
        {
            if (_directory)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.SelectedPath = TextBox1.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        TextBox1.Text = dialog.SelectedPath;
                    }
                }
            }
            else
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.FileName = TextBox1.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        TextBox1.Text = dialog.FileName;
                    }
                }
            }
        }
    }
}
