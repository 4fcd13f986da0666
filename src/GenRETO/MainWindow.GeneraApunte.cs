/*
 * Fills ListaCSV with the RETO lines for the fitap documents dated between the texts of clDfecha
 * and clHfecha. After a fixed RT0001 line, each document that is not a rectifying type yields a
 * header line starting with 1, carrying date, emitter and recipient NIF and ROPO, movement type,
 * contact and address. One line starting with 2 follows for each article line whose article has
 * control fito S. Sales (V) and purchases (C) give one header, and transfers (T) give two mirrored
 * headers, or one when the destination warehouse is 00. Missing master data goes to ListaErrores
 * through SetFallo, but the lines are still written.
 */
using System;
using System.Windows;
using Microsoft.VisualBasic;

namespace GenRETO
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
	private void GeneraApunte()
        {
            string separador = ";";

            // salida is created as a COM object from a class id. V and T documents reassign it to
            // apunt and C documents to ppunt before it is filtered or read.
            var salida = (NSNFileControL.NSFile)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("242E2B4E-1A41-4DE1-9809-E37D9B444E08")));
            // The two box texts go into the filter unchanged, for example fecha >= '01/01/23' and
            // fecha <= '31/01/23'.
            fitap.Filter("fecha >= '" + clDfecha.Text  +"' and fecha <= '" + clHfecha.Text +"'" );
            fitap.MoveFirst();

            // Fixed first line, written once before any document, even when the filter matches
            // none.
            ListaCSV.Add("RT0001");

            while (!fitap.Eof)
            {
                // Values of the current document, read once and used by every branch below.
                string tipoDoc = fitap.Fields["tipo vct"];
                string tipo = fitap.Fields["tipo"];
                string documento = fitap.Fields["documento"];
                string fecha = fitap.Fields["fecha"];
                string tipoaut = fitap.Fields["tipo autorizado"];
                string codigocli = fitap.Fields["codigo cliente"];
                string codigoaut = fitap.Fields["codigo autorizado"];
                string ropo = fitap.Fields["ropo"];

                var filtro = "";
                // Defaults are movement 2 and origin warehouse 01, kept when the document's lines
                // name no usable warehouse; filtroDestino is only set for transfers.
                var _tipomov = "2";
                var filtroOrigen = "01";
                var filtroDestino = "";
                var loteUnidad = "";
                var _unidad = "";

                var _cpostal = "";
                var _cpais = "";
                var _cpoblacion = "";
                var _cprovincia = "";

                // A document whose tipo appears in tiposRectificativas writes nothing; for it only
                // the fitap.MoveNext at the end of the loop runs.
                var esRectificativa = tiposRectificativas.Contains(tipo);

                if (!esRectificativa)
                {
                    var empresa = lblEmpresa.Content.ToString();

                    if (empresa.Contains("DEPURACIÓN"))
                    {
                        // Debug line without separators, written before the document's own lines;
                        // it ends up in the CSV file like any other entry.
                        ListaCSV.Add($"{tipoDoc}tipo= {tipo}doc={documento}cliente = ");
                    }

                    // Picks the line source and its column names. V and T read apunt by numero
                    // factura with columns lote and uds; C reads ppunt by num.factura with lotes
                    // and unidades. loteUnidad and _unidad carry these names into the detail loop.
                    switch (tipoDoc)
                    {
                        case "V":
                        case "T":
                            {
                                loteUnidad = "lote";
                                _unidad = "uds";
                                _tipomov = "2";

                                salida = apunt;

                                filtro = "tipo = '" + tipo + "' and numero factura = " + documento;
                            }
                            break;
                        case "C":
                            {
                                loteUnidad = "lotes";
                                _unidad = "unidades";
                                _tipomov = "11";
                                salida = ppunt;
                                filtro = "tipo = '" + tipo + "' and num.factura = " + documento;

                            }
                            break;
                    }
                    string _control = "1";
                    // fecha carries a two-digit year: 15/03/24 becomes 15/03/ + 20 + 24 =
                    // 15/03/2024.
                    string _fecha = fecha.Substring(0, 6) + "20" + fecha.Substring(6, 2);
                    string _nifemi = NIFMyEmpresa;
                    // The emitter ROPO starts as the company's own. It is replaced further down by
                    // the origin warehouse's ROPO when alma2 finds that warehouse.
                    string _ropoemi = RopoMyEmpresa;
                    string _nifdes = "";
                    string _ropodes = "";
                    string _nombredes = "";
                    string _emaildes = "";
                    string _telefonodes = "";
                    // _codigoespdes is written in every header but is never filled in this method.
                    string _codigoespdes = "";
                    string _direcciondes = "";
                    string _nifori = "";
                    string _nombreori = "";
                    string _direccionori = "";
                    string _provinciaori = "";
                    string _razonsocialori = "";


                    switch (tipoDoc)
                    {
                        case "V":
                        case "C":
                            {
                                salida.Filter(filtro);

                                // Finds the first line whose almacen parses to a number above 0.
                                // For example, " 03" trims to 03 and parses to 3, so filtroOrigen
                                // becomes 03 with its leading zero kept. Empty or non-numeric text
                                // makes Convert.ToInt32 throw; that counts as 0 and the line is
                                // passed over.
                                while (!salida.Eof)
                                {
                                    string desde = Strings.Trim(salida.Fields["almacen"]);
                                    int d = 0;

                                    try
                                    {
                                        d = Convert.ToInt32(desde);
                                    }
                                    catch (Exception)
                                    {
                                        d = 0;
                                    }

                                    if (d > 0)
                                    {
                                        filtroOrigen = desde;
                                        // The detail pass applies the filter again before reading,
                                        // so stopping partway through the scan does not change
                                        // which lines it sees.
                                        break;
                                    }
                                    salida.MoveNext();
                                }
                            }
                            break;
                        case "T":
                            {

                                // A transfer's from and to warehouses come from trspt, matched on
                                // contador = document number. With no match they stay at 01 and
                                // empty, and error 12 is logged.
                                trspt.Filter("contador = " + documento);
                                if (trspt.RecordCount > 0)
                                {
                                    filtroOrigen = Strings.Trim(trspt.Fields["desde almacen"]);
                                    filtroDestino = Strings.Trim(trspt.Fields["hasta almacen"]);
                                }
                                else
                                    SetFallo(12, "Traspaso:" + documento);
                            }
                            break;
                    }

                    switch (tipoDoc)
                    {
                        case "V":
                            {
                                // Sales recipient: with tipo autorizado E it is the customer in
                                // ges10, with P the authorised person in autor. Any other value
                                // leaves every recipient and origin field empty.
                                if (tipoaut == "E")
                                {
                                    ges10.Filter("codigo = " + codigocli);

                                    if (ges10.RecordCount > 0)
                                    {
                                        // Only the cliex record with tipo printer P supplies
                                        // province, town and country. Province is padded to 2
                                        // digits and town to 3, so 8 becomes 08 and 19 becomes
                                        // 019.
                                        cliex.Filter("codigo = " + codigocli + " and tipo printer = 'P'");
                                        cliex.MoveFirst();
                                        if (cliex.RecordCount > 0)
                                        {
                                            _cprovincia = Strings.Trim(cliex.Fields["codigo provincia"]);
                                            _cprovincia = _cprovincia.PadLeft(2, '0');
                                            _cpoblacion = Strings.Trim(cliex.Fields["codigo poblacion"]);
                                            _cpoblacion = _cpoblacion.PadLeft(3, '0');
                                            _cpais = Strings.Trim(cliex.Fields["codigo pais"]);

                                        }
                                        fitcl.Filter("codigo = " + codigocli);
                                        // The customer's ROPO comes from fitcl, or from the
                                        // document's own ropo field when fitcl has no record for
                                        // it; if the result is empty, error 3 is logged.
                                        if (fitcl.RecordCount > 0)
                                            _ropodes = Strings.Trim(fitcl.Fields["numero ropo"]);
                                        else
                                            _ropodes = Strings.Trim(fitap.Fields["ropo"]);

                                        if (string.IsNullOrEmpty(_ropodes))
                                        {
                                            SetFallo(3, codigocli);
                                        }

                                        _nifdes = Strings.Trim(ges10.Fields["nif"]);
                                        _nombredes = Strings.Trim(ges10.Fields["razon social"]);
                                        _emaildes = Strings.Trim(ges10.Fields["email"]);
                                        _telefonodes = Strings.Trim(ges10.Fields["telefonos"]);
                                        _direcciondes = Strings.Trim(ges10.Fields["direccion"]);

                                        _cpostal = Strings.Trim(ges10.Fields["c.postal"]);
                                        // PadLeft only adds zeros up to 5 characters: 8001 becomes
                                        // 08001, and an empty value becomes 00000.
                                        _cpostal = _cpostal.PadLeft(5, '0');

                                        // After padding, an empty province reads 00, so these
                                        // tests see an empty province or town only when cliex had
                                        // no P record. Each test also fires on an empty ROPO, and
                                        // the single | evaluates both sides. A customer with no
                                        // ROPO therefore gets error 3 plus two error 8 entries.
                                        if (string.IsNullOrEmpty(_cprovincia) | string.IsNullOrEmpty(_ropodes))
                                        {
                                            SetFallo(8, ". Codigo Cliente : " + codigocli);
                                        }
                                        if (string.IsNullOrEmpty(_cpoblacion) | string.IsNullOrEmpty(_ropodes))
                                        {
                                            SetFallo(8, ". Codigo Cliente : " + codigocli);
                                        }
                                        if (_cpostal.Length < 5)
                                        {

                                            SetFallo(6, codigocli);
                                        }



                                    }
                                }
                                else
                                {

                                    if (tipoaut == "P")
                                    {
                                        // With P the customer must still exist in ges10. fitcl
                                        // gives a first ROPO, and a matching autor record (same
                                        // customer and authorised code) overrides it.
                                        ges10.Filter("codigo = " + codigocli);

                                        if (ges10.RecordCount > 0)
                                        {
                                            fitcl.Filter("codigo = " + codigocli);

                                            if (fitcl.RecordCount > 0)
                                                _ropodes = Strings.Trim(fitcl.Fields["numero ropo"]);

                                            autor.Filter("codigo cliente = " + codigocli + " and codigo autorizado = " + codigoaut);
                                            autor.MoveFirst();

                                            if (autor.RecordCount > 0)
                                                _ropodes = Strings.Trim(autor.Fields["ropo"]);


                                            if (string.IsNullOrEmpty(_ropodes))
                                            {
                                                SetFallo(4, "codigo cliente " + codigocli + " y codigo autorizado " + codigoaut);
                                            }
                                            // Recipient NIF, name, contact and address come from
                                            // autor, not from the customer.
                                            _nifdes = Strings.Trim(autor.Fields["nif"]);
                                            _nombredes = Strings.Trim(autor.Fields["nombre"]);
                                            _emaildes = Strings.Trim(autor.Fields["email"]);
                                            _telefonodes = Strings.Trim(autor.Fields["telefonos"]);
                                            _direcciondes = Strings.Trim(autor.Fields["direccion"]);
                                            _cpostal = Strings.Trim(autor.Fields["c.postal"]);
                                            _cpostal = _cpostal.PadLeft(5, '0');
                                            if (_cpostal.Length < 5)
                                            {

                                                SetFallo(6, "Codigo cliente =" + codigocli + " Codigo autorizado = " + codigoaut);
                                            }

                                            _cpoblacion = Strings.Trim(autor.Fields["codigo poblacion"]);
                                            _cpoblacion = _cpoblacion.PadLeft(3, '0');

                                            _cprovincia = Strings.Trim(autor.Fields["codigo provincia"]);
                                            _cprovincia = _cprovincia.PadLeft(2, '0');

                                            _cpais = Strings.Trim(autor.Fields["codigo pais"]);

                                            if (_cpoblacion.Length < 3)
                                            {
                                                SetFallo(8, "Codigo cliente =" + codigocli + " Codigo autorizado = " + codigoaut);
                                            }
                                            if (_cprovincia.Length < 2)
                                            {
                                                SetFallo(8, "Codigo cliente =" + codigocli + " Codigo autorizado = " + codigoaut);
                                            }
                                            // The country code is not padded, so this test is the
                                            // one that fires for an empty or one-character
                                            // country.
                                            if (_cpais.Length < 2)
                                            {
                                                SetFallo(8, "Codigo cliente =" + codigocli + " Codigo autorizado = " + codigoaut);
                                            }
                                            // For P the origin fields describe the authorised
                                            // person: its NIF, its nombre split into name, address
                                            // and province, and razon social taken from the
                                            // customer in ges10.
                                            _nifori = Strings.Trim(autor.Fields["nif"]);
                                            /*Nombre*/
                                            string nombreTotal = Strings.Trim(autor.Fields["nombre"]);
                                            var linea1 = nombreTotal;
                                            var linea2 = "";
                                            var provincia = "";

                                            // Format 0 reads nombre as name, then address and
                                            // province. InStr is 1-based, and the text after the
                                            // comma starts one character past it. In AAA, BBB CCC
                                            // the comma is at 4, giving linea1 AAA and linea2 BBB
                                            // CCC. The first space of linea2, also at 4, then
                                            // splits off provincia CCC and leaves linea2 BBB.
                                            // Without a comma the whole text stays in linea1.
                                            if (formatoAutorizado.Equals(0))
                                            {
                                                if (Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                                {
                                                    linea1 = nombreTotal.Substring(0, Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) - 1);
                                                    linea2 = nombreTotal.Substring(Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) + 1);

                                                    if (Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                                    {
                                                        provincia = Strings.Trim(linea2.Substring(Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary)));
                                                        linea2 = linea2.Substring(0, Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary) - 1);
                                                    }


                                                }
                                            }
                                            else
                                            {
                                                // Any other format reverses the parts around the
                                                // comma. BBB CCC, AAA gives linea1 AAA, and the part
                                                // before the comma is split at its first space into
                                                // linea2 BBB and provincia CCC.
                                                if (Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                                {
                                                    linea1 = nombreTotal.Substring(Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) + 1);
                                                    linea2 = nombreTotal.Substring(0, Strings.InStr(nombreTotal, ",", Microsoft.VisualBasic.CompareMethod.Binary) - 1);

                                                    if (Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                                    {
                                                        provincia = Strings.Trim(linea2.Substring(Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary)));
                                                        linea2 = linea2.Substring(0, Strings.InStr(linea2, " ", Microsoft.VisualBasic.CompareMethod.Binary) - 1);
                                                    }
                                                }

                                            }

                                            _nombreori = Strings.Trim(linea1);
                                            _direccionori = linea2;
                                            _provinciaori = provincia;
                                            _razonsocialori = Strings.Trim(ges10.Fields["razon social"]);

                                        }

                                    }
                                }




                            }
                            break;
                        case "C":
                            {
                                // For purchases the recipient is the supplier in ges30. cliex is
                                // filtered on the same code, and province, town and country get
                                // the same padding and checks as for customers.
                                ges30.Filter("codigo = " + codigocli);
                                if (ges30.RecordCount > 0)
                                {

                                    cliex.Filter("codigo = " + codigocli + " and tipo printer = 'P'");
                                    cliex.MoveFirst();

                                    if (cliex.RecordCount > 0)
                                    {
                                        _cpoblacion = Strings.Trim(cliex.Fields["codigo poblacion"]);
                                        _cpoblacion = _cpoblacion.PadLeft(3, '0');

                                        _cprovincia = Strings.Trim(cliex.Fields["codigo provincia"]);
                                        _cprovincia = _cprovincia.PadLeft(2, '0');

                                        _cpais = Strings.Trim(cliex.Fields["codigo pais"]);

                                        if (_cpoblacion.Length < 3)
                                        {
                                            SetFallo(8, "Codigo proveedor =" + codigocli + " Codigo autorizado = " + codigoaut);
                                        }
                                        if (_cprovincia.Length < 2)
                                        {
                                            SetFallo(8, "Codigo proveedor =" + codigocli + " Codigo autorizado = " + codigoaut);
                                        }
                                        if (_cpais.Length < 2)
                                        {
                                            SetFallo(8, "Codigo proveedor =" + codigocli + " Codigo autorizado = " + codigoaut);
                                        }
                                    }

                                    // The supplier ROPO comes only from fitpr, with no fallback to
                                    // the document's ropo field; an empty value gives error 3.
                                    fitpr.Filter("codigo = " + codigocli);
                                    if (fitpr.RecordCount > 0)
                                        _ropodes = Strings.Trim(fitpr.Fields["numero ropo"]);

                                    if (string.IsNullOrEmpty(_ropodes))
                                    {
                                        SetFallo(3, codigocli);
                                    }

                                    _nifdes = Strings.Trim(ges30.Fields["nif"]);
                                    _nombredes = Strings.Trim(ges30.Fields["nombre"]);
                                    _emaildes = Strings.Trim(ges30.Fields["email"]);
                                    _telefonodes = Strings.Trim(ges30.Fields["telefono"]);
                                    _direcciondes = Strings.Trim(ges30.Fields["direccion"]);
                                    _cpostal = Strings.Trim(ges30.Fields["c.postal"]);
                                    _cpostal = _cpostal.PadLeft(5, '0');
                                    if (_cpostal.Length < 5)
                                    {
                                        SetFallo(6, "proveedor : " + codigocli);
                                    }
                                }
                            }
                            break;
                        case "T":
                            {
                                // For transfers the recipient ROPO is the destination warehouse's;
                                // NIF, name and address stay empty.
                                alma2.Filter("codigo almacen = " + filtroDestino);
                                if (alma2.RecordCount > 0)
                                {
                                    _ropodes = Strings.Trim(alma2.Fields["ropo"]);
                                    if (string.IsNullOrEmpty(_ropodes))
                                    {
                                        SetFallo(3, "Almacen destino = " + filtroDestino);
                                    }
                                }
                            }
                            break;
                    }
                    // For every document type, the origin warehouse's ROPO replaces the emitter
                    // ROPO when alma2 has that warehouse. This lookup comes after the destination
                    // lookup, so alma2 is left filtered on the origin.
                    alma2.Filter("codigo almacen = " + filtroOrigen);
                    if (alma2.RecordCount > 0)
                    {
                        _ropoemi = Strings.Trim(alma2.Fields["ropo"]);
                    }

                    switch (tipoDoc)
                    {
                        case "V":
                            {
                                // A recipient ROPO containing SS makes a sale movement 12;
                                // otherwise it is 2. Purchases are always 11, and transfers set
                                // their own types below.
                                if (_ropodes.Contains("SS"))
                                {
                                    _tipomov = "12";
                                }
                                else
                                {
                                    _tipomov = "2";
                                }
                            }
                            break;
                        case "C":
                            {
                                _tipomov = "11";

                            }
                            break;
                    }

                    switch (tipoDoc)
                    {
                        case "V":
                        case "C":
                            {

                                // Header line of 21 fields starting with control 1. For E
                                // customers and for purchases the five origin fields are empty.
                                ListaCSV.Add(_control + separador + _fecha + separador + _nifemi + separador + _ropoemi + separador + _tipomov + separador + _nifdes + separador + _ropodes + separador + _nombredes + separador + _emaildes + separador + _telefonodes + separador + _codigoespdes + separador + _direcciondes + separador + _cpostal + separador + _cpais + separador + _cprovincia + separador + _cpoblacion + separador + _nifori + separador + _nombreori + separador + _direccionori + separador + _provinciaori + separador + _razonsocialori);
                                // Applying the filter again restarts the document's lines after
                                // the origin warehouse scan.
                                salida.Filter(filtro);

                                while (!salida.Eof)
                                {
                                    string _control2 = "2";
                                    string _nroregistro2 = "";
                                    string _detalle2 = "";
                                    string _lote2 = "";
                                    string _peso2 = "";
                                    string _tipomedida2 = "";
                                    string _unidades2 = "";
                                    string _cantidad2 = "";
                                    string _epigrafe2 = "N";
                                    string _denominacioncomun2 = "N";
                                    string _usotipo2 = "";
                                    string _denominacionautor2 = "";

                                    string codart = Strings.Trim(salida.Fields["codigo"]);

                                    // No detail line is written for an empty article code or for
                                    // an article without control fito S.
                                    if (codart.Length > 0)
                                    {
                                        fitar.Filter("codigo = " + codart);
                                        fitar.MoveFirst();
                                        if (fitar.RecordCount > 0)
                                        {
                                            if (fitar.Fields["control fito"] == "S")
                                            {
                                                artic.Filter("codigo del articulo = " + codart);
                                                // Registration number, description and weight are
                                                // filled here only when artic has the article;
                                                // otherwise those fields stay empty.
                                                if (artic.RecordCount > 0)
                                                {
                                                    _nroregistro2 = Strings.Trim(fitar.Fields["numero registro"]);
                                                    _detalle2 = Strings.Trim(artic.Fields["descripcion"]);
                                                    _peso2 = Convert.ToString(artic.Fields["gramos"]);
                                                    _peso2 = _peso2.Replace(",", "");
                                                    _peso2 = _peso2.Replace(".", ",");
                                                    // Description order: the artic description, replaced
                                                    // by descripcion comun when denominacion comun is S
                                                    // and activLockDenominacionComun is off, and finally
                                                    // by nombre registrado whenever that is not empty.
                                                    if (Strings.Trim(fitar.Fields["denominacion comun"]) == "S")
                                                    {
                                                        _denominacioncomun2 = "S";
                                                        if (!activLockDenominacionComun)
                                                        {
                                                            _detalle2 = Strings.Trim(fitar.Fields["descripcion comun"]);
                                                        }
                                                    }
                                                    arti2.Filter("codigo del articulo = " + codart);
                                                    if (arti2.RecordCount > 0)
                                                    {
                                                        // An empty or missing tipo de medida logs error 7,
                                                        // and the line is still written.
                                                        _tipomedida2 = Strings.Trim(arti2.Fields["tipo de medida"]);

                                                        if (String.IsNullOrEmpty(_tipomedida2))
                                                        {
                                                            SetFallo(7, codart);

                                                        }

                                                    }
                                                    else
                                                    {
                                                        SetFallo(7, codart);

                                                    }

                                                }

                                                _lote2 = Strings.Trim(salida.Fields[loteUnidad]);
                                                _unidades2 = Convert.ToString(salida.Fields[_unidad]);
                                                _usotipo2 = Strings.Trim(fitar.Fields["tipo uso"]);

                                                _denominacionautor2 = Strings.Trim(fitar.Fields["nombre registrado"]);
                                                if (!string.IsNullOrEmpty(_denominacionautor2))
                                                    _detalle2 = _denominacionautor2.Trim();

                                                string dato = Strings.Trim(fitar.Fields["numero registro"]);
                                                // A missing registration number logs error 1; the
                                                // detail line is written anyway with that field
                                                // empty.
                                                if (string.IsNullOrEmpty(dato.Trim()))
                                                {
                                                    SetFallo(1, codart);
                                                }

                                                double cantidadTotal = 0;
                                                double pesoNum = 0;
                                                double cantidad = 0;
                                                string bultos = "";
                                                double unidadesNum = 0;

                                                cantidad = Convert.ToDouble(_unidades2);
                                                pesoNum = Convert.ToDouble(_peso2);

                                                bultos = Convert.ToString(artic.Fields["bultos"]);

                                                double bultosNum = 0;

                                                bultosNum = Convert.ToDouble(bultos);
                                                // Bultos below 1, including 0 and negatives, count
                                                // as 1, so the divisor below is never under 1.
                                                if (bultosNum < 1)
                                                {
                                                    bultos = "1";
                                                    bultosNum = 1;
                                                }


                                                // With activXbultos the units are divided by bultos
                                                // before weighing: 12 units, 6 per bulto and weight
                                                // 500 give 2 units and 1000. Without it the same
                                                // line gives 12 × 500 = 6000, and the units stay as
                                                // read.
                                                if (activXbultos)
                                                {
                                                    unidadesNum = cantidad / bultosNum;
                                                    cantidadTotal = unidadesNum * pesoNum;
                                                    _unidades2 = Convert.ToString(unidadesNum);
                                                }
                                                else
                                                {
                                                    cantidadTotal = cantidad * pesoNum;

                                                }

                                                _cantidad2 = Convert.ToString(cantidadTotal);
                                                // Any comma in the quantity text becomes a dot in
                                                // the written field.
                                                _cantidad2 = _cantidad2.Replace(",", ".");

                                                // Detail line of 11 fields starting with control 2,
                                                // followed by a trailing separador; epigrafe is
                                                // always N.
                                                ListaCSV.Add(_control2 + separador + _nroregistro2 + separador + _detalle2 + separador + _lote2 + separador + _peso2 + separador + _tipomedida2 + separador + _unidades2 + separador + _cantidad2 + separador + _epigrafe2 + separador + _denominacioncomun2 + separador + _usotipo2 + separador);
                                            }
                                        }
                                    }

                                    salida.MoveNext();
                                }
                            }
                            break;
                        case "T":
                            {
                                // Transfers write two passes, each a header plus its detail lines:
                                // movement 12 from origin to destination, then movement 11 with
                                // the two ROPO values swapped.
                                int salidas  = 2;
                                _tipomov = "12";


                                // Destination 00 writes a single pass as movement 9, with the
                                // recipient ROPO set to the emitter's.
                                if (filtroDestino.Equals("00"))
                                {
                                    _tipomov = "9";
                                    salidas = 1;
                                    _ropodes = _ropoemi;
                                }

                                for (int i = 0; i < salidas; i++)
                                {
                                    // Second pass: with origin ROPO A and destination ROPO B, the
                                    // first header reads A then B and this one reads B then A.
                                    if (i.Equals(1))
                                    {
                                        _tipomov = "11";


                                        var ropoAux = _ropoemi;

                                        _ropoemi = _ropodes;
                                        _ropodes = ropoAux;

                                        if (filtroDestino.Equals("00"))
                                        {
                                            break;
                                        }
                                    }
                                    // The transfer header carries NIFMyEmpresa as emitter NIF,
                                    // while the recipient NIF, name, contact and address fields
                                    // are empty.
                                    ListaCSV.Add(_control + separador + _fecha + separador + _nifemi + separador + _ropoemi + separador + _tipomov + separador + _nifdes + separador + _ropodes + separador + _nombredes + separador + _emaildes + separador + _telefonodes + separador + _codigoespdes + separador + _direcciondes + separador + _cpostal + separador + _cpais + separador + _cprovincia + separador + _cpoblacion + separador + _nifori + separador + _nombreori + separador + _direccionori + separador + _provinciaori + separador + _razonsocialori);
                                    salida.Filter(filtro);

                                    while (!salida.Eof)
                                    {
                                        string  _control2 = "2";
                                        string _nroregistro2 = "";
                                        string _detalle2 = "";
                                        string _lote2 = "";
                                        string _peso2 = "";
                                        string _tipomedida2 = "";
                                        string _unidades2 = "";
                                        string _cantidad2 = "";
                                        string _epigrafe2 = "N";
                                        string _denominacioncomun2 = "N";
                                        string _usotipo2 = "";
                                        string _denominacionautor2 = "";

                                        string codart = Strings.Trim(salida.Fields["codigo"]);
                                        string codcli = Strings.Trim(salida.Fields["codigo cliente"]);


                                        if (codart.Length > 0)
                                        {
                                            // Only lines whose codigo cliente contains ORIG are
                                            // written, except under movement 9, where every line
                                            // passing the article checks is. Both passes pick the
                                            // same lines, so each appears under the 12 header and
                                            // again under the 11 header.
                                            if (codcli.Contains("ORIG") || _tipomov.Equals("9"))
                                            {

                                                fitar.Filter("codigo = " + codart);
                                                fitar.MoveFirst();
                                                if (fitar.RecordCount > 0)
                                                {
                                                    if (fitar.Fields["control fito"] == "S")
                                                    {
                                                        artic.Filter("codigo del articulo = " + codart);
                                                        if (artic.RecordCount > 0)
                                                        {
                                                            _nroregistro2 = Strings.Trim(fitar.Fields["numero registro"]);
                                                            _detalle2 = Strings.Trim(artic.Fields["descripcion"]);
                                                            _peso2 = Convert.ToString(artic.Fields["gramos"]);
                                                            // Here the weight text only turns commas into dots,
                                                            // so 12,5 becomes 12.5, unlike the sales and
                                                            // purchase branch.
                                                            _peso2 = _peso2.Replace(",", ".");
                                                            if (Strings.Trim(fitar.Fields["denominacion comun"]) == "S")
                                                            {
                                                                _denominacioncomun2 = "S";
                                                                if (!activLockDenominacionComun)
                                                                {
                                                                    _detalle2 = Strings.Trim(fitar.Fields["descripcion comun"]);
                                                                }
                                                            }
                                                            arti2.Filter("codigo del articulo = " + codart);
                                                            if (arti2.RecordCount > 0)
                                                            {
                                                                _tipomedida2 = Strings.Trim(arti2.Fields["tipo de medida"]);

                                                                if (String.IsNullOrEmpty(_tipomedida2))
                                                                {
                                                                    SetFallo(7, codart);

                                                                }

                                                            }
                                                            else
                                                            {
                                                                SetFallo(7, codart);

                                                            }

                                                        }

                                                        _lote2 = Strings.Trim(salida.Fields[loteUnidad]);
                                                        // Units are read from the uds column, which is also
                                                        // what _unidad holds for transfers.
                                                        _unidades2 = Convert.ToString(salida.Fields["uds"]);
                                                        _usotipo2 = Strings.Trim(fitar.Fields["tipo uso"]);

                                                        _denominacionautor2 = Strings.Trim(fitar.Fields["nombre registrado"]);
                                                        if (!string.IsNullOrEmpty(_denominacionautor2))
                                                            _detalle2 = _denominacionautor2.Trim();

                                                        string dato = Strings.Trim(fitar.Fields["numero registro"]);
                                                        if (string.IsNullOrEmpty(dato.Trim()))
                                                        {
                                                            SetFallo(1, codart);
                                                        }

                                                        double cantidad = 0;
                                                        cantidad = Convert.ToDouble(_unidades2);
                                                        // Movement 9 writes quantities as positive, so -5
                                                        // becomes 5; in passes 12 and 11 the sign is kept.
                                                        if (_tipomov.Equals("9"))
                                                        {
                                                            if (cantidad < 0)
                                                            {
                                                                cantidad = -cantidad;
                                                            }
                                                        }

                                                        double cantidadTotal = 0;
                                                        double pesoNum = 0;
                                                        string bultos = "";
                                                        double unidadesNum = 0;

                                                        pesoNum = Convert.ToDouble(_peso2);

                                                        bultos = Convert.ToString(artic.Fields["bultos"]);

                                                        double bultosNum = 0;

                                                        // Same bultos floor and activXbultos split as in the
                                                        // sales and purchase branch.
                                                        bultosNum = Convert.ToDouble(bultos);
                                                        if (bultosNum < 1)
                                                        {
                                                            bultos = "1";
                                                            bultosNum = 1;
                                                        }


                                                        if (activXbultos)
                                                        {
                                                            unidadesNum = cantidad / bultosNum;
                                                            cantidadTotal = unidadesNum * pesoNum;
                                                            _unidades2 = Convert.ToString(unidadesNum);
                                                        }
                                                        else
                                                        {
                                                            cantidadTotal = cantidad * pesoNum;

                                                        }

                                                        _cantidad2 = Convert.ToString(cantidadTotal);
                                                        _cantidad2 = _cantidad2.Replace(",", ".");

                                                        ListaCSV.Add(_control2 + separador + _nroregistro2 + separador + _detalle2 + separador + _lote2 + separador + _peso2 + separador + _tipomedida2 + separador + _unidades2 + separador + _cantidad2 + separador + _epigrafe2 + separador + _denominacioncomun2 + separador + _usotipo2 + separador);
                                                    }
                                                }
                                            }
                                        }

                                        salida.MoveNext();
                                    }
                                }
                            }
                            break;
                    }

                }


                // Moves to the next document in the date range, including rectifying documents
                // that wrote nothing.
                fitap.MoveNext();
            }


        }


    }
}
