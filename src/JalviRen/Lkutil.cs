/*
 * Vets one typed key for a WPF TextBox. tipo selects the rules: 90 for time, 5 for date, 0 for
 * numeric or client-code entry. The result is true wherever the method beeps, false for digits
 * accepted mid-field, and false for any other tipo.
 */
using Microsoft.VisualBasic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JalviRen
{
    public class Lkutil
    {
        /// <summary>
        /// Only the first character of keyascii counts, through Strings.Asc, which throws on an
        /// empty string. lgth is the field's maximum length.
        /// </summary>
        public bool PantX(System.Windows.Controls.Control ctrl, int tipo, int lgth, string keyascii)
        {
            int selectStart = 0, Longi = 0;
            int SelectL = 0;
            string control = "";
            switch (tipo)
            {
                case 90: //Hora
                    switch (Strings.Asc(keyascii))
                    {
                        case 8: //Backspace
                            return true;
                        case int tecla when Strings.Asc("0") <= tecla && tecla <= Strings.Asc("9"): // 0-9 - Numeros
                            // The exact type-name match means a TextBox subclass leaves
                            // selectStart at 0 and control empty.
                            switch (ctrl.GetType().ToString())
                            {
                                case "System.Windows.Controls.TextBox":
                                    selectStart = (ctrl as System.Windows.Controls.TextBox).SelectionStart;
                                    control = (ctrl as System.Windows.Controls.TextBox).Text.Trim();
                                    break;
                            }
                            // The ":" is appended to the end of the trimmed text, not inserted at
                            // the caret. Example: "12" with the caret at 2 becomes "12:".
                            if (selectStart == 2 | selectStart == 5)
                            {
                                control = control + ":";
                                (ctrl as System.Windows.Controls.TextBox).Text = control.Trim();
                                (ctrl as System.Windows.Controls.TextBox).SelectionStart = selectStart + 1;
                            }
                            // With the caret at lgth the field is full, so the digit beeps and
                            // returns true. Example: lgth 8 and caret 8.
                            if (selectStart == lgth)
                            {
                                Console.Beep();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        // Any key that is neither backspace nor a digit is refused with a beep.
                        default://Otros Caracteres no Numericos
                            Console.Beep();
                            return true;
                    }
                case 5: //Validar fecha
                    switch (Strings.Asc(keyascii))
                    {
                        case 76://Teclas no validas por fecha
                        case 82:
                            return false;
                        case 8: //Backspace
                            return true;
                        case int tecla when Strings.Asc("0") <= tecla && tecla <= Strings.Asc("9"): // 0-9 - Numeros
                            switch (ctrl.GetType().ToString()) 
                            {
                                case "System.Windows.Controls.TextBox":
                                    selectStart = (ctrl as System.Windows.Controls.TextBox).SelectionStart;
                                    control = (ctrl as System.Windows.Controls.TextBox).Text.Trim();
                                    break;
                            }
                            // Example: "12" with the caret at 2 becomes "12/" with the caret at 3.
                            // Returning here skips the length check for this key.
                            if (selectStart == 2 | selectStart == 5)
                            {
                                control = control + "/";
                                (ctrl as System.Windows.Controls.TextBox).Text = control.Trim();
                                (ctrl as System.Windows.Controls.TextBox).SelectionStart = selectStart + 1;
                                return false;
                            }
                            // The text checked is what the box already holds and does not include
                            // keyascii. DateTime.Parse uses the current culture. On failure the
                            // box is emptied and a message is shown, and the key returns true
                            // either way.
                            if (control.Trim().Length >= 8)
                            {
                                try
                                {
                                    DateTime.Parse(control.Trim());
                                }
                                catch
                                {
                                    MessageBox.Show("Fecha no válida");
                                    (ctrl as System.Windows.Controls.TextBox).Text = "";
                                    (ctrl as System.Windows.Controls.TextBox).SelectionStart = 0;
                                }
                                return true;
                            }
                            return false;
                        default://Otros Caracteres no Numericos
                            // A non-digit always returns true in date mode. It beeps only when the
                            // trimmed length minus the selected length has reached lgth. Example:
                            // 10 characters, lgth 10, nothing selected.
                            Longi = ((ctrl as System.Windows.Controls.TextBox).Text.Trim()).Length;
                            SelectL = (ctrl as System.Windows.Controls.TextBox).SelectionLength;
                            if ((Longi - SelectL) >= lgth)
                            {
                                Console.Beep();
                            }
                            return true;
                    }
                // The two listed codes and backspace always return false. Any other key is refused
                // only when the field is full. Example: "12345" with lgth 5 and 2 characters
                // selected gives 3, which is below 5, so it returns false.
                case 0: //Numericos y Codigo de Cliente
                    switch (Strings.Asc(keyascii))
                    {
                        case 76://Teclas no validas por fecha
                        case 82:
                        case 8: //Backspace
                            return false;
                        default:
                            control = (ctrl as System.Windows.Controls.TextBox).Text;
                            Longi = ((ctrl as System.Windows.Controls.TextBox).Text.Trim()).Length;
                            SelectL = (ctrl as System.Windows.Controls.TextBox).SelectionLength;
                            if ((Longi - SelectL) >= lgth)
                            {
                                Console.Beep();
                                return true;
                            }
                            return false;
                    }
            }
            // Any tipo other than 90, 5 or 0 reaches here without the key being examined.
            return false;
        }
    }
}
