/*
 * Holds values shared by the whole application; every member is static, so there is one copy per
 * process. Several properties wrap public fields, and writing either the field or the property
 * changes the same value. The Msg dialog shows MsgError and MsgError2 as its two lines and reports
 * the user's choice in MsgAnswer.
 */
namespace JalviRen
{
    class GB
    {
        public static string DBformat = ".nsd";
        /// <summary>
        /// The Msg dialog clears both texts to empty when it closes through one of its buttons, so
        /// callers set them again before each dialog.
        /// </summary>
        public static string MsgError
        {
            get;
            set;
        }
        public static string MsgError2
        {
            get;
            set;
        }
        /// <summary>
        /// After the Msg dialog closes, this is 1 only if its accept button was pressed; the dialog
        /// sets it to 0 when it opens.
        /// </summary>
        public static int MsgAnswer
        {
            get;
            set;
        }
        public static string LicenciaZalterio
        {
            get;
            set;
        }
        public static string _direc = string.Empty;
        public static string Direc
        {
            get
            {
                return _direc;
            }
            set
            {
                _direc = value;
            }
        }
        public static string _comun = string.Empty;
        public static string _direx = string.Empty;
        public static string Direx
        {
            get
            {
                return _direx;
            }
            set
            {
                _direx = value;
            }
        }
        public static string _namem = string.Empty;
        public static string Namem
        {
            get
            {
                return _namem;
            }
            set
            {
                _namem = value;
            }
        }


        public static string Comun
        {
            get
            {
                return _comun;
            }
            set
            {
                _comun = value;
            }
        }

        public static int _doit = 0;
        public static int Doit
        {
            get
            {
                return _doit;
            }
            set
            {
                _doit = value;
            }
        }

    }
}
