/*
 * Loads rows from an uploaded Excel workbook into a table or entity through a generic ControlBase
 * controller, on a page built entirely in code. ProcessRequest decrypts the query values, picks
 * the controller from the decrypted type name, builds the form and hands the request to a new
 * Page, so the button's postback runs btnCargar_Click. For each sheet row, the click handler fills
 * either ItemGral rows of a general table, saved together at the end, or entity instances,
 * inserted one by one. The optional Control sheet supplies stored records and the optional Fuentes
 * sheet supplies lookup keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Fenvimex.Clases;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Delta_webControl;
using Fenvimex;
using Delta_webrender;
using Delta_control.Base;
using Delta_entidad.EntidadesControl;
using Delta_entidad.Base;

namespace Delta_webControl.Handlers
{
    public class HCargador : IHttpHandler
    {
        /// <summary>
        /// These controls and fields live on the handler instance; IsReusable returns false, so
        /// each request gets fresh ones, filled by the postback before the click runs.
        /// </summary>
        protected internal Label lblerror = new Label();
        protected internal HtmlHead head = new HtmlHead();
        protected internal FileUpload fl = new FileUpload();
        protected internal Panel pnlDatos = new Panel() {CssClass="edicion", Width=500 } ;
        protected internal TextBox txtInicio = new TextBox() { ID = "txtInicio", Text = "0", Width = 50, CssClass = "edicion" };
        protected internal TextBox txtFinal = new TextBox() { ID = "txtFinal", Text = "0", Width = 50, CssClass = "edicion" };
        protected internal Button btnCargar = new Button() { Text = "Cargar archivo..." };
        /// <summary>
        /// Holds ControlBase&lt;TablasGral&gt;, or a ControlBase&lt;T&gt; closed over the entity
        /// type by reflection, which the click handler reaches only through dynamic and Comun
        /// reflection calls.
        /// </summary>
        public Object _ctrl;
        protected internal string tipo;
        protected internal Type _tipo_dato;
        protected internal int id_tabla;
        protected internal int folio_tabla;
        protected internal string ref_tabla;
        protected internal string id;

        public void ProcessRequest(HttpContext context)
        {
            // Every query value is decrypted with ConfigProy.claveKey; kv ends up as the suffix of
            // cambio_ and win_ in the closing script.
            tipo = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(context, "tp"), ConfigProy.claveKey);
            id_tabla = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(context, "id"), ConfigProy.claveKey));
            id = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(context, "kv"), ConfigProy.claveKey);//ID T-SELECT Invocador
            folio_tabla = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(context, "f"), ConfigProy.claveKey));
            ref_tabla = Comun.Convertir<string>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(context, "ref"), ConfigProy.claveKey));
            _tipo_dato = Comun.CrearInstancia(tipo).GetType();
            if (_tipo_dato == typeof(TablasGral))
            {
                _ctrl = new ControlBase<TablasGral>();
            }
            else
            {
                // The entity type is looked up again by assembly short name and full name, and
                // ControlBase<> is closed over the type of what that lookup returns.
                object entidad = Comun.ObtenerTipo(_tipo_dato.Assembly.GetName(true).Name, _tipo_dato.FullName);
                _ctrl = Comun.CrearInstanciaGenerico(typeof(ControlBase<>), new Type[] { entidad.GetType() });
            }

            // Must be attached on every request before pg runs, because the controls are rebuilt
            // each time and the Click event is raised during pg's lifecycle.
            btnCargar.Click += new EventHandler(btnCargar_Click);

            // The hints say 0 means first or last row; btnCargar_Click enforces this by replacing
            // any out-of-range value.
            pnlDatos.Controls.Add(new Literal() { Text = "Fila inicial:" });
            pnlDatos.Controls.Add(txtInicio);
            pnlDatos.Controls.Add(new Literal() { Text = "(0 Para iniciar desde la fila 1)<br />Fila Final:" });
            pnlDatos.Controls.Add(txtFinal);
            pnlDatos.Controls.Add(new Literal() { Text = "(0 Para finalizar hasta la ultima fila del archivo)<br />Archivo a cargar:" });
            pnlDatos.Controls.Add(fl);
            pnlDatos.Controls.Add(new Literal() { Text = "<br />" });
            pnlDatos.Controls.Add(btnCargar);
            pnlDatos.Controls.Add(new Literal() { Text = "<br />" });
            pnlDatos.Controls.Add(lblerror);

            // La página que dibuja el formulario y atiende su postback (el clic de btnCargar).
            Page pg = new Page();
            HtmlForm form = new HtmlForm();
            form.Controls.Add(new ScriptManager()); // ExecScript registra el aviso al cerrar por el ScriptManager
            form.Controls.Add(pnlDatos);
            pg.Controls.Add(new LiteralControl("<!DOCTYPE html><html>"));
            pg.Controls.Add(head);
            pg.Controls.Add(new LiteralControl("<body>"));
            pg.Controls.Add(form);
            pg.Controls.Add(new LiteralControl("</body></html>"));
            pg.Load += new EventHandler(pg_Load);
            ((IHttpHandler)pg).ProcessRequest(context);
        }

        /// <summary>
        /// Any exception stops the load, and its stack trace is put in lblerror; the package is
        /// disposed either way.
        /// </summary>
        private void btnCargar_Click(object sender, EventArgs e)
        {
            OfficeOpenXml.ExcelPackage ep = null;
            try
            {
                int posIni = 1, posFin = 0, totalfilas = 0;
                FormatoGrid ofg = new FormatoGrid();
                OfficeOpenXml.ExcelWorksheet xl_sheet = null;
                OfficeOpenXml.ExcelWorksheet xl_sheetControl = null;
                OfficeOpenXml.ExcelWorksheet xl_sheetFuentes = null;

                ep = new OfficeOpenXml.ExcelPackage(fl.PostedFile.InputStream);
                xl_sheet = ep.Workbook.Worksheets[1];
                // A general table first loads its header by type id, folio and referencia1;
                // InsertarFila and the final Insertar work on that loaded Dato.
                if (_tipo_dato == typeof(TablasGral))
                {
                    (_ctrl as ControlBase<TablasGral>).Obtener(new TablasGral() { id_tipo_gral = this.id_tabla, folio = this.folio_tabla, referencia1 = this.ref_tabla });
                    if ((_ctrl as ControlBase<TablasGral>).Dato == null)
                    {
                        throw new Exception("No se encontraron los datos de la tabla general [" + id_tabla + "]");
                    }
                }
                {
                    List<Cat_campo_tecnico> l_cat_campo = null;
                    if ((_ctrl as dynamic).InformacionUsers != null)
                    {
                        l_cat_campo = (_ctrl as dynamic).InformacionUsers.campos;
                    }

                    ofg.UnirCampos(_tipo_dato, l_cat_campo);

                        // Both sheets are optional; a missing one is null, which
                        // RellenarClavesEntidad and ObtenerValorClave treat as no stored records
                        // and no lookups.
                        xl_sheetControl = ep.Workbook.Worksheets["Control"];
                        xl_sheetFuentes = ep.Workbook.Worksheets["Fuentes"];

                        totalfilas = xl_sheet.Dimension.End.Row;

                        posIni = Comun.Convertir<int>(txtInicio.Text);
                        posFin = Comun.Convertir<int>(txtFinal.Text);

                        // Example with 50 used rows: inputs 0 and 0 give rows 1 to 50, or 2 to 50
                        // when a Control sheet exists; inputs 10 and 80 give 10 to 50. A start
                        // after the end reads no row.
                        if (posIni < 1 || posIni > totalfilas)
                        {
                            posIni = xl_sheetControl == null ? 1 : 2; //Si tiene hoja control entonces inicia en la segunda linea de excel
                        }
                        if (posFin < 1 || posFin > totalfilas)
                        {
                            posFin = totalfilas;
                        }

                        //Acciones  
                        for (int j = posIni; j <= posFin; j++)
                        {
                            ItemGral ng = null;
                            int _fila;
                            string valor;
                            if (_tipo_dato == typeof(TablasGral))
                            {
                                // With a Control sheet, the row's stored item is restored and j -
                                // 1 is passed to InsertarFila as its position; rows without one
                                // get a new ItemGral and position 0.
                                ng = (ItemGral)RellenarClavesEntidad(xl_sheetControl, j, typeof(ItemGral));
                                _fila = 0;
                                if (ng == null)
                                {
                                    ng = new ItemGral();    
                                }
                                else
                                {
                                    _fila = j - 1;
                                }

                                ng.FijarConfiguracionDinamica((_ctrl as ControlBase<TablasGral>).InformacionUsers);
                                ng.id_tabla_gral = (_ctrl as ControlBase<TablasGral>).Dato.id_tabla_gral;
                                ng.id_tipo_gral = (_ctrl as ControlBase<TablasGral>).Dato.id_tipo_gral;
                                foreach (Cat_campo_tecnico ct in ofg.CamposDibujar)
                                {
                                    if (!string.IsNullOrWhiteSpace(ct.columna_doc) || ct.columna_doc == "ORDEN")
                                    {
                                        if (!ct.solo_lectura)
                                        {
                                            if(ct.columna_doc == "ORDEN")
                                            {
                                                // ORDEN is resolved from the field's orden column
                                                // number: column 3 gives address C1, and dropping
                                                // the 1 leaves C. The letter is written back into
                                                // ct, so later rows use it directly.
                                                ct.columna_doc = xl_sheet.Cells[1, ct.orden].Address.Replace("1", "").Trim();
                                            }
                                            // Column letter plus row number gives the address,
                                            // e.g. C and 7 make C7; Text is the cell's displayed
                                            // text.
                                            valor = xl_sheet.Cells[ct.columna_doc + j.ToString()].Text.Trim();
                                            if ((ct.tipo.tipo_codigo).ToUpper().Contains("BOOL") && !string.IsNullOrWhiteSpace(valor))
                                            {
                                                // VERDADERO or 1, in any case, becomes True; any
                                                // other non-blank text becomes False; a blank value
                                                // stays blank.
                                                valor = ((valor.ToUpper() == "VERDADERO" || valor.ToUpper() == "1").ToString());
                                            }
                                            if (!string.IsNullOrWhiteSpace(ct.tipo.data_source))
                                            {
                                                // Fields with a data source store the key matched in
                                                // the Fuentes sheet instead of the displayed text;
                                                // unmatched text becomes empty, and without that
                                                // sheet the text is kept.
                                                valor = ObtenerValorClave(xl_sheetFuentes, valor, ct.nombre) ?? "";
                                            }
                                            // Example: tamanio 5 turns ABCDEFG into ABCDE; a size
                                            // of 0 or less sets no limit.
                                            if (ct.tamanio > 0)
                                            {
                                                if (valor.Length > ct.tamanio)
                                                {
                                                    valor = valor.Substring(0, ct.tamanio);
                                                }
                                            }
                                            ng.FijarValor(ct.nombre, valor);
                                        }
                                    }
                                }
                                (_ctrl as ControlBase<TablasGral>).Dato.InsertarFila(ng, _fila);
                            }
                            else
                            {
                                // An entity restored from the Control sheet is updated; otherwise
                                // the controller creates a fresh one, whose Dato is filled and
                                // inserted.
                                dynamic o = RellenarClavesEntidad(xl_sheetControl, j, _tipo_dato);
                                if (o == null)
                                {
                                    Comun.EjecutarMetodoObj(_ctrl, "CrearEntidad");
                                    o = Comun.ObtenerValorPropiedad(_ctrl, "Dato");
                                }
                                foreach (Cat_campo_tecnico ct in ofg.CamposDibujar)
                                {
                                    // Unlike the general-table branch, this one also requires
                                    // editable, and the cell text is not trimmed.
                                    if (!string.IsNullOrWhiteSpace(ct.columna_doc) && !ct.solo_lectura && ct.editable)
                                    {
                                        if (ct.columna_doc == "ORDEN")
                                        {
                                            ct.columna_doc = xl_sheet.Cells[1, ct.orden].Address.Replace("1", "").Trim();
                                        }
                                        valor = xl_sheet.Cells[ct.columna_doc + j.ToString()].Text;
                                        // A field taken from the entity's attributes has no type code.
                                        if ((ct.tipo.tipo_codigo ?? "").ToUpper().Contains("BOOL") && !string.IsNullOrWhiteSpace(valor))
                                        {
                                            valor = ((valor.ToUpper() == "VERDADERO" || valor.ToUpper() == "1").ToString());
                                        }
                                        if (!string.IsNullOrWhiteSpace(ct.tipo.data_source))
                                        {
                                            valor = ObtenerValorClave(xl_sheetFuentes, valor, ct.nombre) ?? "";
                                        }
                                        if (ct.tamanio > 0)
                                        {
                                            if (valor.Length > ct.tamanio)
                                            {
                                                valor = valor.Substring(0, ct.tamanio);
                                            }
                                        }
                                        o.FijarValor(ct.nombre, valor);
                                    }
                                }
                                ((dynamic)_ctrl).Insertar(o);
                            }
                        }                                            
                    // General-table rows were only queued by InsertarFila; this single call stores
                    // them all. Entity rows were already inserted one at a time.
                    if(_tipo_dato == typeof(TablasGral))
                    {
                        (_ctrl as ControlBase<TablasGral>).Insertar();
                    }
                    // Reached only if every row was stored; it flags the change in the parent
                    // window and closes the window named by id.
                    Utilerias.ExecScript((sender as Button).Page, string.Format("window.parent.cambio_{0}=true; window.parent.win_{0}.close();", id), "avisarCambio", true);                    
                }
            }
            catch (Exception ex)
            {
                lblerror.Text = "No se logro cargar los datos:" + ex.StackTrace;
            }
            finally
            {
                if (ep != null) ep.Dispose();
            }
        }

        /// <summary>
        /// Maps a displayed value to its key. Cell A1 must hold a positive count; row 1 names the
        /// fields from column 2 on, the display texts run down each field's column, and the key
        /// sits one column to the right. Example: estado in D1, D5 shows Activo and E5 holds A, so
        /// Activo returns A. Returns null if the field or text isn't found.
        /// </summary>
        protected string ObtenerValorClave(OfficeOpenXml.ExcelWorksheet hoja_fuente, string valor,string campo)
        {
            if (hoja_fuente == null) //SI NO TIENE HOJA DE FUENTE, REGRESA EL MISMO VALOR
            {
                return valor;
            }
            // If A1 can't be converted to int, it becomes 0, which skips the lookup.
            int total_filas = (int)Comun.Convertir(hoja_fuente.Cells["A1"].Value, typeof(int), 0);
            int indice = 0;
            if (total_filas > 0)
            {
                for (int i = 2; i <= hoja_fuente.Dimension.End.Column; i++) //DESCRIPCION INICIA EN COLUMNA 2
                {
                    if (hoja_fuente.Cells[1, i].Value != null && hoja_fuente.Cells[1, i].Value.Equals(campo))
                    {
                        indice = i;
                        break;
                    }
                }
                if (indice == 0)
                {
                    return null; //SI NO ENCUENTRA EL VALOR ES PORQUE NO CORRESPONDE A ESE CAMPO!
                }
                // The scan runs to the sheet's last used row, not to the count in A1.
                for (int j = 2; j <= hoja_fuente.Dimension.End.Row; j++)
                {
                    if (hoja_fuente.Cells[j, indice].Value != null && hoja_fuente.Cells[j, indice].Text == valor) //SE BUSCA EL TEXTO DIRECTO POR QUE SE INDICA EN EL EXCEL SI ES POR EJEMPLO UN COMBO DE OPCIONES
                    {
                        return Convert.ToString(hoja_fuente.Cells[j, indice + 1].Value); //SE AGREGA UNA COLUMNA YA QUE LA CLAVE SE ENCUENTRA EN ESA POSICION
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Control sheet layout: B1 holds the record count, and column A holds one encrypted JSON
        /// record per row from row 3 down. Sheet row 2 maps to record 1 in A3; row 1 and rows past
        /// the count return null.
        /// </summary>
        protected object RellenarClavesEntidad(OfficeOpenXml.ExcelWorksheet hoja_claves, int fila, Type tipoEntidad)
        {
            if (hoja_claves == null)
            {
                return null;
            }
            int total_filas = (int)Comun.Convertir(hoja_claves.Cells["B1"].Value, typeof(int), null);
            fila -= 1;
            object _entidad = null;
            if (fila >= 1 && fila <= total_filas)
            {
                _entidad = Utilerias.DeserializarJsonTo(hoja_claves.Cells["A" + (fila + 2).ToString()].Text, ConfigProy.claveKey, tipoEntidad, true);
            }
            return _entidad;
        }

        /// <summary>
        /// Adds the embedded stylesheet to the head; a failure is written into the response instead
        /// of stopping the page.
        /// </summary>
        private void pg_Load(object sender, EventArgs e)
        {
            try
            {
                (sender as Page).Header.Controls.Add(Utilerias.CrearLinkCSS(sender as Page, GetType(), "Delta_webControl.css.pkCSS.css"));
            }
            catch (Exception ex)
            {
                (sender as Page).Response.Write(ex.Message);
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
