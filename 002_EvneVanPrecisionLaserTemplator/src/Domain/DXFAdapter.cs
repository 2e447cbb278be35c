/*
 * Converts between TemplateData and ASCII DXF, where every item is a pair of lines: an integer
 * group code, then its value. Save writes a single ENTITIES section, one record per object,
 * through WriteEntity and Write. Open walks the pairs and collects the numeric codes of the
 * current record. When the next code-0 record starts, it hands them to AddEntity. Colours cross
 * the format as indexes into the Colors table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Reads and writes ASCII DXF: the LINE, ARC, CIRCLE and POINT entities of the ENTITIES
    /// section, in drawing units (inches), with their colour as an AutoCAD colour number. Other
    /// entities are skipped.
    /// </summary>
    public class DXFAdapter : IEntityAdapter
    {
        // AutoCAD colour numbers 1 to 7; 0 (by block) and any other number read as black.
        private static readonly Color[] Colors = { Color.Black, Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.Black };

        public bool Save(string fileName, object data)
        {
            // The data must be a DXFFile; objects are written in the order DataObjects yields
            // them, and types other than the four below are left out.
            TemplateData templateData = ((DXFFile)data).TemplateData;
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                // The file holds no HEADER or TABLES section, only ENTITIES followed by EOF.
                Write(writer, 0, "SECTION");
                Write(writer, 2, "ENTITIES");
                foreach (TemplateObject templateObject in templateData.DataObjects())
                {
                    // Each pair after the base point is a group code and its value: 40 radius, 50
                    // and 51 start and end angle, 11 and 21 the second line point, matching what
                    // AddEntity reads.
                    if (templateObject is TemplateArc arc)
                        WriteEntity(writer, "ARC", arc.Color, arc.CenterX, arc.CenterY, 40, arc.Radius, 50, arc.StartAngle, 51, arc.EndAngle);
                    else if (templateObject is TemplateCircle circle)
                        WriteEntity(writer, "CIRCLE", circle.Color, circle.CenterX, circle.CenterY, 40, circle.Radius);
                    else if (templateObject is TemplateLine line)
                        WriteEntity(writer, "LINE", line.Color, line.Point1.X, line.Point1.Y, 11, line.Point2.X, 21, line.Point2.Y);
                    else if (templateObject is TemplatePoint point)
                        WriteEntity(writer, "POINT", point.Color, point.X, point.Y);
                }
                Write(writer, 0, "ENDSEC");
                Write(writer, 0, "EOF");
            }
            return true;
        }

        /// <summary>
        /// The drawing becomes the one page of a new TemplateData, named after the file.
        /// </summary>
        public T Open<T>(string fileName) where T : new()
        {
            T data = new T();
            // T must be DXFFile or derived, or the cast before the return throws; coordinates are
            // taken as they stand and flagged as inches.
            TemplateData templateData = new TemplateData() { CommonInInches = true };
            templateData.CurrentPage.Name = Path.GetFileNameWithoutExtension(fileName);

            // The whole file is read, then stepped two lines at a time; an odd trailing line is
            // ignored.
            string[] lines = File.ReadAllLines(fileName);
            string section = null, entity = null;
            // Holds the current record's values by group code: codes 10 to 59 and 62 are kept as
            // doubles, and a repeated code overwrites the earlier value.
            Dictionary<int, double> values = new Dictionary<int, double>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                // A code line that is not an integer, or a kept value that is not a number, throws
                // and ends the whole open.
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].Trim();
                // Code 0 starts a new record, so the previous one is complete. Example: 0/LINE,
                // 10/1, 20/2, 11/3, 21/4, 0/ENDSEC adds a line from (1,2) to (3,4) when ENDSEC
                // arrives.
                if (code == 0)
                {
                    if (section == "ENTITIES" && entity != null) AddEntity(templateData, entity, values);
                    // Checked after the add above, so the last entity of ENTITIES is kept before
                    // the section closes.
                    if (value == "ENDSEC") section = null;
                    // SECTION, ENDSEC and EOF records also become the entity here; AddEntity drops
                    // them. A code 2 counts as the section name only right after SECTION.
                    entity = value;
                    values.Clear();
                }
                else if (code == 2 && entity == "SECTION")
                    section = value;
                else if ((code >= 10 && code < 60) || code == 62)
                    values[code] = double.Parse(value, CultureInfo.InvariantCulture);
            }

            ((DXFFile)(object)data).TemplateData = templateData;
            return data;
        }

        public MemoryStream SaveInprogres(object data)
        {
            throw new NotImplementedException();
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            throw new NotImplementedException();
        }

        private static void AddEntity(TemplateData templateData, string entity, Dictionary<int, double> values)
        {
            // A code the record lacks reads as 0; e.g. a CIRCLE without code 40 gets radius 0.
            Func<int, double> get = code => values.ContainsKey(code) ? values[code] : 0;
            TemplateObject templateObject;
            switch (entity)
            {
                case "LINE":
                    templateObject = new TemplateLine(new TemplatePoint(get(10), get(20)), new TemplatePoint(get(11), get(21)));
                    break;
                case "ARC":
                    // The start and end angles are passed on as read from codes 50 and 51, without
                    // conversion.
                    templateObject = new TemplateArc(get(10), get(20), get(40), get(50), get(51));
                    break;
                case "CIRCLE":
                    templateObject = new TemplateCircle(get(10), get(20), get(40));
                    break;
                case "POINT":
                    templateObject = new TemplatePoint(get(10), get(20));
                    break;
                // Any other record type is dropped.
                default:
                    return;
            }
            // Example: 62 = 5 gives Colors[5], blue; 0, a negative value or 8 and up gives black.
            // A fraction is truncated, so 3.7 reads as 3.
            int color = (int)get(62);
            templateObject.Color = color > 0 && color < Colors.Length ? Colors[color] : Color.Black;
            templateData.AddItem(templateObject);
        }

        /// <summary>
        /// Writes the part common to every entity: record name, layer "0", colour, then the base
        /// point under codes 10 and 20. codeValues then supplies further code and value pairs, e.g.
        /// 40 and the radius.
        /// </summary>
        private static void WriteEntity(StreamWriter writer, string entity, Color color, double x, double y, params double[] codeValues)
        {
            Write(writer, 0, entity);
            Write(writer, 8, "0");
            // Searches from the end so black maps to 7 rather than 0; a colour missing from the
            // table gives -1, which also becomes 7. Example: Color.Red gives 1.
            int index = Array.FindLastIndex(Colors, c => c.ToArgb() == color.ToArgb());
            Write(writer, 62, (index > 0 ? index : 7).ToString(CultureInfo.InvariantCulture));
            // The "R" format writes a double that parses back to the same value, so Open restores
            // it exactly.
            Write(writer, 10, x.ToString("R", CultureInfo.InvariantCulture));
            Write(writer, 20, y.ToString("R", CultureInfo.InvariantCulture));
            for (int i = 0; i < codeValues.Length; i += 2)
            {
                Write(writer, (int)codeValues[i], codeValues[i + 1].ToString("R", CultureInfo.InvariantCulture));
            }
        }

        private static void Write(StreamWriter writer, int code, string value)
        {
            // Codes are right-aligned in three characters, e.g. 8 becomes "  8"; Open trims them.
            writer.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            writer.WriteLine(value);
        }
    }
}
