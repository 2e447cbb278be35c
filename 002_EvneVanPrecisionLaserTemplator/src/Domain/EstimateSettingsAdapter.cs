/*
 * Persists estimate settings as a sectioned text file of key=value lines and reads them back. Save
 * writes spreadsheet names, unit prices and materials, each under a header line. Open uses those
 * headers to track which section it is in and routes each line into an EstimateSettings. Colours
 * pass through getEstimateColor on the way out and getColor on the way in, which map four display
 * colours to and from the names stored in the file.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class EstimateSettingsAdapter : IEntityAdapter
    {
        /// <summary>
        /// The cast to EstimateSettings sits outside the try, so data of any other type fails with
        /// an InvalidCastException before a file is opened. Write failures are wrapped in an
        /// Exception that keeps the original as its inner exception, and true is returned only once
        /// writing has finished.
        /// </summary>
        public bool Save(string fileName, object data)
        {
            //save as a text file
            EstimateSettings settings = (EstimateSettings)data;

            StreamWriter outfile = null;
            try
            {
                // Overwrites any existing file, since append is false, using the same shared text
                // encoding that Open reads with.
                outfile = new StreamWriter(fileName, false, PresenterContext.GetTextEncoding());
                outfile.WriteLine("Spreadsheet Names:");
                outfile.WriteLine("------------------");
                outfile.WriteLine(string.Format("AREA={0}", settings.AreaName));
                outfile.WriteLine(string.Format("PERIMETER={0}", settings.PerimeterName));
                foreach (var colorName in settings.ColorNames)
                    outfile.WriteLine(string.Format("{0}={1}", getEstimateColor(colorName.Key), colorName.Value));

                outfile.WriteLine("------------");
                // Open switches to price parsing on any line containing this header text, so the
                // wording must match what Open searches for.
                outfile.WriteLine("Unit Prices:");
                outfile.WriteLine("------------");

                // Open compares price keys in lower case, so "Area" written here matches "area"
                // there.
                outfile.WriteLine($"{"Area"}={settings.AreaCost.ToString(CultureInfo.InvariantCulture):N2}");
                outfile.WriteLine($"{"Perimeter"}={settings.PerimeterCost.ToString(CultureInfo.InvariantCulture):N2}");
                foreach (var colorCost in settings.ColorCosts)
                    outfile.WriteLine(string.Format("{0}={1}", getEstimateColor(colorCost.Key), colorCost.Value.ToString(CultureInfo.InvariantCulture)));

                outfile.WriteLine("------------");
                outfile.WriteLine("Materials:");
                outfile.WriteLine("------------");

                // Each material becomes name=cost=thickness=stoneColor. An empty thickness leaves
                // "==" in the line, which Open keeps intact in this section.
                foreach (Material material in settings.Materials)
                    outfile.WriteLine(string.Format("{0}={1}={2}={3}", material.MaterialName, material.Cost.ToString("N2", CultureInfo.InvariantCulture), material.Thickness, material.StoneColor));
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to Save File", ex);
            }
            finally
            {
                if (outfile != null)
                {
                    outfile.Close();
                    outfile.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Maps four colours to the file names that getColor turns back into them; for example,
        /// Color.Firebrick is written as "Maroon". Other colours use Color.Name, which for a colour
        /// not created from a known name is its ARGB value in hex, so getColor can parse it back.
        /// </summary>
        private string getEstimateColor(Color color)
        {
            string name = color.Name;

            if (color == Color.LightGreen)
                return "Green";
            if (color == Color.Firebrick)
                return "Maroon";
            if (color == Color.DarkGray)
                return "Gray";
            if (color == Color.FloralWhite)
                return "Black-Dashed";

            return name;
        }

        /// <summary>
        /// Returns a fresh T when the file is missing or T is not EstimateSettings. Otherwise it
        /// fills the settings line by line and wraps any read or parse failure in an Exception.
        /// </summary>
        public T Open<T>(string fileName) where T : new()
        {
            if (!File.Exists(fileName)) return new T();

            //get the settings from the file
            StreamReader infile = null;
            try
            {
                infile = new StreamReader(fileName, PresenterContext.GetTextEncoding());
                T newT = new T();

                if ((object)newT is not EstimateSettings settings) return newT;

                string inLine;

                // The section flags only ever switch on. Lines are therefore read as names until
                // the prices header, then as prices until the materials header, then as materials
                // to the end.
                bool unitPrices = false;
                bool materials = false;

                while ((inLine = infile.ReadLine()) != null)
                {
                    // Collapses doubled '=' so that a key and value separated by "==" still split
                    // into adjacent fields. Material lines keep it: there "==" is an empty
                    // thickness before the stone colour.
                    if (!materials) inLine = inLine.Replace("==", "=");
                    if (inLine.Contains("Unit Prices:"))
                    {
                        unitPrices = true;
                        continue;
                    }
                    if (inLine.Contains("Materials:"))
                    {
                        materials = true;
                        continue;
                    }

                    // Skips section headers, dashed rules and blank lines, since none of them
                    // contain '='.
                    if (!inLine.Contains("=")) continue;

                    string[] parts = inLine.Split('=');

                    if (!unitPrices && !materials)
                    {
                        //Spreadsheet Names:
                        if (parts[0] == "AREA")
                        {
                            settings.AreaName = parts[1];
                            continue;
                        }

                        if (parts[0] == "PERIMETER")
                        {
                            settings.PerimeterName = parts[1];
                            continue;
                        }

                        // Any key other than AREA or PERIMETER is treated as a colour, whether it
                        // is a hex ARGB value or a colour name.
                        Color color = getColor(parts[0]);
                        string colorName = parts[1];

                        settings.AddColorName(color, colorName);
                        continue;
                    }

                    if (!materials)
                    {
                        //Unit Prices:
                        double price = double.Parse(parts[1], CultureInfo.InvariantCulture);

                        if (parts[0].ToLower() == "area")
                        {
                            settings.AreaCost = price;
                            continue;
                        }

                        if (parts[0].ToLower() == "perimeter")
                        {
                            settings.PerimeterCost = price;
                            continue;
                        }

                        Color color = getColor(parts[0]);
                        settings.AddColorCost(color, price);
                        continue;
                    }

                    //Materials
                    double materialCost = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    string thickness = string.Empty;
                    string stoneColor = string.Empty;
                    // Thickness and stone colour are optional, so a two-field line such as
                    // "Granite=12.50" gives empty strings for both.
                    if (parts.Length > 2)
                        thickness = parts[2];
                    if (parts.Length > 3)
                        stoneColor = parts[3];

                    settings.Materials.Add(new Material(parts[0], materialCost, thickness, stoneColor));
                }

                // When the file lists no materials, one is built from the area name and area cost,
                // so any file read this far yields at least one material.
                if (settings.Materials.Count == 0)
                    settings.Materials.Add(new Material(settings.AreaName, settings.AreaCost, string.Empty, string.Empty));

                return newT;
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to Import File", ex);
            }
            finally
            {
                if (infile != null)
                {
                    infile.Close();
                    infile.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the text as a hex ARGB value if it parses as one, otherwise as a colour name, then
        /// maps the file names back to display colours. For example, "Maroon" gives Color.Maroon,
        /// which is returned as Color.Firebrick. "Black-Dashed" is matched on the text itself
        /// because it is not a colour name.
        /// </summary>
        private Color getColor(string s)
        {
            Color color;

            int rgb;
            if (Int32.TryParse(s, NumberStyles.HexNumber, null, out rgb))
            {
                color = Color.FromArgb(rgb);
            }
            else
            {
                color = Color.FromName(s);
            }

            if (color == Color.Green)
                return Color.LightGreen;
            if (color == Color.Maroon)
                return Color.Firebrick;
            if (color == Color.Gray)
                return Color.DarkGray;
            if (s == "Black-Dashed")
                return Color.FloralWhite;

            return color;
        }

        public MemoryStream SaveInprogres(object data)
        {
            throw new NotImplementedException();
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            throw new NotImplementedException();
        }
    }
}
