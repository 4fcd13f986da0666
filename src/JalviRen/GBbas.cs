/*
 * Builds a ten-character client key. Dots are removed, the rest is left-padded with zeros to eight
 * characters, and "43" is put in front.
 */
using JalviRen;
using Microsoft.VisualBasic;
using System;
using System.Linq;

namespace JalviRen
{
    class GBbas
    {
        public static string Rellena_CodigoCliente(string datoscliente)
        {
            if (datoscliente == null)
            {
                return "";
            }
            // Input that is already ten characters long, counted before dots are removed, returns
            // an empty string rather than the input.
            if (datoscliente.Length == 10)
            {
                return "";
            }
            
            datoscliente = Strings.Replace(datoscliente, ".", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);

            if (datoscliente == null)
            {
                return "";
            }
            if (datoscliente.Length > 0) 
            {
                char paddingChar = '0';
                string realKey = "";
                // Example: "12.34" becomes "1234", is padded to "00001234" and returns
                // "4300001234". Input of eight or more characters gets no padding, because
                // Math.Max keeps the count at zero.
                realKey = "43" + realKey.PadLeft(Math.Max(0, 8 - datoscliente.Length), paddingChar) + datoscliente;
                return realKey;
            }
            return datoscliente;
        }
    }
}
