/*
 * Shows the two shared message lines and reports the user's choice through GB.MsgAnswer. Opening
 * the window resets the answer to 0, and only the accept button sets it to 1. Accept, cancel and
 * the image button all clear both messages before closing. Escape closes without clearing them.
 */
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using JalviRen;

namespace Autorice
{
    /// <summary>
    /// Lógica de interacción para w_msg.xaml
    /// </summary>
    public partial class Msg : System.Windows.Window
    {
        public Msg()
        {
            InitializeComponent();
            // This runs after InitializeComponent because lblP and lblS exist only once the XAML
            // is loaded.
            Configuracion_General();
        }
        void Configuracion_General()
        {
            lblP.Text = GB.MsgError;
            lblS.Text = GB.MsgError2; 
            // The reset keeps a 1 left by an earlier dialog from being read as acceptance.
            GB.MsgAnswer = 0;
        }
        void Limpiar_mensajes()
        {
            GB.MsgError = "";
            GB.MsgError2 = "";
        }

        private void Botaceptar_Click(object sender, RoutedEventArgs e)
        {
            GB.MsgAnswer = 1;
            SalirMsg();
        }

        private void Botcancelar_Click(object sender, RoutedEventArgs e)
        {
            SalirMsg();
        }

        private void Imagen_Click(object sender, RoutedEventArgs e)
        {
            SalirMsg();
        }

        void SalirMsg()
        {
            Limpiar_mensajes();
            this.Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // This path skips Limpiar_mensajes, so both message texts remain set in GB.
                this.Close();
            }
        }
    }
 }
