using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Delta_webrender;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Delta_webControl.Admin
{
    /// <summary>
    /// Permite una pantalla que universaliza la carga de excel a la entidad que se indique
    /// </summary>
    public class FrmImportarExcel : BaseUserControl
    {
        Label lblerror = new Label() { CssClass="error"};
        FileUpload fl = new FileUpload();

        public object _ctrl;

        string tipo;
        Type _tipo_dato;
        int id_tabla;
        int folio_tabla;
        string ref_tabla;
        string id;

        Panel pnlDatos = new Panel() {CssClass="Edicion", Width=500 };
        TextBox txtInicio = new TextBox() { ID = "txtInicio", Text = "0", Width = 50, CssClass = "Edicion" };
        TextBox txtFinal = new TextBox() { ID = "txtFinal", Text = "0", Width = 50, CssClass = "Edicion" };
        Button btnCargar = new Button() {Text="Cargar archivo..." };

        /// <summary>
        /// Evento inicial de la pagina, asigna la pagina host
        /// </summary>
        protected override void FrameworkInitialize()
        {
            paginahost = this.Page;
            base.FrameworkInitialize();
        }


        /// <summary>
        /// evento de carga del formulario, 
        /// instancia la entidad y 
        /// añade los controles a la pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //variables para la carga de excel
            tipo = Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "tp"), ConfigProy.claveKey);
            id_tabla = Fenvimex.Clases.Comun.Convertir<int>(Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "id"), ConfigProy.claveKey));
            id = Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "kv"), ConfigProy.claveKey);
            folio_tabla = Fenvimex.Clases.Comun.Convertir<int>(Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "f"), ConfigProy.claveKey));
            ref_tabla = Fenvimex.Clases.Comun.Convertir<string>(Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "ref"), ConfigProy.claveKey));
           
            // The entity type is taken from a real instance of the decrypted type name. It decides
            // which controller is built and how the rows are mapped.
            _tipo_dato = Fenvimex.Clases.Comun.CrearInstancia(tipo).GetType();

            //agregar el css en la pagina
            Page.Header.Controls.Add(Fenvimex.Clases.Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.pkCSS.css"));

            //instanciar control de la entidad
            if (_tipo_dato == typeof(TablasGral))
            {
                _ctrl = new Delta_control.Base.ControlBase<TablasGral>();
            }
            else
            {
                object entidad = Fenvimex.Clases.Comun.ObtenerTipo(_tipo_dato.Assembly.GetName(true).Name, _tipo_dato.FullName);
                // Builds a ControlBase<T> for the record type at runtime, so any configured entity
                // can be loaded without code of its own.
                _ctrl = Fenvimex.Clases.Comun.CrearInstanciaGenerico(typeof(Delta_control.Base.ControlBase<>), new Type[] { entidad.GetType() });
            }

            // The controls are rebuilt on every request, including postbacks, so the click event
            // and posted file can be matched to them.
            this.btnCargar.Click += new EventHandler(btnCargar_Click);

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

            this.Controls.Add(pnlDatos);
        }


        /// <summary>
        /// evento de cargar el archivo en el hosting para poder procesar los datos e ingregarlos en la base de datos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCargar_Click(object sender, EventArgs e)
        {
            ExcelPackage pck = null;
            try
            {
                FormatoGrid fg = new FormatoGrid();

                ExcelWorksheet hoja = null;
                ExcelWorksheet hoja_claves = null;
                ExcelWorksheet hoja_fuente = null;

                int filaini = 1;
                int filafin = 0;
                int filasMaximas = 0;

                //abrir el archvo
                pck = new ExcelPackage(fl.PostedFile.InputStream);
                // The data is always read from the first worksheet of the workbook.
                hoja = pck.Workbook.Worksheets[1];

                if (_tipo_dato == typeof(TablasGral))
                {
                    (_ctrl as Delta_control.Base.ControlBase<TablasGral>).Obtener(new TablasGral() { id_tipo_gral = id_tabla, folio = folio_tabla, referencia1 = ref_tabla });
                    // A general-table import needs the parent table to exist, because every row is
                    // attached to its id_tabla_gral and id_tipo_gral.
                    if ((_ctrl as Delta_control.Base.ControlBase<TablasGral>).Dato == null)
                    {
                        throw new Exception("No se encontraron los datos de la tabla general [" + id_tabla.ToString() + "]");
                    }
                }

                //obtener campos
                List<Cat_campo_tecnico> campospersonalizados = null;
                // Custom fields only exist when the controller has user information. Otherwise
                // only the type's own fields are merged.
                if ((_ctrl as dynamic).InformacionUsers != null) campospersonalizados = (_ctrl as dynamic).InformacionUsers.campos;
                //aplicar campso dinamicos
                fg.UnirCampos(_tipo_dato, campospersonalizados);

                hoja_claves = pck.Workbook.Worksheets["Control"];
                hoja_fuente = pck.Workbook.Worksheets["Fuentes"];
                filasMaximas = hoja.Dimension.End.Row;
                filaini = Fenvimex.Clases.Comun.Convertir<int>(txtInicio.Text);
                filafin = Fenvimex.Clases.Comun.Convertir<int>(txtFinal.Text);
                // Any start below 1 or beyond the sheet's last row falls back to the default, so
                // the "0" in the box means "from the beginning". If a start of 5 is typed for a
                // 3-row sheet, loading restarts at the default.
                if (filaini < 1 || filaini > filasMaximas) filaini = hoja_claves == null ? 1 : 2;
                // The same rule applies to the end row: 0 or anything past the last used row means
                // "to the last row".
                if (filafin < 1 || filafin > filasMaximas) filafin = filasMaximas;

                //recorrer todas las filas
                for (int i = filaini; i <= filafin; i++)
                {
                    //recibe el dato excel para asignar la informacion y el bool para indicar si se añaden al final de lista la informacion o si se busca el indice del valor
                    if (_tipo_dato == typeof(TablasGral))
                    {
                        ItemGral _reg = (ItemGral)RellenarClavesEntidad(hoja_claves, i, typeof(ItemGral));
                        int fila = 0;
                        if (_reg == null)
                        {
                            _reg = new ItemGral();
                        }
                        else
                        {
                            // A row with stored keys updates an existing entry at position i-1.
                            // Rows without keys are inserted at position 0.
                            fila = i - 1;
                        }

                        _reg.FijarConfiguracionDinamica((_ctrl as Delta_control.Base.ControlBase<TablasGral>).InformacionUsers);
                        _reg.id_tabla_gral = (_ctrl as Delta_control.Base.ControlBase<TablasGral>).Dato.id_tabla_gral;
                        _reg.id_tipo_gral = (_ctrl as Delta_control.Base.ControlBase<TablasGral>).Dato.id_tipo_gral;
                        foreach (Cat_campo_tecnico _c in fg.CamposDibujar)
                        {
                            if (!String.IsNullOrWhiteSpace(_c.columna_doc) && !_c.solo_lectura && _c.editable)
                            {
                                // "ORDEN" means the column comes from the field's order number.
                                // The column letter is taken from the row-1 address, for example
                                // "C1" becomes "C". The field definition is rewritten, so later
                                // rows reuse that letter directly.
                                if (_c.columna_doc == "ORDEN") _c.columna_doc = hoja.Cells[1, _c.orden].Address.Replace("1", "").Trim();
                                string valor = hoja.Cells[_c.columna_doc + i.ToString()].Text.Trim();

                                //caso especial para los booleanos
                                if (_c.tipo.tipo_codigo.ToUpper().Contains("BOOL") && !String.IsNullOrWhiteSpace(valor))
                                {
                                    // Only "VERDADERO" or "1" (any case) become true. Any other
                                    // non-empty text becomes false. Empty cells are left as they
                                    // are.
                                    valor = (valor.ToUpper() == "VERDADERO" || valor.ToUpper() == "1").ToString();
                                }

                                if (!String.IsNullOrWhiteSpace(_c.tipo.data_source))
                                {
                                    valor = ObtenerValorClave(hoja_fuente, valor, _c.nombre) ?? "";
                                }

                                // Text longer than the field size is cut to that size. A size of 0
                                // means no limit.
                                if (_c.tamanio > 0 && valor.Length > _c.tamanio)
                                {
                                    valor = valor.Substring(0, _c.tamanio);
                                }

                                _reg.FijarValor(_c.nombre, valor);
                            }
                        }
                        (_ctrl as Delta_control.Base.ControlBase<TablasGral>).Dato.InsertarFila(_reg, fila);
                    }
                    else
                    {
                        //rellenar llaves de entidad (no aplica para las generales)
                        dynamic Dato = RellenarClavesEntidad(hoja_claves, i, _tipo_dato);
                        // With no stored keys, the controller creates a new entity, and that new
                        // Dato becomes the target for this row.
                        if (Dato == null)
                        {
                            Fenvimex.Clases.Comun.EjecutarMetodoObj(_ctrl, "CrearEntidad");
                            Dato = Fenvimex.Clases.Comun.ObtenerValorPropiedad(_ctrl, "Dato");
                        }

                        foreach (Cat_campo_tecnico _c in fg.CamposDibujar)
                        {
                            if (!String.IsNullOrWhiteSpace(_c.columna_doc) && !_c.solo_lectura && _c.editable)
                            {
                                if (_c.columna_doc == "ORDEN") _c.columna_doc = hoja.Cells[1, _c.orden].Address.Replace("1", "").Trim();
                                string valor = hoja.Cells[_c.columna_doc + i.ToString()].Text;

                                //caso especial para los booleanos
                                if (_c.tipo_editor.editor.Contains("CHECK") && !String.IsNullOrWhiteSpace(valor))
                                {
                                    valor = (valor.ToUpper() == "VERDADERO" || valor.ToUpper() == "1").ToString();
                                }
                                if (!String.IsNullOrWhiteSpace(_c.tipo.data_source))
                                {
                                    valor = ObtenerValorClave(hoja_fuente, valor, _c.nombre) ?? "";
                                }
                                if (_c.tamanio > 0 && valor.Length > _c.tamanio)
                                {
                                    valor = valor.Substring(0, _c.tamanio);
                                }
                                Dato.FijarValor(_c.nombre, valor);
                            }
                        }
                        //insertar registro en la lista
                        (_ctrl as dynamic).Insertar(Dato); 
                    }
                }
                // General-table rows are collected in memory on Dato and saved in one Insertar
                // call after the loop. Other types are inserted row by row inside the loop.
                if (_tipo_dato == typeof(TablasGral))
                {
                    (_ctrl as Delta_control.Base.ControlBase<TablasGral>).Insertar();
                }

                //avisar el cambio y cerrar la ventana
                Fenvimex.Clases.Utilerias.ExecScript((sender as Button).Page, String.Format("window.parent.cambio_{0}=true; window.parent.win_{0}.close();", id), "avisarCambio");
            }
            catch (Exception ex)
            {
                lblerror.Text = Fenvimex.Clases.Utilerias.getMsgError(ex);
            }
            finally
            {
                if (pck != null) pck.Dispose();
            }
        }


        /// <summary>
        /// permite obtener el item de la hoja fuente para un campo de la hoja de excel
        /// sirve para obtener entidades externas o enumerados para una base de datos o algun otro catalogo
        /// </summary>
        /// <param name="hoja_fuente">hoja de excel con los datos fuente</param>
        /// <param name="valor">valor del campo a buscar en la hoja</param>
        /// <param name="campo">nombre del campo a buscar</param>
        /// <returns>dato que concuerda con [valor, campo] en la hoja de calculo, el campo debe estar en alguna columna de la hoja de calculo (primer parametro indica el tamaño del par)</returns>
        protected string ObtenerValorClave(ExcelWorksheet hoja_fuente, string valor, string campo)
        {
            // With no "Fuentes" sheet the raw cell text passes through unchanged.
            if (hoja_fuente == null) return valor;

            // Cell A1 holds an integer. If it is 0 or missing, no lookup is done and null is
            // returned, not the original value; the caller then leaves the field empty.
            int tam_par = (int)Fenvimex.Clases.Comun.Convertir(hoja_fuente.Cells["A1"].Value, typeof(int), 0);
            int columna = 0;
            if (tam_par > 0)
            {
                //validar la columna donde esta el campo a asginar
                for (int i = 2; i <= hoja_fuente.Dimension.End.Column; i++)
                {
                    if (hoja_fuente.Cells[1, i].Value != null && hoja_fuente.Cells[1, i].Value.Equals(campo))
                    {
                        columna = i;
                        break;
                    }
                }
                // If the field has no column in "Fuentes", the result is null; the caller then
                // leaves the field empty.
                if (columna == 0) return null;

                //recorrer la columna buscando el valor correcto

                for (int i = 2; i <= hoja_fuente.Dimension.End.Row; i++)
                {
                    if (hoja_fuente.Cells[i, columna].Value != null && hoja_fuente.Cells[i, columna].Text == valor)
                    {
                        // The value to return sits in the next column to the right, in the same
                        // row. Matching uses the cell's text, the one the sheet's list offers, so a
                        // numeric cell matches too.
                        return Convert.ToString(hoja_fuente.Cells[i, columna + 1].Value);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// rellena los campos claves de una entidad que estan en la hoja "control" en el registr serializado por json
        /// </summary>
        /// <param name="hoja_claves">hoja donde esta los datos claves a rellenar</param>
        /// <param name="fila">numero de fila que tiene el dato a leer</param>
        /// <param name="tipoEntidad">tipo entidad que se va a instanciar</param>
        /// <returns></returns>
        protected object RellenarClavesEntidad(ExcelWorksheet hoja_claves, int fila, Type tipoEntidad)
        {
            if (hoja_claves == null) return null;

            object Datos = null;

            // Cell B1 holds the number of key entries stored in column A below it.
            int filaCve = (int)Fenvimex.Clases.Comun.Convertir(hoja_claves.Cells["B1"].Value, typeof(int), null);

            // Sheet row 2 is the first data row and matches key entry 1, whose JSON is in cell A3
            // (fila-1+2). Rows outside 1..B1 get no keys and are treated as new records.
            fila--; //la fila de 1 es la de titulo y la informacion empieza en 2
            if (fila >= 1 && fila <= filaCve)
            {
                Datos = Fenvimex.Clases.Utilerias.DeserializarJsonTo(hoja_claves.Cells["A" + (fila+2).ToString()].Text, ConfigProy.claveKey, tipoEntidad);
            }

            return Datos;
        }
    }
}
