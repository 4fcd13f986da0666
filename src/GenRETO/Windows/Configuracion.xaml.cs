/*
 * Edits the three [RETO] settings of the company's INI file that the main window reads when it
 * starts. Accept writes them back and closes; cancel and Escape close without writing.
 */
using System.Windows;
using System.Windows.Input;
using JalviRen;

namespace GenRETO.Windows
{
    public partial class Configuracion : Window
    {
        private IniFile ini = new IniFile(GB.Direc + "\\GES00NET" + GB.Comun + ".INI");

        public Configuracion()
        {
            InitializeComponent();
            chkBultos.IsChecked = ini.Read("bultos", "RETO").Equals("1");
            chkFormato.IsChecked = ini.Read("formato autorizado", "RETO").StartsWith("A");
            chkDenominacion.IsChecked = ini.Read("activdenominacioncomun", "RETO").Equals("1");
        }

        private void Botaceptar_Click(object sender, RoutedEventArgs e)
        {
            ini.Write("bultos", chkBultos.IsChecked == true ? "1" : "0", "RETO");
            ini.Write("formato autorizado", chkFormato.IsChecked == true ? "A" : "", "RETO");
            ini.Write("activdenominacioncomun", chkDenominacion.IsChecked == true ? "1" : "0", "RETO");
            this.Close();
        }

        private void Botcancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }
}
