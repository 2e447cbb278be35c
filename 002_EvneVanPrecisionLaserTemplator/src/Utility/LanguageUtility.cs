/*
 * Looks up display texts by tag from a file read lazily on first use and kept in a static
 * dictionary. GetLocalizedTextOrDefault layers a caller's fallback over GetLocalizedText.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Texts by tag from Language\English.txt beside the program, one TAG=text line each, read
    /// once.
    /// </summary>
    public static class LanguageUtility
    {
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// An unknown tag gives an empty string.
        /// </summary>
        public static string GetLocalizedText(string tag)
        {
            string text;
            return Texts.TryGetValue(tag, out text) ? text : string.Empty;
        }

        public static string GetLocalizedTextOrDefault(string tag, string defaultText)
        {
            string text = GetLocalizedText(tag);
            // A tag present with an empty text also falls back to defaultText.
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (_texts == null)
                {
                    // The field is set before the file is read, so if the read throws, later calls
                    // find this partly filled dictionary and do not read again.
                    _texts = new Dictionary<string, string>();
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "English.txt");
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int split = line.IndexOf('=');
                        // Lines without '=' or starting with it are skipped. Only the key is
                        // trimmed and the value keeps everything after the first '=', so "A = b=c"
                        // maps "A" to " b=c". A repeated tag keeps its last text.
                        if (split > 0)
                            _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1);
                    }
                }
                return _texts;
            }
        }
    }
}
