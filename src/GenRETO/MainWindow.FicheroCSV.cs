/*
 * Drives one file generation and writes its results. CrearFicheroCSV asks for a path, then clears
 * ListaCSV and ListaErrores and opens the data sources. GeneraApunte then fills ListaCSV and
 * reports missing data through SetFallo. After the sources are closed, ListaCSV goes to the chosen
 * file and ListaErrores to Errores RETO.txt in the same folder, and the outcome is shown in a
 * message. Mueve_Cursor is the shared keyboard navigation routine that the date boxes' KeyDown
 * handler calls first.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Microsoft.VisualBasic;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace GenRETO
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void GrabarFicheroCSV()
        {
            try
            {
                // The file is deleted and rewritten from scratch, one ListaCSV entry per line. A
                // failure here is also added to ListaErrores, so the error file below is written
                // and MensajeFinalProceso reports errors.
                File.Delete(FicheroCSV);
                StreamWriter fw = new StreamWriter(FicheroCSV);

                for (int k = 0; k < ListaCSV.Count; k++)
                {
                    fw.WriteLine(ListaCSV[k]);
                }
                fw.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problema con el fichero  " + FicheroCSV + " " + ex.Message);
                ListaErrores.Add("Problema con el fichero  " + FicheroCSV + " " + ex.Message);
            }

            // The error file is deleted and rewritten only when something was recorded; otherwise
            // an error file from an earlier run stays where it is.
            if(ListaErrores.Count > 0)
            {
                try
                {
                    File.Delete(FicheroERR);
                    StreamWriter fw = new StreamWriter(FicheroERR);

                    for (int k = 0; k < ListaErrores.Count; k++)
                    {
                        fw.WriteLine(ListaErrores[k]);
                    }
                    fw.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Problema con el fichero  " + FicheroERR + " " + ex.Message);
                }
            }
        }
        private void MensajeFinalProceso()
        {
            string sTexto = "Proceso finalizado con éxito";
            // The texts are combined, not exclusive. Errors replace the success text, and an empty
            // ListaCSV appends its sentence to whichever text is already set.
            if(ListaErrores.Count > 0)
            {
                sTexto = "Hay errores en el traspaso de los datos. Por favor , revise el fichero llamado Errores RETO.txt. ";
            }
            if(ListaCSV.Count == 0)
            {
                sTexto += "Las fechas seleccionadas no disponen de información a enviar a RETO";
            }

            MessageBox.Show(sTexto);
        }

        private void CrearFicheroCSV()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "RETXXX";
            dialog.DefaultExt = "*.csv";
            dialog.Filter = "Documento RETO (.csv)|*.csv";

            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                LimpiarFichas();
                FicheroCSV = dialog.FileName;
                FicheroERR = FicheroCSV.Substring(0, Strings.InStrRev(FicheroCSV, "\\"))+"Errores RETO.txt";
                // GeneraApunte runs between opening and closing the data sources, and only
                // afterwards is ListaCSV written, so the file reflects the complete run.
                AbrirFicherosDB();
                GeneraApunte();
                CerrarFicherosDB();
                GrabarFicheroCSV();
                MensajeFinalProceso();
            }
        }

        /// <summary>
        /// Turns an error code into its message with codigo appended and adds it to ListaErrores. A
        /// code with no case adds an empty string, which still counts as an error for
        /// GrabarFicheroCSV and MensajeFinalProceso.
        /// </summary>
        private void SetFallo(int tipofallo, string codigo)
        {
            string sTexto = "";
            switch(tipofallo)
            {
                case 1:
                    sTexto = "No se ha encontrado el número de registro del artículo " + codigo;
                    break;
                case 2:
                    sTexto = "No tiene asignado el cubicaje el artículo = " + codigo;
                    break;
                case 3:
                    sTexto = "No hay cuenta de ROPO asignada a la cuenta = " + codigo;
                    break;
                case 4:
                    sTexto = "No hay cuenta de ROPO asignado a la cuenta del personal usado como autorizado en la cuenta = " + codigo;
                    break;
                case 5:
                    sTexto = "No hay cuenta de ROPO asignado al Almacén usado para traspasos" + codigo;
                    break;
                case 6:
                    sTexto = "La cuenta del cliente no tiene aplicado correctamente el Código Postal.  Cuenta " + codigo;
                    break;
                case 7:
                    sTexto = "No tiene asignado en el artículo el tipo de medida del producto, gr. kg. cc. etc. Código " + codigo;
                    break;
                case 8:
                    sTexto = "No hay provincia o población o Pais codificada en esta cuenta de cliente. Al no tener ROPO es obligatorio revisar la dirección y población y el código INE establecido" + codigo;
                    break;
                case 12:
                    sTexto = "no se localiza el documento del traspaso o cabecera del documento.> " + codigo;
                    break;
            }
            ListaErrores.Add(sTexto);
        }
       

        private void VisualizarFicha()
        {

        }
        /// <summary>
        /// Return, Down and Tab move focus forward and Up moves it back; Down on lastcontrol or Up
        /// on firstcontrol is swallowed without moving. Results: 1 after a move or a blocked move,
        /// 100 for Return on lastcontrol, -1 for Backspace, which is left unhandled so it still
        /// edits, and 0 for any other key. sender must be a TextBox, because its Name is read.
        /// </summary>
        public static int Mueve_Cursor(object sender, KeyEventArgs e, string firstcontrol, string lastcontrol)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key == Key.Return || e.Key == Key.Down || e.Key == Key.Tab)
            {
                if ((textbox.Name == lastcontrol) && e.Key == Key.Down)
                {
                    e.Handled = true;
                    return 1;
                }
                else if ((textbox.Name == lastcontrol) && e.Key == Key.Return)
                {
                    e.Handled = true;
                    return 100;
                }
                else
                {
                    FrameworkElement frameworkElement = e.OriginalSource as FrameworkElement;
                    e.Handled = true;
                    frameworkElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    return 1;
                }
            }
            else if(e.Key == Key.Back)
            {
                return -1;
            }
            else if (e.Key == Key.Up)
            {
                if (textbox.Name == firstcontrol)
                {
                    e.Handled = true;
                    return 1;
                }
                else
                {
                    FrameworkElement frameworkElement = e.OriginalSource as FrameworkElement;
                    e.Handled = true;
                    frameworkElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return 1;
                }

            }
            else
                return 0;

        }
       
        private void LimpiarFichas()
        {
            // Each list is cleared only if it exists, so this also works before the lists are
            // created.
            if(ListaErrores != null)
            {
                ListaErrores.Clear();
            }
            if (ListaCSV != null)
            {
                ListaCSV.Clear();
            }

        }
        private Boolean GetLicenciaisOK()
        {
            // Clears lblDemo and returns true with no other check.
            lblDemo.Content = "";
            return true;
        }

    }
}
