/*
 * Builds a data-entry form for one entity, meant to run inside a child window, and saves it
 * through a generic ControlBase<T> controller. CreateChildControls builds the panel tree and calls
 * ConfigurarDatos. ConfigurarDatos reads the entity type, keys and defaults from encrypted
 * query-string values and picks the controller and the entity. It then has configTabla build and
 * fill the input table. Later requests get the entity back from view state and the field
 * configuration (EdoControl) from control state. On save, btnGuardar_Click copies the inputs into
 * the entity, or into a row of a TablasGral, calls the controller's Insertar and tells the parent
 * window to close.
 */
using Delta_control.Base;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using Delta_webrender.Dynamic;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Delta_webControl.DynamicData
{
    public class Delta_editor_dato : WebControl, INamingContainer
    {
        #region Atributos

        
        /// <summary>
        /// The ControlBase&lt;T&gt; controller for tipoBaseEntidad. It is taken from session key
        /// "control"+id when present, otherwise created by ConfigurarDatos; all loading and saving
        /// goes through it.
        /// </summary>
        protected internal object _ctrl;
        
        /// <summary>
        /// Builds the capture rows in tbCaptura and moves values between the entity and the inputs,
        /// using the field configuration, the defaults and the entity set in ConfigurarDatos.
        /// </summary>
        protected internal TablaUI configTabla = new TablaUI();
        /// <summary>
        /// Kept across postbacks through control state (SaveControlState/LoadControlState), not
        /// view state, so the field configuration it holds survives even with view state disabled.
        /// </summary>
        private StateDeltaEditor EdoControl = new StateDeltaEditor();
        protected internal Type tipoBaseEntidad;
        /// <summary>
        /// Key read from the "kv" query value. It also suffixes the session keys, the script key
        /// and the parent-window function and flag names.
        /// </summary>
        protected internal String id;
        protected internal int id_tabla;
        protected internal int folio_tabla;
        protected internal string ref_tabla;
        /// <summary>
        /// Row number from "fl", counted from 1; zero or below means a new row is being added to a
        /// TablasGral.
        /// </summary>
        protected internal int filaEdicion;
        protected UpdatePanel upanelEdit = new UpdatePanel() { ID = "upanelEdit" };

        protected Table tbCaptura = new Table() { ID = "tbCaptura", ViewStateMode = ViewStateMode.Enabled };
        protected TableRow tbrBotones = new TableRow() { ID = "tbrBotones" };
        protected TableCell tbCellGuardar = new TableCell() { ID = "tbCellGuardar" };
        protected TableCell tbCellCancelar = new TableCell() { ID = "tbCellCancelar" };


        /// <summary>
        /// The client click runs the validators when they are loaded and cancels the postback if
        /// the page is invalid; otherwise it shows a waiting modal and posts back. The validation
        /// group must match the one validated in btnGuardar_Click.
        /// </summary>
        protected Button btnGuardar = new Button() { ID = "btnGuardar", Text = "Guardar", ClientIDMode = System.Web.UI.ClientIDMode.Static, OnClientClick = "if(typeof(ValidatorUpdateIsValid)=='function') ValidatorUpdateIsValid();if (typeof(Page_IsValid) !='undefined' && Page_IsValid == false) return false; else pkMsgModal('Guardando los datos, espere.....');", ValidationGroup = "validacionEntidad" };
        /// <summary>
        /// Its OnClientClick is replaced in CreateChildControls so that cancelling never posts
        /// back.
        /// </summary>
        protected Button btnCancelar = new Button() { ID = "btnCancelar", Text = "Cancelar", ClientIDMode = ClientIDMode.Static };
        protected HiddenField HParametros = new HiddenField() { ID = "HParametros" };
        protected Label lblError = new Label() { ID = "lblError", CssClass = "error" };
        protected Panel pnlEdicion = new Panel() { ID = "pnlEdicion" };
        #endregion
        #region Propiedades

        private Table TablaEdicion
        {
            get { return tbCaptura; }
        }
        private Button BotonGuardar
        {
            get { return btnGuardar; }
        }

        private dynamic EntidadEdicion
        {
            get
            {
                // Stored in view state, so the entity object must be serializable for view state;
                // it is null on the first request until ConfigurarDatos loads one.
                return this.ViewState["EntidadEdicion"];
            }
            set
            {
                this.ViewState["EntidadEdicion"] = value;
            }
        }

        internal AttEntidad AtributoProp
        {
            get
            {
                // Read on every access from the attribute on tipoBaseEntidad, so it is null until
                // ConfigurarDatos has set that type.
                return Comun.ObtenerAtributoEntidad<AttEntidad>(tipoBaseEntidad);
            }
        }
        protected internal Cat_tipo_gral ConfiguracionUser
        {
            get
            {
                if (EdoControl != null)
                {
                    // Null until ConfigurarDatos loads the configuration from the controller's
                    // InformacionUsers property.
                    return EdoControl.DatosConfiguracionDinamica;
                }
                return null;
            }
        }

        internal bool UsarUpdatePanel
        {
            get
            {
                // With neither a user configuration nor an entity attribute, the update panel is
                // used by default.
                if (ConfiguracionUser == null && this.AtributoProp == null) return true;

                // The user configuration only decides when it exists and has configuracion_web
                // set. Otherwise the entity attribute decides, and without one the panel is used.
                bool usar =  (this.ConfiguracionUser != null && this.ConfiguracionUser.configuracion_web);
                // Example: with configuracion_web false and an attribute whose
                // usarUpdatePanelEdicion is false, the plain panel is used; with no attribute, the
                // update panel is used.
                if (!usar) return this.AtributoProp == null || this.AtributoProp.usarUpdatePanelEdicion;

                // Reached only when the user configuration exists and has configuracion_web set.
                return ConfiguracionUser.upanel_en_edicion;
            }
        }


        
        
        internal Button BotonCancelar
        {
            get { return btnCancelar; }
        }
        #endregion
        
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Without this registration ASP.NET never calls SaveControlState or LoadControlState,
            // and EdoControl would be rebuilt empty on each postback.
            Page.RegisterRequiresControlState(this);
        }

        protected override object SaveControlState()
        {
            object state = base.SaveControlState();
            if (state != null)
            {
                // The base state and EdoControl are packed in a Pair only when the base has state;
                // otherwise EdoControl is saved alone. LoadControlState accepts either shape.
                return new Pair(state, EdoControl);
            }
            return EdoControl;
        }

        protected override void LoadControlState(object state)
        {
            if (state != null)
            {
                Pair pairState = state as Pair;
                if (pairState != null)
                {
                    base.LoadControlState(pairState.First);
                    EdoControl = (StateDeltaEditor)pairState.Second;
                }
                else if (state is StateDeltaEditor)
                {
                    EdoControl = (StateDeltaEditor)state;
                }
                else
                {
                    // Any other object is taken as the base class's own state.
                    base.LoadControlState(state);
                }
            }
        }

        protected void ImprimirFunciones(string clave)
        {
            System.Text.StringBuilder cadena = new System.Text.StringBuilder();

            // Defines CerrarVentana(cambio) in the page. With no argument it asks getCambio() for
            // the status, then hands the status to the parent window's CerrarVentana_ function for
            // this key.
            cadena.Append("function CerrarVentana(cambio) {");
            cadena.Append("var estatus = cambio;");
            cadena.Append("if (cambio == undefined)");
            cadena.Append("estatus = getCambio();");

            cadena.Append("window.parent.CerrarVentana_{0}(estatus);");
            cadena.Append("}");




            // The key is put in with Replace rather than string.Format, because the literal braces
            // of the script would make Format throw.
            Utilerias.ExecScript(this.Page, cadena.ToString().Replace("{0}", clave), "ctrlfuncions_" + this.ID, false);


        }

        protected override void CreateChildControls()
        {
            // The button row is filled but never added to the control tree; the buttons go
            // straight into pnlEdicion.
            tbrBotones.Cells.Add(tbCellGuardar);
            tbrBotones.Cells.Add(tbCellCancelar);
            // tbrBotones stays out of tbCaptura, whose rows CrearPanelCaptura clears: on a postback a row there took
            // the view state of the first field's row (an image uploader lost its path).
            
            //Elementos del panel
            pnlEdicion.Controls.Add(tbCaptura);
            pnlEdicion.Controls.Add(btnGuardar);
            pnlEdicion.Controls.Add(btnCancelar);
            pnlEdicion.Controls.Add(lblError);
            pnlEdicion.Controls.Add(HParametros);
            

            // Conditional mode: the panel refreshes only for its triggers, such as the save click,
            // or when asked explicitly.
            upanelEdit.UpdateMode = UpdatePanelUpdateMode.Conditional;
            upanelEdit.ContentTemplateContainer.Controls.Add(pnlEdicion);
            btnGuardar.Attributes.Add("tipo", "boton");
            // Save clicks become asynchronous postbacks of upanelEdit. This only matters when
            // ConfigurarDatos places the update panel in the tree.
            trgGuardar.ControlID = btnGuardar.ID;
            trgGuardar.EventName = "Click";
            upanelEdit.Triggers.Add(trgGuardar);

            btnCancelar.OnClientClick = "CerrarVentana(false); return false";

            btnGuardar.Click += new EventHandler(btnGuardar_Click);
            // Configuration runs on every request during child-control creation, so the capture
            // inputs are rebuilt before postback data and events are handled.
            ConfigurarDatos(null, null);
        }

        private AsyncPostBackTrigger trgGuardar = new AsyncPostBackTrigger();

        internal void ConfigurarDatos(object sender, EventArgs ev)
        {
            try
            {

                // Adds the style sheets and script includes that the notifications, modal windows
                // and ConfigurarAjax call depend on.
                Utilerias.CerrarNotificacionesModal(this.Page);
                //Cargar codigo 
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.jdMenu.slate.css"));
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.pkCSS.css"));
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.jquery.window.css"));
                this.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.layout-default-latest.css"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jwindow", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.jquery.window.min.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnoty", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.jquery.noty.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTCenter", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topCenter.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTRight", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topRight.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTLeft", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topLeft.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyDef", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.default.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "core", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.pkCore.js"));
                //Configurar el bloqueo de ajax
                Utilerias.ExecScript(Page, "ConfigurarAjax();", "configAJAX", true);

                string keyValor, datos, defaults;
                //Comprobar si viene algo en el querystring

                keyValor = Utilerias.ObtenerValorGET(this.Page, "kv");
                datos = Utilerias.ObtenerValorGET(this.Page, "dat");
                defaults = Utilerias.ObtenerValorGET(this.Page, "def");
                // The row number, entity type, key, table id, folio and reference are each run
                // through Utilerias.DesEncriptar with ConfigProy.claveKey before use; the "dat"
                // and "def" values stay as they are.
                filaEdicion = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "fl"), ConfigProy.claveKey));
                string tipo = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "tp"), ConfigProy.claveKey);
                id = Utilerias.DesEncriptar(keyValor, ConfigProy.claveKey);
                HiddenField hDatos = new HiddenField();

                //Definir el tipo de la entidad a procesar
                tipoBaseEntidad = Comun.CrearInstancia(tipo).GetType();

                //Cargar el codigo necesario
                ImprimirFunciones(id);

                _ctrl = Comun.ObtenerValorSesion(this.Page, "control" + id);
                if (_ctrl == null)
                {
                    try
                    {
                        // Creates ControlBase<T> closed over the entity type. A failure here is
                        // rethrown with its message and ends up in lblError through the outer
                        // catch.
                        _ctrl = Comun.CrearInstanciaGenerico(typeof(ControlBase<>), this.tipoBaseEntidad);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("No se logro crear el control:" + ex.Message);
                    }

                }

                /////Obtener la referencia de los valors
                HParametros.Value = defaults;

                // Loaded from the controller only while EdoControl has no configuration yet.
                if (ConfiguracionUser == null) EdoControl.DatosConfiguracionDinamica = Comun.ObtenerValorPropiedad<Cat_tipo_gral>(_ctrl, "InformacionUsers");
                Dictionary<string, object> diccionario = new Dictionary<string, object>();
                if (!String.IsNullOrWhiteSpace(HParametros.Value))
                {
                    // The defaults are read from the hidden field's value with the same key; the
                    // result becomes configTabla's default values.
                    diccionario = Utilerias.DeserializarJsonTo<Dictionary<string, object>>(HParametros, ConfigProy.claveKey);
                }

                configTabla.contenedor = this.ID;
                configTabla.valoresDefault = diccionario;
                id_tabla = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "id"), ConfigProy.claveKey));
                
                
                Object Entidad;
                //Obtener los valores desde la interaccion
                if (tipoBaseEntidad == typeof(TablasGral) && this.EntidadEdicion == null)
                {
                    // First load of a general table: the folio and reference from the query
                    // string, with id_tabla, select the TablasGral through the controller's
                    // Obtener; its Dato becomes the edited entity.
                    folio_tabla = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "f"), ConfigProy.claveKey));
                    ref_tabla = Comun.Convertir<string>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "ref"), ConfigProy.claveKey));
                    (_ctrl as ControlBase<TablasGral>).Obtener(new TablasGral
                    {
                        id_tipo_gral = id_tabla,
                        folio = folio_tabla,
                        referencia1 = ref_tabla
                    });
                    EntidadEdicion = (_ctrl as ControlBase<TablasGral>).Dato;
                    {
                        
                        // The field configuration is reloaded for this table id, and its fields
                        // drive the captured columns. Tipo is left null so configTabla builds the
                        // fields from that configuration rather than from a type.
                        Comun.EjecutarMetodoObjGet(_ctrl, "CargarConfiguracionUser", null, id_tabla);
                        EdoControl.DatosConfiguracionDinamica = Comun.ObtenerValorPropiedad<Cat_tipo_gral>(_ctrl, "InformacionUsers");
                        configTabla.configUsers = ConfiguracionUser.campos.ToList<object>();
                        configTabla.tipo = null;
                        //Cargar los datos si la fila de edicion es valida
                        if (filaEdicion > 0)
                            configTabla.Entidad = ((dynamic)_ctrl).ObtenerDatosItemGral(filaEdicion);
                    }

                }

                else
                {
                    // Every other case: an ordinary entity, or a TablasGral already held in view
                    // state.
                    configTabla.Entidad = EntidadEdicion;
                    if (ConfiguracionUser != null && ConfiguracionUser.campos != null)
                    {
                        configTabla.configUsers = ConfiguracionUser.campos.ToList<object>();
                    }
                    else
                    {
                        configTabla.configUsers = null;
                    }
                    if (configTabla.configUsers == null || configTabla.configUsers.Count == 0)
                    {
                        // When no fields are configured, the configuration is loaded for the
                        // entity type, with -1 passed when there is no table id above zero.
                        Comun.EjecutarMetodoObjGet(_ctrl, "CargarConfiguracionUser", this.tipoBaseEntidad, id_tabla > 0 ? id_tabla : -1);
                        EdoControl.DatosConfiguracionDinamica = Comun.ObtenerValorPropiedad<Cat_tipo_gral>(_ctrl, "InformacionUsers");
                        if (ConfiguracionUser != null && ConfiguracionUser.campos != null)
                        {
                            configTabla.configUsers = ConfiguracionUser.campos.ToList<object>();
                        }
                        else
                        {
                            configTabla.configUsers = null;
                        }
                    }

                    // A TablasGral gets no type, so its fields come only from the user
                    // configuration.
                    configTabla.tipo = tipoBaseEntidad == typeof(TablasGral) ? null : this.tipoBaseEntidad;
                }

                //Agregarlo a los controles generales
                if (UsarUpdatePanel)
                    this.Controls.Add(upanelEdit);
                else this.Controls.Add(pnlEdicion);

                if (!Page.IsPostBack)
                {
                    //Comprobar si han pasado la entidad
                    if (!String.IsNullOrWhiteSpace(datos) && EntidadEdicion == null)
                    {
                        //deserializar la cadena a un HashTable
                        hDatos.Value = datos;
                        // The "dat" value is deserialized with the key into a Hashtable. Those
                        // values fill a new instance used as the search for the controller's
                        // Obtener, and the controller's Dato becomes the edited entity.
                        Hashtable parametros = Utilerias.DeserializarJsonTo<Hashtable>(hDatos, ConfigProy.claveKey);
                        if (parametros != null && parametros.Count > 0)
                        {
                            Entidad = Comun.CrearInstancia(this.tipoBaseEntidad);
                            Comun.RellenarEntidad(parametros, Entidad);
                            Comun.EjecutarMetodoObj(this._ctrl, "Obtener", Entidad);
                            EntidadEdicion = Comun.ObtenerValorPropiedad(this._ctrl, "Dato");
                        }
                    }
                    else if (EntidadEdicion == null)
                        EntidadEdicion = Comun.ObtenerValorSesion(this.Page, "entidad" + id);

                    
                    //Comprobar si la entidad a editar YA EXISTE PERO ES UNA TABLA GENERAL FALLARA
                    if(tipoBaseEntidad == typeof(TablasGral)
                        && EntidadEdicion==null)
                    {
                        // A general table cannot be edited without its header entity.
                        throw new Exception("No se encontraron los datos de la tabla");
                    }

                    //Borrar la sesion para que no se guarden los datos erroneos
                    Comun.FijarValorSesion(this.Page, "entidad" + id, null);

                }

                //Crear el panel de captura
                if (tipoBaseEntidad == typeof(TablasGral) && EntidadEdicion == null)
                {
                    if (EntidadEdicion != null)
                        configTabla.CrearPanelCaptura(tbCaptura, this.Page, true, false);
                }
                else
                {
                    // The capture table is rebuilt on every request, postbacks included, so the
                    // inputs exist to receive posted values.
                    configTabla.Entidad = EntidadEdicion;
                    configTabla.CrearPanelCaptura(tbCaptura, this.Page, true, false);
                }

                // Inputs are filled only on the first request; on postbacks the posted values stay
                // in place and are not overwritten by the stored entity.
                if (!Page.IsPostBack)
                {
                    if (EntidadEdicion != null)
                    {
                        if (tipoBaseEntidad == typeof(TablasGral) && filaEdicion > 0)
                        {
                            // For an existing general-table row the item is fetched again by its
                            // row number and used to fill both the table and the rest of the
                            // control.
                            configTabla.RellenarTabla(tbCaptura, ((dynamic)_ctrl).ObtenerDatosItemGral(filaEdicion));
                            configTabla.RellenarControl(this, ((dynamic)_ctrl).ObtenerDatosItemGral(filaEdicion));

                        }
                        // A new general-table row starts from the defaults (the master's keys), not
                        // from the fields of the table that holds it.
                        else if (tipoBaseEntidad != typeof(TablasGral))
                        {
                            configTabla.RellenarTabla(tbCaptura, EntidadEdicion);
                            configTabla.RellenarControl(this, EntidadEdicion);
                        }
                    }
                }

        
            }

            catch (Exception ex)
            {
                // Any failure during setup shows its message and disables the whole edit panel, so
                // nothing can be saved.
                lblError.Text = "Error en la pagina:" + Utilerias.getMsgError(ex);
                this.pnlEdicion.Enabled = false;
            }

        }

        protected void btnGuardar_Click(Object sender, EventArgs e)
        {

            try
            {
                // Same group as btnGuardar, so only the form's own validators decide IsValid.
                Page.Validate("validacionEntidad");

                ////Asignar configuracion dinamica
                ((dynamic)_ctrl).AsignarInformacionDinamica(this.ConfiguracionUser);

                if (this.Page.IsValid)
                {
                    //Validar si la entidad es null
                    Object Entidad = EntidadEdicion;
                    if (tipoBaseEntidad == typeof(TablasGral))
                    {
                        //Asignar los valores al control a usar
                        Comun.FijarValorObjeto(_ctrl, Entidad, "Dato", true);

                        List<ItemGral> datosEditar = (this._ctrl as ControlBase<TablasGral>).ObtenerListadoTablaXML();

                        dynamic itemEditar = null;

                        if (filaEdicion > 0)
                            itemEditar = datosEditar[filaEdicion - 1]; //La primera columna es la de edicion
                        else
                        {
                            itemEditar = new ItemGral();
                            // A new row takes the dynamic configuration and the table's
                            // id_tabla_gral and id_tipo_gral before the inputs are copied in.
                            itemEditar.FijarConfiguracionDinamica(this.ConfiguracionUser);
                            //Asignar los valores de item Gral
                            itemEditar.id_tabla_gral = ((TablasGral)Entidad).id_tabla_gral;
                            itemEditar.id_tipo_gral = ((TablasGral)Entidad).id_tipo_gral;
                        }
                        //Asignar el valor a la entidad a usar
                        configTabla.RellenarEntidad(this.tbCaptura, ref itemEditar);

                        //Fijar los valores del itemGral
                        (EntidadEdicion as TablasGral).InsertarFila(itemEditar, filaEdicion);

                        EntidadEdicion = Entidad;

                    }
                    else
                    {
                        if (Entidad == null)//Intenar crear la entidad asignada
                        {
                            // With no loaded entity, the controller creates an empty one and its
                            // Dato is filled from the inputs.
                            Comun.EjecutarMetodoObj(_ctrl, "CrearEntidad");
                            Entidad = Comun.ObtenerValorPropiedad(_ctrl, "Dato");
                        }
                        configTabla.RellenarEntidad(this.tbCaptura, ref Entidad);
                    }
                    
                    // Both branches save through the controller's Insertar; a TablasGral is saved
                    // whole, with the edited row inside it.
                    Comun.EjecutarMetodoObj(_ctrl, "Insertar", Entidad,true);
                    EntidadEdicion = Entidad;
                    //Script de cerrar ventana accionar el evento para recargar la tabla generador con el campo new value pasado por parametro
                    Utilerias.ExecScript(this.Page, string.Format("window.parent.cambio_{0}=true;", id), "avisarCambio", true);
                        
                    Utilerias.ExecScript(this.Page, "CerrarVentana(true);", "cerrar", false);
                  
                }
                else
                {

                    // Shown when any validator in the group fails; the entity is left unchanged.
                    lblError.Text = "Hay campos no validos.";
                }

            }
            catch (Exception ex)
            {
                // A failed save keeps the window open with the message, and EntidadEdicion keeps
                // its earlier value.
                lblError.Text = "No se logro guardar los datos:" + Utilerias.getMsgError(ex);
            }
            
        }


    }
}
