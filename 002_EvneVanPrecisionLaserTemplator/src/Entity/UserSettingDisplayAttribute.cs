using System;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Marks a user setting for the options window and tells which input shows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UserSettingDisplayAttribute : Attribute
    {
        public UserSettingDisplayAttribute(DisplayType displayType)
        {
            DisplayType = displayType;
        }

        public DisplayType DisplayType { get; private set; }

        /// <summary>
        /// For EditFile and Image: the file, under the application data folder, that is shown.
        /// </summary>
        public string FileName { get; set; }
    }
}
