/*
 * Event handlers of the main window. Escape closes it, and each key in the date boxes clDfecha and
 * clHfecha goes first to Mueve_Cursor for focus movement and then to Lkutil.PantX, which may
 * reject it. The two date pickers copy a chosen date into those boxes as eight characters.
 * Clicking the logo flips RegenerarDB, which decides what the create button runs. Clicking
 * lblEmpresa flips a caption that GeneraApunte reads as a debug switch.
 */
using System;
using System.Data.Common;
using System.Security.AccessControl;
using Microsoft.VisualBasic;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using JalviRen;
using FileHelpers;
using FileHelpers.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static JalviRen.GB;
using System.Linq;
using ClosedXML.Excel;






namespace GenRETO
{
	/// <summary>
	/// Lógica de interacción para MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{




		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
            if (e.Key.Equals(Key.Escape))
            {
                this.Close();
                return;
            }
		}
		


		private void Cl_LostFocus(object sender, RoutedEventArgs e)
		{

			return;
		}

		private void Cl_KeyDown(object sender, KeyEventArgs e)
		{

			//Comprueba el rango de fechas y máximos

			TextBox clPadre = sender as TextBox;
			// Both stay 0 for any box other than the two date boxes; the name is trimmed and
			// lowercased, so the match ignores case. Length 8 fits text such as 01/01/23, the form
			// seleccionaFecha writes.
			int tipo = 0;
			int longitud = 0;





			switch (clPadre.Name.Trim().ToLower())
			{

				case "cldfecha":
					tipo = 5;
					longitud = 8;
					break;
				case "clhfecha":
					tipo = 5;
					longitud = 8;
					break;
			}

			int movi = Mueve_Cursor(sender, e, "clDfecha", "clHfecha");

			// A -1 (Backspace) or a 1 (focus moved or blocked) ends here. A 100 (Return on
			// clHfecha) matches no case and also fails the test below, so only keys returned as 0
			// reach PantX.
			switch (movi)
			{
				case -1:
					return;

				case 1:
					return;

				case 3:
					{
						FrameworkElement elem = e.OriginalSource as FrameworkElement;
						elem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						return;
					}
			}



			if (movi == 0)
			{



				//Buscamos la tecla pulsada a ver si es alfabetica o numerica
				KeyConverter kc = new KeyConverter();
				var key = kc.ConvertToString(e.Key).Replace("NumPad", "");
				Lkutil lk = new Lkutil();
				bool teclaRechazada = lk.PantX(clPadre, tipo, longitud, key);
				if (teclaRechazada)
				{
					e.Handled = true;
					return;
				}


			}


			return;

		}






		private void Cl_TextChanged(object sender, TextChangedEventArgs e)
		{
			return;
		}






		private void botCrearFichero_Click(object sender, RoutedEventArgs e)
		{

			if (!this.RegenerarDB)
				CrearFicheroCSV();
			else
				RegenerarDatosDB();



		}

		private void LogoRETO_png_MouseUp(object sender, MouseButtonEventArgs e)
		{

			// The caption shows the mode. A caption containing PELIGROSO means RegenerarDB is on,
			// and each click sets caption and flag together so they stay in step.
			string botonpregunta = this.botCrearFichero.Content.ToString();

			if (!botonpregunta.Contains("PELIGROSO"))
			{
				this.botCrearFichero.Content = "PELIGROSO - REGENERAR DATOS EN BD";
				this.RegenerarDB = true;
			}
			else
			{
				this.botCrearFichero.Content = "GENERAR FICHERO";
				this.RegenerarDB = false;
			}
		}

		private void Botfecha_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void lblEmpresa_MouseDown(object sender, MouseButtonEventArgs e)
		{
			string textempresa =  this.lblEmpresa.Content.ToString();

			// While the caption contains DEPURACIÓN, GeneraApunte writes an extra line per
			// document into the CSV; clicking again puts back the text of GB.Namem.
			if(textempresa.Contains("DEPURACIÓN"))
				textempresa = GB.Namem;
			else
				textempresa = "MODO DEPURACIÓN. SÓLO CORRECIÓN ERRORES";

			this.lblEmpresa.Content = textempresa; 



		}

		private void seleccionaFecha(object sender, SelectionChangedEventArgs e)
		{
			DatePicker fecha = (DatePicker)sender;

			string sfecha = fecha.SelectedDate.ToString();
			
			if (string.IsNullOrEmpty(sfecha))
				return;

			//01/01/2023 10:32:00 24
			if (fecha.Name =="botDfecha") {
				// Keeps day and month with their separators plus the last two digits of the year:
				// 01/01/2023 10:32:00 becomes 01/01/ + 23 = 01/01/23. The offsets expect a
				// two-digit day and month and a four-digit year.
				sfecha = sfecha.Substring(0, 6) + sfecha.Substring(8, 2);
				this.clDfecha.Text = sfecha;
			}
			
			if (fecha.Name == "botHfecha")
			{
				sfecha = sfecha.Substring(0, 6) + sfecha.Substring(8, 2);
				this.clHfecha.Text = sfecha;
			}

			fecha.Text = "";

		}

        private void botConfiguracion_Click(object sender, RoutedEventArgs e)
        {
            GenRETO.Windows.Configuracion cfg = new GenRETO.Windows.Configuracion();
			cfg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			cfg.ShowDialog();


        }
    }
}
