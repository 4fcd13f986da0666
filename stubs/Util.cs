/*
 * Stand-in for NSGUTIL.Util, the outside helper that finds the current company. It reads the
 * company's number, data folder, external folder, code and name from the values Empresa,
 * Direccion, DireccionExterna, Iniciales and Nombre under the current user's registry key that
 * JalviRen.GBRegistry.Read reads by default.
 */
using System;
using Microsoft.Win32;

namespace NSGUTIL
{
    public class Util
    {
        private const string Settings = "HKEY_CURRENT_USER\\SOFTWARE\\NSN\\ContaNet_Gestion\\Settings";

        public void LocalizaEMpresa(ref short empresa, ref string direccion, ref string direccionExterna, ref string iniciales, ref string nombre)
        {
            short.TryParse(Read("Empresa"), out empresa);
            direccion = Read("Direccion");
            direccionExterna = Read("DireccionExterna");
            iniciales = Read("Iniciales");
            nombre = Read("Nombre");
        }

        private static string Read(string name)
        {
            return Convert.ToString(Registry.GetValue(Settings, name, ""));
        }
    }
}
