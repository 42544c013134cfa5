namespace UpdatePowerWebProfiles {
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// An ini-style file (such as a *.prf profile) whose key=value lines can be written in place.
    /// </summary>
    class IniFile {
        // Path of the file to be updated
        private string path;

        public IniFile(string path) {
            this.path = path;
        }

        /// <summary>
        /// Sets key=value in the section; the section "" is the part of the file before its first
        /// [header] line. The first line of the section whose key matches (ignoring case) is
        /// replaced, else the line is added at the end of the section, or in a new [section] at the
        /// end of the file. Every other line stays as it was.
        /// </summary>
        public void Write(string key, string value, string section) {
            var lines = new List<string>(File.ReadAllLines(path));
            int start = 0;
            if (section != "") {
                start = lines.FindIndex(line => string.Equals(sectionName(line), section, StringComparison.OrdinalIgnoreCase)) + 1;
                if (start == 0) {
                    lines.Add("[" + section + "]");
                    start = lines.Count;
                }
            }
            int end = lines.FindIndex(start, line => sectionName(line) != null);
            if (end < 0) end = lines.Count;
            int found = lines.FindIndex(start, end - start, line => line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase));
            if (found >= 0) {
                lines[found] = key + "=" + value;
            } else {
                lines.Insert(end, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        // The name of a [header] line, or null for any other line.
        private static string sectionName(string line) {
            string text = line.Trim();
            return text.StartsWith("[") ? text.Substring(1).Split(']')[0].Trim() : null;
        }
    }
}
