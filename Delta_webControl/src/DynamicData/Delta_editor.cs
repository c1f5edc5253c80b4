/*
 * Builds a server-side edit form for an entity type chosen at run time, loads one record into it,
 * and saves the form back. CreateChildControls adds the child controls and calls ConfigurarDatos.
 * ConfigurarDatos registers the styles and scripts, creates a generic ControlBase over the type,
 * has TablaUI lay out the capture table, and fills that table from the record held in ViewState.
 * ParametrosConsulta and ValoresDefault travel as encrypted JSON in hidden fields; they select the
 * record to load and the defaults shown on first load. Guardar reads the table and custom child
 * controls back into the entity and passes it to the control's Insertar method, while
 * ObtenerEntidad reads the form without saving. A TablasGral type takes a separate path, where one
 * row of a general table, numbered from 1 by FilaEdicion, is edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad.Base;
using Fenvimex;
using Fenvimex.Clases;
using Delta_webrender.Dynamic;
using Delta_entidad.Atributos;
using Delta_entidad.EntidadesControl;
using Delta_control.Base;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.DynamicData;

namespace Delta_webControl.DynamicData
{
    /// <summary>
    /// The designer markup sets DibujarTodosLosCampos to true, which matches the getter's default
    /// when ViewState holds nothing. The class is a naming container, so child control IDs are
    /// prefixed with this control's ID.
    /// </summary>
    [ToolboxBitmap(typeof(DynamicEntity))]
    [ToolboxData("<{0}:Delta_editor runat=\"server\" TipoDato=\"\" DibujarTodosLosCampos=\"true\" ></{0}:Delta_editor>")]
    public class Delta_editor : Panel, INamingContainer
    {
#region controles web
        /// <summary>
        /// Holds the capture table, the parameter field and the error label. ConfigurarDatos
        /// disables it when loading fails and re-enables it at the start of each call.
        /// </summary>
        protected internal Panel pnlEdicion = new Panel();
        protected internal Table tbCaptura = new Table();
        /// <summary>
        /// A generic ControlBase instance created in ConfigurarDatos and reached through reflection
        /// and dynamic calls, so its member names are checked only at run time. It is not kept in
        /// ViewState, so each request creates it again.
        /// </summary>
        protected internal object _ctrl = null;
        /// <summary>
        /// Both hidden fields carry JSON encrypted with ConfigProy.claveKey through the
        /// ParametrosConsulta and ValoresDefault properties.
        /// </summary>
        protected internal HiddenField HParametros = new HiddenField();
        protected internal HiddenField HDefault = new HiddenField();
        /// <summary>
        /// Shows load and save errors, and also the success text written by Guardar.
        /// </summary>
        protected internal Label lblError = new Label() { CssClass = "error" };
        protected internal Panel _pnl = new Panel();
        /// <summary>
        /// Builds the capture table from the type and the user configuration, fills it from an
        /// entity, and reads it back into one.
        /// </summary>
        protected internal TablaUI configTabla = new TablaUI();
#endregion

#region propiedades

        /// <summary>
        /// Atributos de la entidad
        /// </summary>
        protected internal AttEntidad AtributoProp
        {
            get
            {
                // The attribute is looked up from Tipo on every access rather than cached.
                return Comun.ObtenerAtributoEntidad<AttEntidad>(Tipo);
            }
        }

        private object EntidadEdicion
        {
            get
            {
                // Kept in ViewState so the loaded record survives postbacks, so the stored entity
                // has to be serializable by ViewState.
                return ViewState["Entidad"];
            }
            set
            {
                ViewState["Entidad"] = value;
            }
        }

        /// <summary>
        /// Configuracion de usuario
        /// </summary>
        protected internal Cat_tipo_gral ConfiguracionUser
        {
            get
            {
                // Returns null until ConfigurarDatos has created _ctrl; InformacionUsers is
                // resolved dynamically.
                if (_ctrl != null)
                    return ((dynamic)_ctrl).InformacionUsers;
                else
                    return null;
            }
        }

        /// <summary>
        /// Usar updatePanel
        /// </summary>
        protected internal bool UsarUpdatePanel
        {
            get
            {
                if ((ConfiguracionUser == null && AtributoProp == null))
                    return true;

                // The user setting is honoured only when that user configuration allows web
                // configuration. Otherwise the entity attribute decides, and without one the panel is used.
                var confPermitirUpdate = (ConfiguracionUser != null && ConfiguracionUser.configuracion_web);

                //Si uo permite configuracion por web, usar el atributo de la clase.
                if (!(confPermitirUpdate))
                    return AtributoProp == null || AtributoProp.usarUpdatePanelEdicion;

                //si lo permite, checar la configuracion
                return ConfiguracionUser.upanel_en_edicion;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty),
       DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel pnl
        {
            get
            {
                // Recreates the panel if it was set to null, so callers never get null back.
                if (_pnl == null) { _pnl = new Panel(); }
                return _pnl;
            }
        }
        /// <summary>
        /// Fila de la tabla general a cargar
        /// </summary>
        public int FilaEdicion
        {
            get
            {
                // A value of 0 means no row is selected. Rows are numbered from 1 because
                // ObtenerEntidad and Guardar read index FilaEdicion - 1; for example, row 3 is
                // list item 2.
                return Comun.Convertir<int>(ViewState["FilaEdicion"]);
            }
            set
            {
                ViewState["FilaEdicion"] = value;
            }
        }

        /// <summary>
        /// Indica si el control es solo lectura
        /// </summary>
        public bool SoloLectura
        {
            get
            {
                return Comun.Convertir<bool>(ViewState["SoloLectura"]);
            }
            set
            {
                ViewState["SoloLectura"] = value;
            }
        }

        /// <summary>
        /// id_tabla_gral
        /// </summary>
        public int IdTablaGral
        {
            get { return Comun.Convertir<int>(ViewState["IdTablaGral"]); }
            set { ViewState["IdTablaGral"] = value; }
        }

        /// <summary>
        /// folio de la tabla general
        /// </summary>
        public int FolioTablaGral
        {
            get { return Comun.Convertir<int>(ViewState["FolioTablaGral"]); }
            set { ViewState["FolioTablaGral"] = value; }
        }

        /// <summary>
        /// referencia 1 de la tabla general
        /// </summary>
        public string ReferenciaTablaGral
        {
            get { return Comun.Convertir<string>(ViewState["ReferenciaTablaGral"]); }
            set { ViewState["ReferenciaTablaGral"] = value; }
        }

        /// <summary>
        /// Indica si se dibujaran todos los campos del panel de edicion
        /// </summary>
        public bool DibujarTodosLosCampos
        {
            get
            {
                // A value that was never set counts as true, so every field is drawn by default.
                if (ViewState["DibujarCamposEditor"] == null) return true;
                return Comun.Convertir<bool>(ViewState["DibujarCamposEditor"]);
            }
            set
            {
                ViewState["DibujarCamposEditor"] = value;
            }
        }

        /// <summary>
        /// Lista de controles que estan dentro de el panel
        /// </summary>
        private List<Control> ListadoControles
        {
            get
            {
                // Takes a snapshot of the direct children, which includes markup-declared controls
                // and pnlEdicion once it has been added. configTabla receives this as its list of
                // custom controls.
                return this.Controls.Cast<Control>().ToList();
            }
        }

        /// <summary>
        /// Parametros de consulta
        /// </summary>
        public Dictionary<string, object> ParametrosConsulta
        {
            get
            {
                // Decrypts the hidden field and then deserializes it. The setter does the reverse,
                // serializing and then encrypting, so a value survives the round trip.
                return Utilerias.DeserializarJsonTo<Dictionary<string, object>>(Utilerias.DesEncriptar(HParametros.Value, ConfigProy.claveKey));
            }
            set
            {
                HParametros.Value = Utilerias.Encriptar(Utilerias.SerializarJSon(value), ConfigProy.claveKey);
            }
        }

        /// <summary>
        /// Lista de valores por default.
        /// </summary>
        public Dictionary<string,object> ValoresDefault
        {
            get
            {
                return Utilerias.DeserializarJsonTo<Dictionary<string, object>>(Utilerias.DesEncriptar(HDefault.Value, ConfigProy.claveKey));
            }
            set
            {
                HDefault.Value = Utilerias.Encriptar(Utilerias.SerializarJSon(value), ConfigProy.claveKey);
            }
        }

        /// <summary>
        /// Tipo del dato a consultar
        /// </summary>
        public Type Tipo
        {
            get
            {
                if (ViewState["Tipo"] != null)
                    return (Type)ViewState["Tipo"];
                return null;
            }
            set { ViewState["Tipo"] = value; }
        }

        /// <summary>
        /// Nombre completo del tipo a consultar
        /// </summary>
        public string TipoDato
        {
            get
            {
                // Returns an empty string while Tipo is unset.
                return (Tipo == null) ? "" : Tipo.FullName;
            }
            set
            {
                // Resolves the name to a Type and keeps the Type itself in ViewState.
                this.Tipo = Comun.ObtenerTipoPorNombreEnsamblado(value);
            }
        }
#endregion

#region metodos
        /// <summary>
        /// Obtiene la entidad Editada o de no encontrarse la vuelve a cargar.
        /// </summary>
        /// <typeparam name="T">Tipo entidad a obtener</typeparam>
        public T ObtenerEntidad<T>() where T : TipoBase, new()
        {
            // Returns null while no record has been loaded or saved.
            if (EntidadEdicion == null)
                return null;

            object entidadReturn = new T();
            // The TablasGral path applies only when an ItemGral row is requested from an editor
            // whose type is TablasGral.
            bool esTablaGral = typeof(T) == typeof(ItemGral) && Tipo == typeof(TablasGral);
            if (!esTablaGral)
            {
                if (EntidadEdicion != null)
                    entidadReturn = (T)EntidadEdicion;

                // Copies values from the capture table first and then from the custom child
                // controls into the stored entity.
                configTabla.RellenarEntidad(tbCaptura, ref entidadReturn, "wcontrol", false);
                configTabla.RellenarEntidadControl(this, ref entidadReturn, "wcontrol");
            }
            else
            {
                if (FilaEdicion > 0)
                {
                    ((dynamic)_ctrl).Dato = (TablasGral)EntidadEdicion;
                    var listadoDatos = (_ctrl as ControlBase<TablasGral>).ObtenerListadoTablaXML();
                    // FilaEdicion is 1-based, so row 1 maps to list index 0.
                    entidadReturn = listadoDatos[FilaEdicion - 1];
                    
                    configTabla.RellenarEntidad(tbCaptura, ref entidadReturn, "wcontrol", false);
                    configTabla.RellenarEntidadControl(this, ref entidadReturn, "wcontrol");
                }
                else
                {
                    // With no row selected, there is nothing to read and the method returns null.
                    entidadReturn = null;
                }
            }

            return (T)entidadReturn;
        }

        /// <summary>
        /// Limpia los datos cargados de la configuracion
        /// </summary>
        public void LimpiarDatos()
        {
            // Clears the search parameters. A TablasGral table stays loaded with no row selected,
            // so the next save appends a new row. For any other type, the record is dropped so
            // that Guardar creates a new one.
            ParametrosConsulta = null;
            if (EntidadEdicion != null && EntidadEdicion.GetType() == typeof(TablasGral))
            {
                FilaEdicion = 0;
            }
            else
            {
                EntidadEdicion = null;
            }

            // Rebuilds the form with actualizar true, so the loading branch runs even on a
            // postback.
            ConfigurarDatos(true);
        }

        /// <summary>
        /// Configura los datos a mostrar en la captura
        /// </summary>
        public void ConfigurarDatos(bool actualizar = false)
        {
            try
            {
                // Re-enables the panel in case a previous call disabled it after an error.
                pnlEdicion.Enabled = true;
                //verificar el tipo
                if (Tipo == null)
                    throw new Exception("No ha definido el tipo de dato");

                #region añadir css y js
                //Css base para el menu
                //css que de estilo al panel
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, GetType(), "Delta_webControl.css.jdMenu.slate.css"));
                // Each call adds these link controls to the page header.
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, GetType(), "Delta_webControl.css.pkCSS.css"));

                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, GetType(), "Delta_webControl.css.jquery.window.css"));
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, GetType(), "Delta_webControl.css.layout-default-latest.css"));
                
                //referencia a jquery y control de error
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jwindow", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.jquery.window.min.js"));
                // Includes are keyed by page type and name, so registering the same key again does
                // not emit a second script tag.
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnoty", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.Notificacion.jquery.noty.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTCenter", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.Notificacion.topCenter.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTRight", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.Notificacion.topRight.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTLeft", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.Notificacion.topLeft.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyDef", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.Notificacion.default.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "core", this.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_webControl.js.pkCore.js"));
                // Runs ConfigurarAjax on the client once the page starts.
                Utilerias.ExecScript(this.Page, "ConfigurarAjax();", "configAJAX", true);
                #endregion

                
                //crear instancia del control
                if (_ctrl == null)
                {
                    try
                    {
                        //crear la instancia del control
                        object objTipo = Comun.ObtenerTipo(Tipo.Assembly.GetName(true).Name, Tipo.FullName);
                        // Closes ControlBase<> over the run-time type of the object that
                        // ObtenerTipo returns for the entity's assembly and name, then creates an
                        // instance of it.
                        _ctrl = Comun.CrearInstanciaGenerico(typeof(ControlBase<>), new Type[] { objTipo.GetType() });
                    }
                    catch (Exception ex)
                    {
                        // Wraps the cause in a new message; the outer catch then shows it in
                        // lblError.
                        throw new Exception("No se logro crear el control:" + ex.Message);
                    }
                }

                configTabla.contenedor = this.ID;
                //si es la primera ves que se cargan no se envian los valores default.
                configTabla.valoresDefault = (this.Page.IsPostBack) ? null : ValoresDefault;
                // Hands over the child controls, so TablaUI can also fill and read the custom
                // controls.
                configTabla.controlesPersonalizados = ListadoControles;
                configTabla.ObjetoPadre = this;

                //si el tipo de dato es tipo de gral
                if (Tipo == typeof(TablasGral))
                {
                    (_ctrl as ControlBase<TablasGral>).Obtener(new TablasGral { id_tipo_gral = IdTablaGral, folio = FolioTablaGral, referencia1 = ReferenciaTablaGral });

                    //se almacena la entidad donde se editan los datos en el viewstate
                    EntidadEdicion = (_ctrl as ControlBase<TablasGral>).Dato;

                    // Loads the user configuration for the general table by IdTablaGral with no
                    // type, and the form fields then describe ItemGral rows.
                    Comun.EjecutarMetodoObjGet(_ctrl, "CargarConfiguracionUser", new object[] { null, IdTablaGral });
                    configTabla.configUsers = Comun.ObtenerValorPropiedad<List<object>>(_ctrl, "ConfiguracionDatosUsers");
                    configTabla.tipo = typeof(ItemGral);
                    if (EntidadEdicion != null)
                    {
                        // The panel is built only when the table was found. Otherwise, on first
                        // load or on refresh, the check further below raises an error.
                        configTabla.CrearPanelCaptura(tbCaptura, this.Page, DibujarTodosLosCampos, SoloLectura);
                    }
                }
                else
                {
                    //Cargar configuracion de editor del usuario
                    Comun.EjecutarMetodoObjGet(_ctrl, "CargarConfiguracionUser", new object[] { Tipo, (FolioTablaGral > 0) ? FolioTablaGral : -1 });
                    // Passes the folio only when it is positive; for example, a folio of 0 sends
                    // -1.
                    configTabla.configUsers = Comun.ObtenerValorPropiedad<List<object>>(_ctrl, "ConfiguracionDatosUsers");
                    configTabla.tipo = Tipo;
                    configTabla.CrearPanelCaptura(tbCaptura, this.Page, DibujarTodosLosCampos, SoloLectura);
                }


                //si no es postback o se desea actualizar
                if (!this.Page.IsPostBack || actualizar)
                {
                    //si existen parametros de busqueda.
                    if (ParametrosConsulta != null && ParametrosConsulta.Count > 0)
                    {
                        // For ordinary types, the parameters are copied onto a new instance, which
                        // is passed to Obtener as the lookup. The control's Dato then becomes the
                        // edited record.
                        if (Tipo != typeof(TablasGral))
                        {
                            //crear instancia para guardar datos
                            object entidad = Comun.CrearInstancia(Tipo);
                            Comun.RellenarEntidad(ParametrosConsulta, entidad);
                            //obtener datos
                            Comun.EjecutarMetodoObj(_ctrl, "Obtener", new object[] { entidad });
                            //guardar la entidad en seccion
                            EntidadEdicion = Comun.ObtenerValorPropiedad(_ctrl, "Dato");
                        }
                        else
                        {
                            //verificar la fila a editar
                            FilaEdicion = (EntidadEdicion as TablasGral).ObtenerFilaEdicion(ConfiguracionUser, ParametrosConsulta);
                        }
                    }

                    //no se encontro la entidad en tabla gral
                    if (Tipo == typeof(TablasGral) && EntidadEdicion == null)
                        throw new Exception("No se encontraron los datos de la tabla");
                }

                //editar configuracion
                if (EntidadEdicion != null)
                {
                    // When a table row is selected, the row's data is shown. In every other case,
                    // including a TablasGral with no row, the whole stored entity is passed.
                    if (Tipo == typeof(TablasGral) && FilaEdicion > 0)
                    {
                        //rellenar tabla
                        configTabla.RellenarTabla(tbCaptura, ((dynamic)_ctrl).ObtenerDatosItemGral(FilaEdicion));
                        configTabla.RellenarControl(this, ((dynamic)_ctrl).ObtenerDatosItemGral(FilaEdicion));
                    }
                    else
                    {
                        configTabla.RellenarTabla(tbCaptura, EntidadEdicion);
                        configTabla.RellenarControl(this, EntidadEdicion);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are not rethrown. The page keeps rendering with the message shown and the
                // form disabled.
                lblError.Text = "Error en la pagina:" + Utilerias.getMsgError(e);
                pnlEdicion.Enabled = false;
            }
        }

        /// <summary>
        /// Guarda los datos de la entidad
        /// </summary>
        public bool Guardar()
        {
            try
            {
                // Only validators in the validacionEntidad group take part in this check.
                this.Page.Validate("validacionEntidad");
                if (this.Page.IsValid)
                {
                    // Starts from the record in ViewState, which is null for a new entry.
                    object entidad = EntidadEdicion;
                    if (Tipo == typeof(TablasGral))
                    {
                        //obtener la lista
                        var listadoTabla = (_ctrl as ControlBase<TablasGral>).ObtenerListadoTablaXML();
                        dynamic entGral = null;
                        //crear entidad item record para guardar datos
                        if (FilaEdicion > 0)
                        {
                            // Edits the existing row; as above, the row number is 1-based.
                            entGral = listadoTabla[FilaEdicion - 1];
                        }
                        else
                        {
                            // A new row gets the user configuration and the parent table's ids
                            // before the form values are copied in.
                            entGral = new ItemGral();
                            entGral.FijarConfiguracionDinamica((_ctrl as ControlBase<TablasGral>).InformacionUsers);
                            entGral.id_tabla_gral = (EntidadEdicion as TablasGral).id_tabla_gral;
                            entGral.id_tipo_gral = (EntidadEdicion as TablasGral).id_tipo_gral;
                        }

                        // Reads the capture table first and then the custom controls, as in
                        // ObtenerEntidad.
                        configTabla.RellenarEntidad(tbCaptura, ref entGral, "wcontrol", false);

                        configTabla.RellenarEntidadControl(this, ref entGral, "wcontrol");

                        //ingresar entidad
                        (EntidadEdicion as TablasGral).InsertarFila(entGral, FilaEdicion);

                        // The whole table, not the single row, is what gets saved.
                        entidad = EntidadEdicion;
                    }
                    else
                    {
                        //si no existe entidad a editar crear una nueva
                        if (entidad == null)
                        {
                            // With no record loaded, the control creates one and exposes it
                            // through Dato.
                            Comun.EjecutarMetodoObj(_ctrl, "CrearEntidad", new object[0]);
                            entidad = Fenvimex.Clases.Comun.ObtenerValorPropiedad(_ctrl, "Dato");
                        }
                        //rellenar entidad
                        configTabla.RellenarEntidad(tbCaptura, ref entidad, "wcontrol", false);

                        configTabla.RellenarEntidadControl(this, ref entidad, "wcontrol");
                    }

                    //guardando entidad
                    Comun.EjecutarMetodoObj(_ctrl, "Insertar", new object[] { entidad, true });

                    // lblError also carries this success message.
                    lblError.Text = "Datos guardados";

                    // Stores the saved entity back in ViewState, so the next request edits it
                    // instead of creating a new one.
                    EntidadEdicion = entidad;
                    return true;
                }
                else
                {
                    // Validation failed: the stored entity is left untouched and the method
                    // returns false.
                    lblError.Text = "Hay datos no validos.";
                    return false;
                }
            }
            catch(Exception ex)
            {
                // Save errors are reported in lblError and the method returns false instead of
                // throwing.
                lblError.Text = "No se logro guardar los datos:"+ Utilerias.getMsgError(ex);
                return false;
            }
        }
#endregion

        /// <summary>
        /// Controls declared in markup stay in Controls, and pnlEdicion is added after them.
        /// Because it is added before ConfigurarDatos runs, ListadoControles also contains
        /// pnlEdicion. Loading happens whenever ASP.NET ensures the child controls exist.
        /// </summary>
        protected override void CreateChildControls()
        {
            //Agregar controles
            pnlEdicion.Controls.Add(tbCaptura);
            pnlEdicion.Controls.Add(HParametros);
            pnlEdicion.Controls.Add(lblError);
            this.Controls.Add(pnlEdicion);
            ConfigurarDatos();
        }
    }
}
