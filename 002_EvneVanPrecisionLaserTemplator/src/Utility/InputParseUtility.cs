/*
 * Turns a typed length into a double. It accepts a plain decimal, or a whole number with a
 * fraction such as "3 1/16" or "3-1/16". The main overload first tries an ordinary number parse,
 * then tidies spaces around slashes, splits the text into whole and fraction parts and adds them.
 * Any exception on the way is caught, written to the console and reported as false with a value of
 * 0. The one-argument overload only reports whether the text would parse.
 */
using System;
using System.Text.RegularExpressions;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class InputParseUtility
    {
        
        private static string INCH_FRACTION_REGEX = @"(\d+(?! */))? *-? *(?:(\d+) */ *(\d+))?.*$";

        public static bool TryParse(string input, out double value)
        {
            try
            {
                if (string.IsNullOrEmpty(input))
                {
                    value = 0.0;
                    return false;
                }

                // Plain decimals such as "3.5" finish here, and this parse follows the current
                // culture's number format.
                if (double.TryParse(input, out value))
                {
                    return true;
                }

                input = input.Trim();
                // Each call removes one space before every slash, so these six calls join "1
                // /16" back into "1/16", and the next six do the same for spaces after the slash.
                // This keeps each fraction a single token for the space split below.
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace(" /", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16
                input = input.Replace("/ ", "/");  // check for 1/16

                Regex regex = new Regex(INCH_FRACTION_REGEX);
                if (regex.IsMatch(input))
                {
                    string[] parts = input.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // A hyphen wins over spaces as the separator, so "3-1/16" becomes "3" and
                    // "1/16". This split keeps empty entries.
                    if (input.Contains("-"))
                    {
                        parts = input.Split('-');
                    }

                    string fraction = "0/1";
                    if (parts.Length == 2)
                    {
                        fraction = parts[1];
                    }
                    else if (parts.Length == 1)
                    {
                        // With only one part, a slash decides its role: "1/16" becomes the
                        // fraction with whole 0, giving 0.0625, while any other text becomes the
                        // whole with fraction 0/1.
                        if (parts[0].Contains("/"))
                        {
                            fraction = parts[0];
                        }
                    }
                    else
                    {
                        throw new FormatException("A length has at most a whole number and a fraction: " + input);
                    }

                    string whole = "0";
                    if (parts.Length == 2)
                    {
                        whole = parts[0];
                    }
                    else if (parts.Length == 1)
                    {
                        if (!parts[0].Contains("/"))
                        {
                            whole = parts[0];
                        }
                    }

                    // Example: "3 1/16" splits to "3" and "1/16", giving 3 + 1/16 = 3.0625. Extra
                    // parts or text, a fraction without exactly one slash and a zero denominator
                    // throw and end in the catch as false.
                    value = double.Parse(whole);
                    string[] parts2 = fraction.Split('/');
                    if (parts2.Length == 2)
                    {
                        double numerator = double.Parse(parts2[0]);
                        double denominator = double.Parse(parts2[1]);
                        if (denominator == 0)
                        {
                            throw new DivideByZeroException("The fraction's denominator is zero: " + input);
                        }
                        value = value + numerator / denominator;
                    }
                    else
                    {
                        throw new FormatException("A fraction has one slash: " + input);
                    }
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Reset to 0 so a failure never leaves behind the whole-number part assigned
                // before the exception.
                value = 0;
                return false;
            }
        }

        /// <summary>
        /// Validation-only form: it discards the parsed number and returns the same result as the
        /// two-argument overload.
        /// </summary>
        public static bool TryParse(string text)
        {
            double value;
            return InputParseUtility.TryParse(text, out value);
        } 
    }
}
