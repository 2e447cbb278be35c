/*
 * Saves a settings object as Name=value text lines found through reflection. Save and Open both
 * use Converter, so a property is written and read back only when it passes the same test. Values
 * go through invariant-culture text, so a file reads the same on any locale. The in-memory stream
 * methods are not supported.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Keeps user settings as text, one Name=value line per public property that has a public
    /// getter and setter, is not Browsable(false) and has a type that converts from text. A
    /// missing file or an unknown name leaves the defaults.
    /// </summary>
    public class UserSettingsAdapter : IEntityAdapter
    {
        public bool Save(string fileName, object data)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, PresenterContext.GetTextEncoding()))
            {
                // GetProperties returns the type's public properties; the line order follows that
                // list.
                foreach (PropertyInfo property in data.GetType().GetProperties())
                {
                    TypeConverter converter = Converter(property);
                    if (converter != null)
                        writer.WriteLine("{0}={1}", property.Name, converter.ConvertToInvariantString(property.GetValue(data, null)));
                }
            }
            return true;
        }

        public T Open<T>(string fileName) where T : new()
        {
            T settings = new T();
            // A missing file yields new T() unchanged, so the settings keep their defaults.
            if (!File.Exists(fileName)) return settings;

            foreach (string line in File.ReadAllLines(fileName, PresenterContext.GetTextEncoding()))
            {
                // Splits at the first '=', so a value may itself contain '='; a line with no '='
                // or one starting with '=' is skipped.
                int split = line.IndexOf('=');
                // The lookup is by exact, case-sensitive name; an unknown name is ignored and that
                // setting keeps its default.
                PropertyInfo property = split > 0 ? typeof(T).GetProperty(line.Substring(0, split)) : null;
                TypeConverter converter = property == null ? null : Converter(property);
                // A value the converter cannot parse throws, which ends the load.
                if (converter != null)
                    property.SetValue(settings, converter.ConvertFromInvariantString(line.Substring(split + 1)), null);
            }
            return settings;
        }

        private static TypeConverter Converter(PropertyInfo property)
        {
            BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
            // Read-only, write-only and Browsable(false) properties are skipped; a non-public
            // getter or setter counts as missing.
            if (property.GetGetMethod() == null || property.GetSetMethod() == null || (browsable != null && !browsable.Browsable)) return null;
            TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
            // A property whose type has no conversion from string is neither saved nor loaded.
            return converter.CanConvertFrom(typeof(string)) ? converter : null;
        }

        public MemoryStream SaveInprogres(object data)
        {
            throw new NotSupportedException();
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            throw new NotSupportedException();
        }
    }
}
