using System;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    /// <summary>
    /// One row of the options window: the setting's localized label on the left and the input
    /// that each subclass adds in the rest of the row.
    /// </summary>
    public class LabelOptionControl : UserControl
    {
        public LabelOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
        {
            Label1 = new Label();
            Label1.Text = LanguageUtility.GetLocalizedTextOrDefault(labelTag, labelTag);
            Label1.Dock = DockStyle.Left;
            Label1.Width = 160;
            Height = 26;
            Width = 420;
            Controls.Add(Label1);
        }

        public Label Label1 { get; private set; }

        /// <summary>
        /// The input fills the space between the label and any buttons.
        /// </summary>
        protected void AddInput(Control input)
        {
            input.Dock = DockStyle.Fill;
            Controls.Add(input);
            input.BringToFront();
        }

        protected Button AddButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Dock = DockStyle.Right;
            button.Width = 60;
            button.Click += click;
            Controls.Add(button);
            return button;
        }
    }
}
