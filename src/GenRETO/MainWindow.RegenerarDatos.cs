/*
 * Rebuilds rows of the fitap table from the entries of apunt and then ppunt whose fecha falls
 * between the dates typed in clDfecha and clHfecha. An entry counts only when its codigo has a
 * fitar record marked "control fito" = "S" and an artic record. For each such entry it works out
 * tip, tipoAutorizado, ropo and codaut. It then adds a fitap row keyed by tip, tipo and documento,
 * or fills an empty "tipo autorizado" on the row already there. Every table is opened by
 * AbrirFicherosDB before use and closed by CerrarFicherosDB at the end.
 */
using Microsoft.VisualBasic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GenRETO
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void RegenerarDatosDB()
        {
            // The tables must be open before any Filter call below.
            AbrirFicherosDB();
            NSNFileControL.NSFile ficasto = new NSNFileControL.NSFile();
            string campoFactura = "";
            string tip = "";
            string codcta = "";

            // Pass 0 reads apunt with its client field names, pass 1 reads ppunt with its supplier
            // field names; campoFactura and codcta carry the name that differs.
            for (int i = 0; i < 2; i++)
            {
                if (i.Equals(0))
                {
                    ficasto = apunt;
                    campoFactura = "numero factura";
                    codcta = "codigo cliente";
                }

                else
                {
                    ficasto = ppunt;
                    campoFactura = "num.factura";
                    tip = "C";
                    codcta = "codigo proveedor";
                }

                // The typed dates go into the condition as they stand, between quotes, so they
                // must be in the form the table's fecha field holds.
                ficasto.Filter("fecha >= '" + clDfecha.Text + "' and fecha <= '" + clHfecha.Text + "'");
                ficasto.MoveFirst();
                while (!ficasto.Eof)
                {
                    string codigo = "";
                    string cod = "";
                    codigo = Strings.Trim(ficasto.get_Fields("codigo"));
                    fitar.Filter("codigo = " + codigo);
                    fitar.MoveFirst();
                    // Entries with no fitar record, with a fitar record not marked "S", or with no
                    // artic record are skipped.
                    if (fitar.RecordCount > 0)
                    {
                        if (fitar.get_Fields("control fito") == "S")
                        {
                            artic.Filter("codigo del articulo = " + codigo);
                            if (artic.RecordCount > 0)
                            {
                                string tipoApunte = Strings.Trim(ficasto.get_Fields("tipo"));
                                string documento = Strings.Trim(ficasto.get_Fields(campoFactura));
                                string fecha = Strings.Trim(ficasto.get_Fields("fecha"));
                                string ropo = "";
                                string codaut = "";
                                string tipoAutorizado = "E";
                                cod = Strings.Trim(ficasto.get_Fields(codcta));
                                // In pass 0, tipo "Q" gives tip "T" and no ropo lookup. Any other
                                // tipo gives "V" and a ropo from fitcl. Where that ropo is empty,
                                // an autor row switches tipoAutorizado to "P" and supplies ropo
                                // and codaut. For example, a client with no ropo in fitcl but an
                                // autor row gets "P".
                                if (i.Equals(0))
                                {
                                    if (tipoApunte.Equals("Q"))
                                    {
                                        tip = "T";
                                        tipoAutorizado = "E";
                                    }
                                    else
                                    {
                                        tip = "V";
                                        fitcl.Filter("codigo =" + cod);
                                        if (fitcl.RecordCount > 0)
                                        {
                                            ropo = Strings.Trim(fitcl.get_Fields("numero ropo"));
                                            tipoAutorizado = "E";
                                        }
                                        if (string.IsNullOrEmpty(ropo))
                                        {
                                            this.autor.Filter("codigo cliente = " + cod);
                                            if (this.autor.RecordCount > 0)
                                            {
                                                tipoAutorizado = "P";
                                                ropo = Strings.Trim(this.autor.get_Fields("ropo"));
                                                codaut = Strings.Trim(this.autor.get_Fields("codigo autorizado"));
                                            }
                                        }
                                    }
                                }
                                // In pass 1, tip is always "C" and ropo comes from fitpr.
                                // tipoAutorizado stays "E" and codaut stays empty, and cod is a
                                // supplier code that is still stored under "codigo cliente".
                                if (i.Equals(1))
                                {
                                    tip = "C";
                                    fitpr.Filter("codigo =" + cod);
                                    if (fitpr.RecordCount > 0)
                                    {
                                        ropo = Strings.Trim(fitpr.get_Fields("numero ropo"));
                                        tipoAutorizado = "E";
                                    }
                                }
                                // documento goes in without quotes. When several entries share
                                // tip, tipo and documento, the first adds the row and the later
                                // ones only reach the else branch.
                                fitap.Filter("tipo VCT = '" + tip + "' and tipo =  '" + tipoApunte + "' and documento = " + documento);
                                if (fitap.RecordCount.Equals(0))
                                {
                                    fitap.AddNew();
                                    fitap.set_Fields("tipo vct", tip);
                                    fitap.set_Fields("tipo", tipoApunte);
                                    fitap.set_Fields("documento", documento);
                                    fitap.set_Fields("fecha", fecha);
                                    fitap.set_Fields("tipo autorizado", tipoAutorizado);
                                    fitap.set_Fields("codigo cliente", cod);
                                    fitap.set_Fields("codigo autorizado", codaut);
                                    fitap.set_Fields("ropo", ropo);
                                    fitap.Update();
                                }
                                else
                                {
                                    // A row that already has a non-empty "tipo autorizado" is left
                                    // unchanged, and its other fields are never rewritten.
                                    string tipo = Strings.Trim(fitap.get_Fields("tipo autorizado"));
                                    if (string.IsNullOrEmpty(tipo))
                                    {
                                        fitap.Edit();
                                        fitap.set_Fields("tipo autorizado", tipoAutorizado);
                                        fitap.Update();
                                    }
                                }

                            }                           
                        }
                    }
                    // The cursor advances for every entry, kept or skipped, so the loop ends at
                    // Eof.
                    ficasto.MoveNext();
                }
            }
            // The message appears only after both passes have finished.
            CerrarFicherosDB();
            MessageBox.Show("proceso finalizado");
        }      
    }
}
