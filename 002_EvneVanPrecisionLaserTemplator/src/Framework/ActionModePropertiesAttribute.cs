using System;

namespace EvneVan.PrecisionLaserTemplator.Framework
{
    /// <summary>
    /// Put on an ActionMode member: UserAction is the TemplateUserAction type that mode runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionModePropertiesAttribute : Attribute
    {
        public Type UserAction { get; set; }
    }
}
