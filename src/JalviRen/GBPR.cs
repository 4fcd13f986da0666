/*
 * Holds shared static state: a client code, a result string and two string lists. Both lists start
 * empty. Each setter replaces the whole list, so code that kept the old reference still sees the
 * old list.
 */
using System.Collections.Generic;

namespace JalviRen
{
    class GBPR
    {
        public static string CodigoCliente
        {
            get;
            set;
        }
        public static string ResultVisualiza
        {
            get;
            set;
        }
        /// <summary>
        /// The public field and the Filterdat property share storage, so assigning null through
        /// either one makes the other return null.
        /// </summary>
        public static List<string> _Filterdat = new List<string>();
        public static List<string> Filterdat
        {
            get
            {
                return _Filterdat;
            }
            set
            {
                _Filterdat = value;
            }
        }

        public static List<string> _Filtercomplete = new List<string>();
        public static List<string> Filtercomplete
        {
            get
            {
                return _Filtercomplete;
            }
            set
            {
                _Filtercomplete = value;
            }
        }
    }
}
