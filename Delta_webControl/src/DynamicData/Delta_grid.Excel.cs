/*
 * Exports the records currently shown in the grid to an Excel workbook the user can edit. The
 * workbook has a "Datos" sheet with one header row and one row per exported record. A "Fuentes"
 * sheet holds hidden text/value column pairs that feed dropdown validation in "Datos". A "Control"
 * sheet holds the folio, row count, key names and an encrypted JSON copy of each record. The field
 * list is walked twice with the same filter, once for headers and once for values, so both passes
 * produce the same columns. The finished package is put in session, and injected script downloads
 * it through the loader route.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.DynamicData;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Generic;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using Delta_webrender.Dynamic;
using OfficeOpenXml;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Drawing;
using OfficeOpenXml.Style;
using OfficeOpenXml.DataValidation.Contracts;
using OfficeOpenXml.DataValidation;
using OfficeOpenXml.DataValidation.Formulas.Contracts;
using System.IO;
using Delta_webrender;
using Microsoft.Win32;
using System.Security.Principal;
using Delta_entidad;
using OfficeOpenXml.Table;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : WebControl, INamingContainer
    {
        private void btnEditarExcel_Click(object sender, EventArgs e)
        {
            dynamic ListaEditar = null;
            // "Fuentes" A1 holds the count of data sources, so pairs start at column B. Each
            // source takes a text column and a value column, so this advances by 2: the first
            // source uses B/C and the second uses D/E.
            int colNumDb = 2;
            int numFuenteDatos = 0;
            try
            {
                MostrarGrid(false, null, false);
                ExcelPackage excel = new ExcelPackage();
                var hoja = excel.Workbook.Worksheets.Add("Datos");
                var hojaFuentes = excel.Workbook.Worksheets.Add("Fuentes");
                var hojaControl = excel.Workbook.Worksheets.Add("Control");
                int colMostrar = 1;
                // Data starts on row 2 because row 1 holds the headers; this counter also places
                // each record's control row.
                int rowMostrar = 2;
                // The user configuration is loaded only when it is missing; InformacionUsers below
                // depends on it.
                if (ControlDato.ConfiguracionDatosUsers == null)
                {
                    ControlDato.CargarConfiguracionUser(null, IdTipoGral);
                }
                // This stays null when there is no user information, and is passed to UnirCampos
                // as is.
                List<Cat_campo_tecnico> listaColumnas = null;
                if (ControlDato.InformacionUsers != null)
                {
                    listaColumnas = (ControlDato.InformacionUsers as Cat_tipo_gral).campos;
                }
                ctrlGrid.UnirCampos(TipoBaseControl, listaColumnas);
                foreach (Cat_campo_tecnico campoUnir in ctrlGrid.CamposDibujar)
                {
                    if (!string.IsNullOrWhiteSpace(campoUnir.columna_doc) || campoUnir.columna_doc == "ORDEN")
                    {
                        if (campoUnir.editable || campoUnir.mostrar_tabla)
                        {
                            if (campoUnir.columna_doc == "ORDEN")
                            {
                                // The column letter comes from the field's order, for example
                                // orden 3 gives "C1" and then "C". The letter is written back into
                                // the field, so the data pass below finds a letter already set.
                                campoUnir.columna_doc = hoja.Cells[1, campoUnir.orden].Address.Replace("1", "").Trim();
                            }
                            // The header cell address is the letter plus row 1, for example "C1".
                            hoja.Cells[campoUnir.columna_doc + 1.ToString()].Value = campoUnir.titulo;

                            hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.Fill.PatternType = ExcelFillStyle.Solid;
                            // Headers of grid key columns are filled red; all other headers use
                            // the dark fill.
                            if (grdRegistros.DataKeyNames.Contains(campoUnir.nombre))
                            {
                                hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.Fill.BackgroundColor.SetColor(Color.Red);
                            }
                            else
                            {
                                hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.Fill.BackgroundColor.SetColor(Color.FromArgb(33, 89, 103));
                            }
                            hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.Font.Color.SetColor(Color.White);
                            hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.Font.Bold = true;
                            hoja.Cells[campoUnir.columna_doc + 1.ToString()].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                            var columRango = hoja.Column(hoja.Cells[campoUnir.columna_doc + 1.ToString()].End.Column);
                            // A width is kept only if it is above 30 and at most 80. For example,
                            // 50 stays 50, while 100 or 10 become 30.
                            columRango.Width = campoUnir.tamanio > 30 && campoUnir.tamanio <= 80 ? campoUnir.tamanio : 30;
                            colMostrar++;
                            if (!string.IsNullOrWhiteSpace(campoUnir.tipo.data_source))
                            {
                                TablaUI tabla = new TablaUI();
                                Object ValoresDePaso = tabla.ObtenerFuenteDatosDLL(campoUnir, null, this.Page, new Hashtable(), true);
                                int rowMostrarDatos = 2;
                                // Dropdown validation is added only when the data source returns
                                // an enumerable; otherwise the column is a free-text column.
                                if (ValoresDePaso != null && ValoresDePaso is IEnumerable)
                                {
                                    // The "$C:$C" form selects the whole column, so validation
                                    // covers row 2 through the sheet's last row and leaves the
                                    // header alone.
                                    var rango = hoja.Cells[string.Format("${0}:${0}", campoUnir.columna_doc)];

                                    IExcelDataValidationList valRangoDatos = hoja.Cells[rango.Start.Row + 1, rango.Start.Column, rango.End.Row, rango.End.Column].DataValidation.AddListDataValidation();
                                    valRangoDatos.Error = "Debe especificar un valor valido, seleccione un elemento de la lista";
                                    valRangoDatos.ErrorTitle = "Validacion del campo " + campoUnir.titulo;
                                    valRangoDatos.ErrorStyle = ExcelDataValidationWarningStyle.stop;
                                    valRangoDatos.ShowErrorMessage = true;
                                    numFuenteDatos++;
                                    // A1 is overwritten for each source, so in the end it holds
                                    // the number of sources written.
                                    hojaFuentes.Cells["A1"].Value= numFuenteDatos;
                                    foreach (var dato in ValoresDePaso as IEnumerable)
                                    {
                                        hojaFuentes.Column(colNumDb).Hidden = true;
                                        hojaFuentes.Column(colNumDb + 1).Hidden = true;
                                        // Row 1 of the text column holds the field name, which is
                                        // why item rows start at 2 and the formula range runs from
                                        // row 2 to rowMostrarDatos - 1.
                                        hojaFuentes.Cells[1, colNumDb].Value = campoUnir.nombre;
                                        hojaFuentes.Cells[rowMostrarDatos, colNumDb].Value = dato.ObtenerDato(campoUnir.tipo.campo_texto);
                                        hojaFuentes.Cells[rowMostrarDatos, colNumDb + 1].Value = dato.ObtenerDato(campoUnir.tipo.campo_valor);
                                        rowMostrarDatos++;
                                    }
                                    // The list takes the texts from their cells in "Fuentes" (an inline
                                    // list can't pass 255 characters), so what is picked in the sheet is
                                    // the text and not the value; the value column next to it links the two.
                                    valRangoDatos.Formula.ExcelFormula = hojaFuentes.Cells[2, colNumDb, rowMostrarDatos - 1, colNumDb].FullAddressAbsolute;
                                    colNumDb = colNumDb + 2;
                                }
                            }
                        }

                    }
                }
                // colMostrar is still 1 only if no field passed the filter. In that case the user
                // is alerted and nothing is stored or sent.
                if (colMostrar == 1)
                {
                    Utilerias.ExecScript(this.Page, "alert('No hay columnas configuradas para edición');", "noColumnas", false);
                    return;
                }
                hojaControl.Cells["A1"].Value = FolioTablaGral;
                // The grid's DataSource is cast to a DataView; if it is not one, the access throws
                // and the catch below reports the error.
                hojaControl.Cells["B1"].Value = (grdRegistros.DataSource as DataView).Table.Rows.Count;
                // Row 2 of "Control" lists the grid's key names, one per column.
                for (int indice = 0; indice <= grdRegistros.DataKeyNames.Count() - 1; indice++)
                {
                    hojaControl.Cells[2, indice + 1].Value = grdRegistros.DataKeyNames[indice];
                }

                // For TablasGral the records are read from XML and require ControlDato.Dato to
                // exist; other types use ControlDato.Lista directly.
                if (TipoBaseControl == typeof(TablasGral))
                {
                    Object tabla = ControlDato.Dato;
                    if (tabla == null)
                    {
                        Utilerias.ExecScript(this.Page, "alert('No se encontraron los datos de la tabla dinamica');", "configDataNo", true);
                        return;
                    }
                    ListaEditar = ControlDato.ObtenerListadoTablaXML();
                }
                else
                {
                    ListaEditar = ControlDato.Lista;
                }

                // Each item is treated as TipoBase. Only items whose key is found in the grid's
                // DataView are written, so the export matches the rows the grid holds.
                foreach (TipoBase dato in ListaEditar)
                {
                    colMostrar = 1;
                    bool esEsteRegistro = Utilerias.ExisteClaveEnDataView(grdRegistros, dato);
                    if (esEsteRegistro)
                    {

                        foreach (Cat_campo_tecnico campoUnir in ctrlGrid.CamposDibujar)
                        {
                            if (!string.IsNullOrWhiteSpace(campoUnir.columna_doc) || campoUnir.columna_doc == "ORDEN")
                            {
                                if (campoUnir.editable || campoUnir.mostrar_tabla)
                                {
                                    if (campoUnir.columna_doc == "ORDEN")
                                    {
                                        campoUnir.columna_doc = hoja.Cells[1, campoUnir.orden].Address.Replace("1", "").Trim();
                                    }
                                    if (campoUnir.tipo_editor.grid_formato != null)
                                    {
                                        // The format string is split on '~' and its second part
                                        // becomes the number format. For example, "a~0.00" gives
                                        // "0.00"; with no '~' no format is set.
                                        var datosFormato = campoUnir.tipo_editor.grid_formato.Split('~');
                                        if (datosFormato.Length > 1)
                                            hoja.Cells[campoUnir.columna_doc + (rowMostrar).ToString()].Style.Numberformat.Format = datosFormato[1];
                                    }
                                    hoja.Cells[campoUnir.columna_doc + (rowMostrar).ToString()].Value = dato.ObtenerValor(campoUnir.nombre);
                                    colMostrar++;
                                }
                            }
                        }
                        // Data row r in "Datos" pairs with row r + 1 in "Control" (Datos row 2
                        // with Control row 3), because Control rows 1 and 2 are already used. The
                        // white font hides the encrypted text.
                        hojaControl.Cells[rowMostrar + 1, 1].Style.Font.Color.SetColor(Color.White);
                        hojaControl.Cells[rowMostrar + 1, 1].Value = Utilerias.Encriptar(Utilerias.SerializarJSon(dato), ConfigProy.claveKey);
                        rowMostrar++;
                    }
                }

                // Both helper sheets are locked with a password derived by encrypting the
                // component id. "Datos" stays unprotected so its cells can be edited.
                hojaFuentes.Protection.SetPassword(Utilerias.Encriptar(ID_COMPONENTE, ConfigProy.claveKey));
                hojaFuentes.Protection.IsProtected = true;
                hojaControl.Protection.SetPassword(Utilerias.Encriptar(ID_COMPONENTE, ConfigProy.claveKey));
                hojaControl.Protection.IsProtected = true;
                // The package is stored in the user's session under "xlsx_" plus the component id;
                // the download route reads it from there by the name sent in "nm".
                this.Page.Session["xlsx_" + ID_COMPONENTE] = excel;

                // The URL is built from the loader route with "~/" replaced by the server base. It
                // carries the encrypted method name in "url" and the encrypted session key in
                // "nm".
                string Rutatmp = ruta_cargador.Replace("~/", Utilerias.ObtenerHttpServer(this.Page)) + "?url=" + Utilerias.Encriptar("METHOD:GenerarDatosExcel", ConfigProy.claveKey) + "&nm=" + Utilerias.Encriptar("xlsx_" + ID_COMPONENTE, ConfigProy.claveKey);
                // HttpUtility's form encodes only the path (Mono's Server.UrlPathEncode also encodes "http://").
                Rutatmp = HttpUtility.UrlPathEncode(Rutatmp);

                // Loading the URL in a hidden iframe starts the download without leaving the page.
                // If the script throws, a named window is opened on the same URL instead.
                string visualizarExcel = "var ifrm = document.createElement('IFRAME');ifrm.setAttribute('style', 'visibility:hidden');ifrm.setAttribute('src', '" + Rutatmp + "');document.body.appendChild(ifrm);";
                Utilerias.ExecScript(this.Page, "try{" + visualizarExcel + " }catch(ex){window.open('" + Rutatmp + "','archivoEditor');}", "enviarArchivo", true);

            }
            catch (Exception ex)
            {
                // Any failure while building the workbook or the URL is shown in lblError rather
                // than raised.
                lblError.Text = "No se logro generar el archivo:" + Utilerias.getMsgError(ex);
            }
        }

        /// <summary>
        /// After the page finishes loading, any open modal notifications are closed.
        /// </summary>
        private void PaginaBase_LoadComplete(object sender, EventArgs e)
        {
            Utilerias.CerrarNotificacionesModal(this.Page);
        }

        public void DibujarBotones(GridView grid)
        {
        }
    }
}
