using System.Collections.Generic;

namespace GalriTec.Common.Utility
{
    public static class IniUtility
    {
        /// <summary>
        /// Reads the key=value pairs of INI text; keys and values are trimmed. Blank lines, lines
        /// starting with ';' or '#', section headers and lines without '=' are skipped, so empty
        /// text gives an empty table. Sections are not kept apart: a later key overwrites an earlier
        /// one of the same name.
        /// </summary>
        public static Dictionary<string, string> Load(string text)
        {
            var pairs = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(text))
            {
                return pairs;
            }

            foreach (var rawLine in text.Split('\n'))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#' || line[0] == '[')
                {
                    continue;
                }

                // Only the first '=' splits, so a value may itself hold '='.
                int split = line.IndexOf('=');
                if (split <= 0)
                {
                    continue;
                }

                pairs[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }

            return pairs;
        }
    }
}
