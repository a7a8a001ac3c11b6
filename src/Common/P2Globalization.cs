using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    /// <summary>
    /// The library's message texts, read from the string table shipped with it.
    /// </summary>
    public static class P2Globalization
    {
        private static Dictionary<string, string> _Strings;

        /// <summary>
        /// The text of a key; the key itself when the table has none.
        /// </summary>
        public static string GetString(string key)
        {
            if (_Strings == null)
            {
                Dictionary<string, string> strings = new Dictionary<string, string>();
                using (Stream stream = typeof(P2Globalization).Assembly.GetManifestResourceStream("Common.Strings.txt"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int at = line.IndexOf('=');
                        if (at > 0)
                        {
                            strings[line.Substring(0, at)] = line.Substring(at + 1);
                        }
                    }
                }
                _Strings = strings;
            }
            string text;
            return _Strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
