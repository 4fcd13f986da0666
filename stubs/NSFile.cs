/*
 * Stand-in for NSNFileControL.NSFile, the company's table engine, a COM class that can't be had.
 * A table is a UTF-8 text file: its first line holds the field names separated by tabs, and each
 * further line is a record. Filter, walk, add and update work on it for real. COM-visible with the
 * engine's class id, so that once registered with regasm /codebase the program can create it by
 * that id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace NSNFileControL
{
    [ComVisible(true)]
    [Guid("242E2B4E-1A41-4DE1-9809-E37D9B444E08")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class NSFile
    {
        private string path;
        private List<string> names = new List<string>();
        private List<string[]> records = new List<string[]>();
        private List<string[]> matches = new List<string[]>();
        private int position;
        private string[] editing;

        public NSFile()
        {
            Fields = new FieldValues(this);
        }

        /// <summary>Fields[name]: the current record's value, as get_Fields gives it.</summary>
        public FieldValues Fields { get; }

        public bool Eof => position >= matches.Count;

        public int RecordCount => matches.Count;

        public void OpenFile(string PATH, string DIREC)
        {
            path = PATH;
            string[] lines = File.ReadAllLines(PATH, Encoding.UTF8);
            names = lines[0].Split('\t').Select(n => n.Trim()).ToList();
            records = lines.Skip(1).Where(l => l.Length > 0)
                .Select(l => l.Split('\t').Concat(Enumerable.Repeat("", names.Count)).Take(names.Count).ToArray())
                .ToList();
            matches = records.ToList();
            position = 0;
        }

        public void CloseDB()
        {
            matches.Clear();
        }

        /// <summary>
        /// Keeps the records that meet every "field op value" condition joined by "and". "=" compares
        /// the trimmed text; ">=" (at least) and "<=" compare dd/mm/yy dates as dates, other values as text.
        /// </summary>
        public void Filter(string condition)
        {
            List<Func<string[], bool>> tests = Regex.Split(condition, @"\s+and\s+", RegexOptions.IgnoreCase)
                .Select(Condition).ToList();
            matches = records.Where(r => tests.All(t => t(r))).ToList();
            position = 0;
        }

        public void MoveFirst()
        {
            position = 0;
        }

        public void MoveNext()
        {
            position++;
        }

        /// <summary>The current record's value, or null where there is no current record.</summary>
        public string get_Fields(string name)
        {
            int field = Index(name);
            return Eof ? null : matches[position][field];
        }

        public void set_Fields(string name, string value)
        {
            editing[Index(name)] = value;
        }

        public void AddNew()
        {
            editing = Enumerable.Repeat("", names.Count).ToArray();
        }

        public void Edit()
        {
            editing = matches[position];
        }

        /// <summary>Stores the added or edited record and writes the whole table back to its file.</summary>
        public void Update()
        {
            if (!records.Contains(editing))
            {
                records.Add(editing);
            }
            File.WriteAllLines(path, new[] { string.Join("\t", names) }.Concat(records.Select(r => string.Join("\t", r))),
                new UTF8Encoding(false));
        }

        private Func<string[], bool> Condition(string text)
        {
            Match parts = Regex.Match(text, @"^\s*(.+?)\s*(>=|<=|=)\s*(.*?)\s*$");
            if (!parts.Success)
            {
                throw new ArgumentException("Condición no válida: " + text);
            }
            int field = Index(parts.Groups[1].Value);
            string op = parts.Groups[2].Value;
            string value = parts.Groups[3].Value.Trim('\'').Trim();
            if (op == "=")
            {
                return r => r[field].Trim() == value;
            }
            int sign = op == ">=" ? 1 : -1;
            return r => sign * Compare(r[field].Trim(), value) >= 0;
        }

        private static int Compare(string a, string b)
        {
            if (DateTime.TryParseExact(a, "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateA)
                && DateTime.TryParseExact(b, "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateB))
            {
                return dateA.CompareTo(dateB);
            }
            return string.CompareOrdinal(a, b);
        }

        private int Index(string name)
        {
            int field = names.FindIndex(n => string.Equals(n, name.Trim(), StringComparison.OrdinalIgnoreCase));
            if (field < 0)
            {
                throw new ArgumentException("La tabla " + path + " no tiene el campo " + name);
            }
            return field;
        }

        public class FieldValues
        {
            private readonly NSFile file;

            internal FieldValues(NSFile file)
            {
                this.file = file;
            }

            public string this[string name] => file.get_Fields(name);
        }
    }
}
