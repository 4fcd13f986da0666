/*
 * Reads a string setting from the current user's registry hive. The key path is built from a
 * program folder and a section, and each falls back to a fixed name when passed empty.
 */
using Microsoft.VisualBasic;
using System.Windows;
using Microsoft.Win32;


namespace JalviRen
{
    public class GBRegistry
    {
        private const string userRoot = "HKEY_CURRENT_USER\\";

        public string Read(string key, string section="", string defaultt="", string program="")
        {
            string st = userRoot;
            if (program != string.Empty) 
            {
                st = st + "SOFTWARE\\NSN\\" + program + "\\";
            } else {
                st = st + "SOFTWARE\\NSN\\" + "ContaNet_Gestion" + "\\";
            }
            if (section != string.Empty)
            {
                st = st + section + "\\";
            }
            else
            {
                st = st + "Settings" + "\\";
            }
            //Opening the registry key    
            string stret;
            // Registry.GetValue returns the "" default when the key exists but the value does not,
            // and null when the key itself is missing. A stored value that is not a string makes
            // the cast throw.
            stret = (string)Microsoft.Win32.Registry.GetValue(st, key, "");
            return stret;
        }
    }
}
