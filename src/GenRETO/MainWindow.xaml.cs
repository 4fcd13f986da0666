/*
 * Builds the main window and loads company settings when it is constructed. Util locates the
 * company, and its path, initials, name and external path are copied into the static GB. The
 * company INI file then supplies the NIF, the ROPO, the RETO switches, the default rectifying type
 * and the licence state. AbrirFicherosDB and CerrarFicherosDB open and close the same set of
 * NSFile tables, building each path from GB.Direc, GB.Comun and GB.DBformat, so those values must
 * be set before the tables are opened. LeerCommand can instead take GB.Comun and a client code
 * from the command line.
 */
using GenRETO;
using JalviRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using NSGUTIL;
using NSNFileControL;
using System.Windows.Documents;


namespace GenRETO
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts as true and is replaced in ConfiguracionGeneral by the result of
        /// GetLicenciaisOK().
        /// </summary>
        private bool VersionDEMO = true;
        private bool RegenerarDB = false;
        private bool activXbultos = false;
        private bool activLockDenominacionComun = false;
        /// <summary>
        /// Stays 0 unless the RETO "formato autorizado" value begins with an uppercase A, which
        /// sets it to 1.
        /// </summary>
        private int formatoAutorizado = 0;
        /// <summary>
        /// "G" holds only until ConfiguracionGeneral replaces it with the value read for
        /// tipo_pred_rectificativa under Ventas.
        /// </summary>
        private string tiposRectificativas = "G";
        private string FicheroCSV = "";
        private string FicheroERR = "";
        private string NIFMyEmpresa = "";
        private string RopoMyEmpresa = "";
        private List<string> ListaErrores = new List<string>();
        private List<string> ListaCSV = new List<string>();

        /// <summary>
        /// One handle per table: each is opened in AbrirFicherosDB and closed in CerrarFicherosDB.
        /// </summary>
        private NSFile apunt = new NSFile();
        private NSFile ppunt = new NSFile();
        private NSFile ges10 = new NSFile();
        private NSFile cliex = new NSFile();
        private NSFile artic = new NSFile();
        private NSFile arti2 = new NSFile();
        private NSFile ges30 = new NSFile();
        private NSFile autor = new NSFile();
        private NSFile fitcl = new NSFile();
        private NSFile fitar = new NSFile();
        private NSFile fitpr = new NSFile();
        private NSFile almac = new NSFile();
        private NSFile alma2 = new NSFile();
        private NSFile fitap = new NSFile();
        private NSFile trspt = new NSFile();

        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to lblEmpresa and focuses clDfecha,
            // and those named elements exist only once the XAML is loaded.
            ConfiguracionGeneral();
        }

        private void ConfiguracionGeneral()
        {
            string DireccionDeLaEmpresa = "";
            string InicialesDeLaEmpresa = "";
            string NombreDeLaEmpresa = "";
            string DireccionExterna = "";

            Util UtilGeneral = new Util();
            Int16 Empresa = 0;


            // The four strings are filled through ref. Empresa is also filled but is not read
            // afterwards.
            UtilGeneral.LocalizaEMpresa(ref Empresa, ref DireccionDeLaEmpresa, ref DireccionExterna, ref InicialesDeLaEmpresa, ref NombreDeLaEmpresa);

            // Stored in GB so the INI path below and the table paths in AbrirFicherosDB can be
            // built from them.
            GB.Direc = DireccionDeLaEmpresa;
            GB.Comun = InicialesDeLaEmpresa;
            GB.Namem = NombreDeLaEmpresa;
            GB.Direx = DireccionExterna;

            this.lblEmpresa.Content = GB.Comun + " , " + GB.Namem;

            // For example, Direc "D" and Comun "01" give the path D\GES00NET01.INI.
            IniFile myiniFile = new IniFile(GB.Direc + "\\GES00NET" + GB.Comun + ".INI");

            NIFMyEmpresa = myiniFile.Read("10", "EMPRESA");
            RopoMyEmpresa = myiniFile.Read("14", "EMPRESA");

            string cadActBultos = myiniFile.Read("bultos", "RETO");
            string cadActFormat = myiniFile.Read("formato autorizado", "RETO");
            string cadActlockDenocomun = myiniFile.Read("activdenominacioncomun", "RETO");

            // Both switches turn on only for the exact string "1". Any other value, including an
            // empty one, leaves them false.
            if (cadActlockDenocomun.Equals("1"))
            {
                this.activLockDenominacionComun = true;
            }

            if (cadActBultos.Equals("1"))
            {
                this.activXbultos = true;
            }

            // The length check keeps Substring(0, 1) from throwing on an empty value. Only the
            // first character is tested, so "Autorizado" gives 1, while "autorizado" and "B" leave
            // 0.
            if (cadActFormat.Length > 0)
            {
                if (cadActFormat.Substring(0, 1).Contains("A"))
                {
                    formatoAutorizado = 1;
                }
            }

            tiposRectificativas = myiniFile.Read("tipo_pred_rectificativa", "Ventas");

            VersionDEMO =  GetLicenciaisOK();

            clDfecha.Focus();
        }


        private void LeerCommand()
        {
            // Index 0 is the program path, so a real argument exists only when the count is above
            // 1.
            string[] CommandLines = Environment.GetCommandLineArgs();
            int cuantosArgumentos = CommandLines.Count();

            if (cuantosArgumentos > 1 )
            {
                GB.Comun = CommandLines[1];
                // For example, "prog 02" gives Comun "02" and the default client, while "prog 02
                // 4300000123" sets both values.
                GBPR.CodigoCliente = cuantosArgumentos > 2 ? CommandLines[2] : "4300000007";
            }
            else
            {
                GB.Comun = "01";
                GBPR.CodigoCliente = "4300000007";
            }
        }


        private void AbrirFicherosDB()
        {

            // For example, Direc "D" and Comun "01" give D\apunt01 followed by GB.DBformat. The
            // named arguments fill the same two parameters that the later calls pass by position.
            apunt.OpenFile(PATH: GB.Direc + "\\apunt" + GB.Comun + GB.DBformat
                       , DIREC: GB.Direc);

            ppunt.OpenFile(PATH: GB.Direc + "\\ppunt" + GB.Comun + GB.DBformat
                       , DIREC: GB.Direc);

         
            ges10.OpenFile(GB.Direc + "\\ges10" + GB.Comun + GB.DBformat
                       , GB.Direc);

            cliex.OpenFile(GB.Direc + "\\cliex" + GB.Comun + GB.DBformat
                       , GB.Direc);

            ges30.OpenFile(GB.Direc + "\\ges30" + GB.Comun + GB.DBformat
                       , GB.Direc);
            artic.OpenFile(GB.Direc + "\\artic" + GB.Comun + GB.DBformat
                       , GB.Direc);
            arti2.OpenFile(GB.Direc + "\\arti2" + GB.Comun + GB.DBformat
                       , GB.Direc);
            fitcl.OpenFile(GB.Direc + "\\fitcl" + GB.Comun + GB.DBformat
                       , GB.Direc);
            fitar.OpenFile(GB.Direc + "\\fitar" + GB.Comun + GB.DBformat
                       , GB.Direc);

            fitpr.OpenFile(GB.Direc + "\\fitpr" + GB.Comun + GB.DBformat
                       , GB.Direc);
            almac.OpenFile(GB.Direc + "\\almac" + GB.Comun + GB.DBformat
                       , GB.Direc);
            alma2.OpenFile(GB.Direc + "\\alma2" + GB.Comun + GB.DBformat
                       , GB.Direc);
            fitap.OpenFile(GB.Direc + "\\fitap" + GB.Comun + GB.DBformat
                       , GB.Direc);
            autor.OpenFile(GB.Direc + "\\autor" + GB.Comun + GB.DBformat
                       , GB.Direc);
            trspt.OpenFile(GB.Direc + "\\trspt" + GB.Comun + GB.DBformat
                       , GB.Direc);
           
        }

        /// <summary>
        /// Closes the same fifteen tables that AbrirFicherosDB opens.
        /// </summary>
        private void CerrarFicherosDB()
        {
            apunt.CloseDB();
            ppunt.CloseDB();

            ges10.CloseDB();
            cliex.CloseDB();
            ges30.CloseDB();
            artic.CloseDB();
            arti2.CloseDB();
            fitcl.CloseDB();
            fitar.CloseDB();
            fitpr.CloseDB();
            almac.CloseDB();
            alma2.CloseDB();
            fitap.CloseDB();
            autor.CloseDB();
            trspt.CloseDB();
        }

    }
}
