/*
 * Reads and writes the keys of an INI settings file as plain text, in the machine's default
 * encoding. Section and key names match without regard to case, and a key may hold spaces. A
 * missing file, section or key reads as "".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace JalviRen
{
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string Read(string key, string section)
        {
            List<string> lines = Lines();
            int at = Find(lines, key, section, out _);
            if (at < 0)
            {
                return "";
            }
            return lines[at].Substring(lines[at].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's value, or adds the key at the end of its section, and the section at
        /// the end of the file where it is missing.
        /// </summary>
        public void Write(string key, string value, string section)
        {
            List<string> lines = Lines();
            int at = Find(lines, key, section, out int end);
            string line = key + "=" + value;
            if (at >= 0)
            {
                lines[at] = line;
            }
            else if (end >= 0)
            {
                lines.Insert(end, line);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(path, lines, Encoding.Default);
        }

        private List<string> Lines()
        {
            return File.Exists(path) ? File.ReadAllLines(path, Encoding.Default).ToList() : new List<string>();
        }

        // Gives the key's line in the section, or -1. end is where the section's lines stop, or -1
        // where the section is missing.
        private static int Find(List<string> lines, string key, string section, out int end)
        {
            end = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    if (end >= 0)
                    {
                        end = i;
                        return -1;
                    }
                    if (Same(line.Trim('[', ']'), section))
                    {
                        end = lines.Count;
                    }
                }
                else if (end >= 0 && line.Contains("=") && Same(line.Substring(0, line.IndexOf('=')), key))
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool Same(string name, string wanted)
        {
            return string.Equals(name.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
