using System.Reflection;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Framework;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class ActionModeUtility
    {
        /// <summary>
        /// The properties put on the mode's member; null when it has none.
        /// </summary>
        public static ActionModePropertiesAttribute GetProperties(ActionMode mode)
        {
            FieldInfo field = typeof(ActionMode).GetField(mode.ToString());
            return field == null ? null : field.GetCustomAttribute<ActionModePropertiesAttribute>();
        }
    }
}
