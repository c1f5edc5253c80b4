/*
 * Builds a composite grid control that puts a title, a collapsible filter table, a button bar and
 * a GridView inside a conditional UpdatePanel. The constructor builds the child tree and wires its
 * handlers through CrearControles, CreateChildControls later gives the children IDs derived from
 * ID and ID_COMPONENTE, and the Load handler resets per-component data on a first request before
 * calling ConfigurarDatos. Filter, parameter, control and table data are kept in the user's
 * Session under a prefix plus ID_COMPONENTE, while EdoControl travels in control state across
 * postbacks. The permission properties combine an EstatusUI flag with either ConfiguracionUser
 * operations or AtributosEntidad operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.DynamicData;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using System.ComponentModel;
using Fenvimex.Clases;

namespace Delta_webControl.DynamicData
{
    [Designer(typeof(PlantillaDisenio))]
    [ToolboxData("<{0}:Delta_grid runat=\"server\" TipoDato=\"\" Titulo=\"\"></{0}:Delta_grid>"), ToolboxBitmap(typeof(DynamicControl))]
    public partial class Delta_grid : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        #region "Eventos"

        public event del_Grid_Eliminar Antes_Eliminar_Grid;
        public event del_Grid_Eliminar Despues_Eliminar_Grid;
        public event del_Grid_DataBound CreacionFila;
        public event del_Grid_SelectedIndexChanged SeleccionFila;
        #endregion

        #region "viewState Control"
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Without this registration the page never calls SaveControlState or LoadControlState
            // for this control, so EdoControl would be lost on every postback.
            this.Page.RegisterRequiresControlState(this);
        }

        /// <summary>
        /// Returns the base state and EdoControl as a Pair when the base has state, otherwise
        /// EdoControl alone; LoadControlState undoes exactly these two shapes.
        /// </summary>
        protected override object SaveControlState()
        {
            object baseState = base.SaveControlState();
            if (baseState != null)
            {
                return new Pair(baseState, EdoControl);
            }

            return EdoControl;
        }

        protected override void LoadControlState(object state)
        {
            if (state != null)
            {
                // A Pair means the base had state: First goes back to the base and Second is cast
                // back to StateDeltaGrid.
                var statePair = state as Pair;
                if (statePair != null)
                {
                    base.LoadControlState(statePair.First);
                    EdoControl = (StateDeltaGrid)statePair.Second;
                    return;
                }

                // A bare StateDeltaGrid matches the branch where the base state was null on save.
                if (state is StateDeltaGrid)
                {
                    EdoControl = (StateDeltaGrid)state;
                    return;
                }

                // Any other shape is handed unchanged to the base implementation and EdoControl
                // keeps its field initializer value.
                base.LoadControlState(state);

            }

        }
        #endregion

        #region Definición controles de el vista(UI)
        protected Literal ltPanelFiltro;
        /// <summary>
        /// Its text is set in CrearControles only when LicenciaValida is false, and that property
        /// returns true.
        /// </summary>
        protected Literal lbllicencia = new Literal() { ID = "lblLicencia" };
        protected Label lbltitulo = new Label() { ID = "lblTitulo", CssClass = "TituloModulo" };
        protected HiddenField HClaves = new HiddenField();
        protected UpdatePanel UpdatePanel1 = new UpdatePanel() { UpdateMode = UpdatePanelUpdateMode.Conditional };

        protected Label lblError = new Label() { ID = "lblError", CssClass = "error" };
        /// <summary>
        /// View state is off for the filter containers, so their contents have to be rebuilt on
        /// each request; CrearControles does that from the constructor.
        /// </summary>
        protected Panel pnlContenedorFiltro = new Panel() { ClientIDMode = ClientIDMode.Static, EnableViewState = false };
        protected Panel pnlFiltro = new Panel() { CssClass = "PanelFiltro", ClientIDMode = ClientIDMode.Static, EnableViewState = false }; // Control para mostrar el panel con el título del filtro.
        /// <summary>
        /// Unlike the panels around it, this hidden field keeps view state, and its static client
        /// ID lets client script find it by a fixed name.
        /// </summary>
        protected HiddenField HEstatusPanel = new HiddenField() { ClientIDMode = ClientIDMode.Static }; // Hidden para obtener el estatus del panel, mmiximizado o minimizado...
        protected Table tbFiltro = new Table() { ClientIDMode = ClientIDMode.Static, EnableViewState = false }; // Control para crear la estructura de la tabla que contendrá los filtros, el 
        protected Button btnAplicarFiltro = new Button() { Text = "Aplicar", OnClientClick = "pkMsgModal('Aplicando filtros....');" };
        protected Button btnLimpiaFiltro = new Button() { Text = "Limpiar", OnClientClick = "pkMsgModal('Quitando filtros....');" };


        protected Panel pnlBarra = new Panel() { ClientIDMode = ClientIDMode.Static };
        /// <summary>
        /// The default client script shows an alert and returns false, which stops the browser from
        /// posting back when the button is clicked.
        /// </summary>
        protected Button btnNuevo = new Button() { Text = "Nuevo", ID = "btnNuevo", OnClientClick = "alert('Grid no configurado'); return false;" };
        protected Button BtnImportarDatos = new Button() { Text = "Importar", ID = "btnImportarDatos" };
        protected Button btnEditarExcel = new Button() { Text = "Editar", ID = "btnEditarExcel" };
        protected GridView grdRegistros = new GridView() { ID = "grdRegistros", EmptyDataText = "No hay registros para mostrar.", ShowHeaderWhenEmpty = true };
        #endregion

        #region "Variables internas"
        protected HiddenField HEntidadMaster = new HiddenField();
        protected HiddenField HEntidadActual = new HiddenField();
        protected HiddenField HEdicion = new HiddenField();
        protected HiddenField HEliminar = new HiddenField();

        protected internal bool limpiarEntidades = true;
        /// <summary>
        /// Los estatus Indica lo que se puede hacer en el Grid, 1= consultar, 2= editar
        /// </summary>
        /// <remarks></remarks>
        StateDeltaGrid EdoControl = new StateDeltaGrid();

        protected string ruta_cargador;
        private Type _tipo_dato = null;
        protected Delta_grid _padre;
        protected int IdTipoGral;
        /// <summary>
        /// Field initializers like this one run again on every request, because ASP.NET creates a
        /// new control instance per request.
        /// </summary>
        protected Delta_webrender.FormatoGrid ctrlGrid = new Delta_webrender.FormatoGrid();
        private bool? _PermitirAgregar = null;
        #endregion

        public Delta_grid()
        {
            // Load is wired before the children are built, so Delta_grid_Load runs on every
            // request, whichever branch below is taken.
            this.Load += new EventHandler(this.Delta_grid_Load);
            // The process name is uppercased before the comparison; when it equals DEVENV the
            // child controls are left unbuilt and none of the handlers below get attached.
            if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpper() != "DEVENV")
            {
                CrearControles();
            }
        }

        #region "Internas"
        protected Hashtable camposFiltrosTb = new Hashtable();
        protected List<Delta_grid> ListaEnlaces = new List<Delta_grid>(); // Se agrega el 11 de Junio de 2013 3:25pm Para que pueda self reestablecer sus valores cuando se use en master

        /// <summary>
        /// Créa el grid con las columnas que debe tener a menos de que el programador la haya establecido en el dynamic generator.
        /// </summary>
        /// <remarks></remarks>
        protected override void CreateChildControls()
        {
            // A CSS class set by the page for selected rows is kept; the default class is applied
            // only when none is set.
            if (string.IsNullOrWhiteSpace(grdRegistros.SelectedRowStyle.CssClass))
            {
                grdRegistros.SelectedRowStyle.CssClass = "FilaGridSeleccionada";
            }

            // IDs are assigned here, not in the constructor, because the control's own ID is only
            // set after construction, so this.ID is not yet known there.
            pnlContenedorFiltro.ID = this.ID + "_ContenedorFiltro";
            tbFiltro.ID = this.ID + "_tbFiltro";
            btnLimpiaFiltro.ID = ID_COMPONENTE + "_btnLimpiarFiltro"; // Boton limpiar para que el usuario limpie los datos del filtro que acaba de seleccionar.
            btnAplicarFiltro.ID = ID_COMPONENTE + "_btnAplicarFiltro";
            HEstatusPanel.ID = ID_COMPONENTE + "_hEstatusFiltro";
            pnlFiltro.ID = ID_COMPONENTE + "_pnlFiltro";
            pnlBarra.ID = this.ID + "_pnlBarra";
            // Fills the {0} placeholder in the literal with ID_COMPONENTE, giving an element id of
            // the form titFiltro_ plus that value; after this the text holds no placeholder, so
            // running it again leaves the text as it is.
            ltPanelFiltro.Text = string.Format(ltPanelFiltro.Text, ID_COMPONENTE);
            btnAplicarFiltro.Attributes.Add("tag", "delta_grid");
            btnEditarExcel.Attributes.Add("tag", "delta_grid");
            BtnImportarDatos.Attributes.Add("tag", "delta_grid");
            btnLimpiaFiltro.Attributes.Add("tag", "delta_grid");
            btnNuevo.Attributes.Add("tag", "delta_grid");
        }

        protected void CrearControles()
        {
            try
            {
                // Gives null when the rutaCargador app setting is absent, and that null drives the
                // Excel button script below and the RutaEditor and RutaImportar properties.
                ruta_cargador = System.Configuration.ConfigurationManager.AppSettings.Get("rutaCargador");

                // Row 0 is meant for the filter controls and row 1 for the buttons; the button
                // cells below index Rows[1], so these two rows must be added first and in this
                // order.
                tbFiltro.Rows.Add(Delta_webrender.Dynamic.TablaUI.CrearFila(this.ID + "_fila_controles"));
                tbFiltro.Rows.Add(Delta_webrender.Dynamic.TablaUI.CrearFila(this.ID + "_fila_botones"));

                ltPanelFiltro = new Literal() { Text = "<div class='TituloPanelFiltro' id='titFiltro_{0}'>Filtro de datos</div>" };
                this.btnAplicarFiltro.Click += new System.EventHandler(this.btnFiltro_Click);
                this.btnLimpiaFiltro.Click += new System.EventHandler(this.btnLimpiaFiltro_Click);

                // Se paso de aqui, la asignacion de los control para que sean recreados en cada postback debido a que se pierden en el flujo de eventos. 
                tbFiltro.Rows[1].Cells.Add(Delta_webrender.Dynamic.TablaUI.CrearCelda(ID_COMPONENTE + "_celda_boton_aplicar", btnAplicarFiltro));
                tbFiltro.Rows[1].Cells.Add(Delta_webrender.Dynamic.TablaUI.CrearCelda(ID_COMPONENTE + "_celda_boton_limpiar", btnLimpiaFiltro));

                pnlFiltro.Controls.Add(HEstatusPanel);
                pnlFiltro.Controls.Add(tbFiltro);

                // LicenciaValida returns true here, so the warning text is not set.
                if ((!LicenciaValida))
                {
                    lbllicencia.Text = "<span style='color:red;;font-weight:bold'>Copia no registrada.</span>";
                }

                pnlBarra.Controls.Add(btnNuevo);
                pnlBarra.Controls.Add(BtnImportarDatos);

                pnlBarra.Controls.Add(btnEditarExcel);
                pnlBarra.Controls.Add(lbllicencia);
                pnlBarra.Controls.Add(grdRegistros);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(lblError);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(pnlContenedorFiltro);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(pnlBarra);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(HEdicion);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(HEliminar);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(HEntidadMaster);
                UpdatePanel1.ContentTemplateContainer.Controls.Add(HEntidadActual);

                // The trigger names btnNuevo by its ID, so a click on Nuevo refreshes only this
                // conditional UpdatePanel and not the whole page.
                AsyncPostBackTrigger btnNuevoTrigger = new AsyncPostBackTrigger();
                btnNuevoTrigger.ControlID = btnNuevo.ID;
                btnNuevoTrigger.EventName = "Click";
                UpdatePanel1.Triggers.Add(btnNuevoTrigger);
                this.Controls.Add(lbltitulo);
                this.Controls.Add(HClaves);
                this.Controls.Add(UpdatePanel1);
                // Eventos
                this.btnNuevo.Click += new EventHandler(this.btnNuevo_Click);
                this.grdRegistros.RowDataBound += new GridViewRowEventHandler(this.grdRegistros_RowDataBound);
                this.grdRegistros.RowDeleting += new GridViewDeleteEventHandler(this.grdRegistros_RowDeleting);
                this.grdRegistros.RowEditing += new GridViewEditEventHandler(this.Grid_RowEditing);
                this.grdRegistros.RowCancelingEdit += new GridViewCancelEditEventHandler(this.Grid_RowCancelingEdit);
                this.grdRegistros.RowUpdating += new GridViewUpdateEventHandler(this.Grid_RowUpdating);
                this.grdRegistros.SelectedIndexChanged += new EventHandler(this.grdRegistros_SelectedIndexChanged);
                this.grdRegistros.PageIndexChanging += new GridViewPageEventHandler(this.grdRegistros_PageIndexChanging);

                // With no loader path the Excel button only shows an alert and returns false, so
                // no postback reaches btnEditarExcel_Click.
                if (ruta_cargador != null)
                {
                    btnEditarExcel.OnClientClick = "pkMsgModal('Generando el archivo EXCEL, espere un momento porfavor....');";
                }
                else
                {
                    btnEditarExcel.OnClientClick = "alert('Debe configurar la ruta del exportador EXCEL.'); return false;";
                }
                btnEditarExcel.Click += new EventHandler(this.btnEditarExcel_Click);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace, ex);
            }
        }
        #endregion

        #region "Eventos del control"
        protected void Delta_grid_Load(object sender, EventArgs e)
        {
            // Each request builds a new instance that reads the raw setting again, so the
            // replacement of the leading application-root marker by the value of
            // Utilerias.ObtenerHttpServer happens at most once per request.
            if (ruta_cargador != null)
            {
                ruta_cargador = ruta_cargador.Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(this.Page));
            }

            // On a first visit every Session entry for this component is removed, so data left by
            // an earlier visit to the page in the same session does not carry over.
            if ((this.Page != null) && !this.Page.IsPostBack) // Si el control aun no se Postea o la página aún es primera vez, reseteará la entidad y mostrará el filtro limpio.
            {
                // Si la entidad es distinta a nula, entonces limpio solo el control de filtro.
                this.DatoFiltroPanel = null;
                this.DatoFiltro = null; //Limpia el control para que pueda hacer algo con los filtros,
                this.ControlDato = null;
                this.TablaControles = null;

                ListaCtrl = null;

                this.ParametrosDef = null; // Aqui se mandan por default, los parámetros que se usarán como default cuando el formulario desarrollador los ejecute. 
                // When limpiarEntidades is false, EntidadActual and EntidadMaster survive the
                // reset and only the filter and control data are cleared.
                if ((limpiarEntidades == true))
                {
                    this.EntidadActual = null;
                    this.EntidadMaster = null;
                }
            }

            // Runs on every request, postbacks included, after any reset above.
            ConfigurarDatos(false);

            // The title from the user configuration replaces the label text only when web
            // configuration is on and the title is not blank.
            var configWeb = ((ConfiguracionUser != null) && ConfiguracionUser.configuracion_web);
            if (configWeb && (!string.IsNullOrWhiteSpace(ConfiguracionUser.titulo)))
            {
                lbltitulo.Text = ConfiguracionUser.titulo;
            }
        }

        #endregion

        #region "Methods internos"
        protected internal bool LicenciaValida
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Propiedad que permitirá obtener el valor de la cache, para ver si hay valores en la cache y para setear valores en en el cache para los parametros Seleccionados.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        protected internal IDictionary<string, object> ParametrosDef
        {
            // Entries live in the user's session under a key made of a prefix plus ID_COMPONENTE.
            // Every request of that user that builds the same key reads and writes the same entry.
            // Setting null removes the entry.
            get
            {
                if ((this.Page.Session["DDG_ParametrosDef" + ID_COMPONENTE]) != null)
                    return ((System.Collections.Generic.IDictionary<string, object>)(this.Page.Session["DDG_ParametrosDef" + ID_COMPONENTE]));
                else
                    return null;
            }
            set
            {
                if ((value == null))
                {
                    this.Page.Session.Remove("DDG_ParametrosDef" + ID_COMPONENTE);
                }
                else
                {
                    if ((this.Page.Session["DDG_ParametrosDef" + ID_COMPONENTE] == null))
                        this.Page.Session["DDG_ParametrosDef" + ID_COMPONENTE] = value;
                    else
                        this.Page.Session["DDG_ParametrosDef" + ID_COMPONENTE] = value;
                }
            }
        }

        /// <summary>
        /// The getter recreates EdoControl when it is null, for example after control state gave
        /// back a null Second, so readers always get a Hashtable holder.
        /// </summary>
        protected internal Hashtable EstatusUI
        {
            get
            {
                if ((EdoControl == null))
                    EdoControl = new StateDeltaGrid();

                return EdoControl.EstatusUI;
            }
            set
            {
                EdoControl.EstatusUI = value;
            }
        }

        /// <summary>
        /// Lazily builds a Delta_control.Base.ControlBase closed over _tipo_dato, loads its user
        /// configuration and caches it in Session, so later reads in the same session reuse that
        /// instance until it is set to null.
        /// </summary>
        protected internal dynamic ControlDato
        {
            get
            {
                if (this.Page != null)
                {
                    dynamic _CtrlDato = this.Page.Session["control" + ID_COMPONENTE];
                    if ((_CtrlDato == null))
                    {
                        _CtrlDato = Fenvimex.Clases.Comun.CrearInstanciaGenerico(typeof(Delta_control.Base.ControlBase<>), new Type[] { _tipo_dato });
                        // A positive IdTipoGral is passed on; zero or a negative value is sent as
                        // null.
                        _CtrlDato.CargarConfiguracionUser(null, IdTipoGral > 0 ? IdTipoGral : (int?)null);
                        // Copies the user configuration into EdoControl, so it also travels in
                        // control state alongside the cached control.
                        EdoControl.DatosConfiguracionDinamica = ((Delta_entidad.EntidadesControl.Cat_tipo_gral)(_CtrlDato.InformacionUsers));
                        this.Page.Session["control" + ID_COMPONENTE] = _CtrlDato;
                    }

                    return _CtrlDato;
                }

                // Without a Page there is no Session, so null is returned and nothing is created.
                return null;
            }
            set
            {
                if ((value == null))
                    this.Page.Session.Remove("control" + ID_COMPONENTE);
                else
                    this.Page.Session["control" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Returns the loader path plus a url query value holding the encrypted editor form name,
        /// or null when no loader path is configured.
        /// </summary>
        protected string RutaEditor
        {
            get
            {
                if ((ruta_cargador == null))
                {
                    return null;
                }
                else
                {
                    return ruta_cargador + "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmEditorItem", ConfigProy.claveKey);
                }
            }
        }
        /// <summary>
        /// Works like RutaEditor but encrypts the import form name instead.
        /// </summary>
        protected string RutaImportar
        {
            get
            {
                if ((ruta_cargador == null))
                {
                    return null;
                }
                else
                {
                    return ruta_cargador + "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmImportarExcel", ConfigProy.claveKey);
                }
            }
        }
        protected internal Delta_entidad.Base.TipoBase DatoFiltro
        {
            get
            {
                if ((this.Page.Session["DDG_DatoFiltro" + ID_COMPONENTE]) != null)
                    return ((Delta_entidad.Base.TipoBase)(this.Page.Session["DDG_DatoFiltro" + ID_COMPONENTE]));
                else
                    return null;
            }
            set
            {
                if ((value == null))
                {
                    this.Page.Session.Remove("DDG_DatoFiltro" + ID_COMPONENTE);
                }
                else
                {
                    if ((this.Page.Session["DDG_DatoFiltro" + ID_COMPONENTE] == null))
                        this.Page.Session["DDG_DatoFiltro" + ID_COMPONENTE] = value;
                    else
                        this.Page.Session["DDG_DatoFiltro" + ID_COMPONENTE] = value;
                }
            }
        }


        /// <summary>
        /// True only when the page exists, a user configuration is loaded and that configuration
        /// enables web settings.
        /// </summary>
        protected internal bool AplicarConfiguracionWEB
        {
            get
            {
                return ((this.Page != null) && (ConfiguracionUser != null) && (ConfiguracionUser.configuracion_web));
            }
        }

        /// <summary>
        /// Editing first needs the EDITAR entry of EstatusUI to pass DefinicionEstatusUI; then,
        /// without web configuration, the entity attribute operations decide, otherwise the user's
        /// operations must include one whose id_operacion equals the EDITAR value as an int.
        /// </summary>
        protected internal bool EdicionMem
        {
            get
            {
                var configWeb = this.AplicarConfiguracionWEB;
                // A false result here short-circuits to false before either operation list is
                // consulted.
                if (Utilerias.DefinicionEstatusUI(EstatusUI[Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.EDITAR]))
                {
                    if (!configWeb)
                        return AtributosEntidad.operaciones.Contains(Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.EDITAR);

                    return ((ConfiguracionUser.operaciones).Exists(op => op.id_operacion == (int)Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.EDITAR));
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Unlike EdicionMem, this checks for web configuration before the FILTRAR entry of
        /// EstatusUI, but both paths still need that entry to pass DefinicionEstatusUI.
        /// </summary>
        protected internal bool PermitirFiltros
        {
            get
            {
                if ((ConfiguracionUser != null) && ConfiguracionUser.configuracion_web)
                {
                    if (Utilerias.DefinicionEstatusUI(EstatusUI[Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.FILTRAR]))
                    {
                        return ((ConfiguracionUser.operaciones).Exists(op => op.id_operacion == (int)Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.FILTRAR));
                    }
                    else
                        return false;
                }
                else
                {
                    // Without web configuration, filtering needs both the EstatusUI flag and
                    // FILTRAR in the entity attribute operations.
                    return Utilerias.DefinicionEstatusUI(EstatusUI[Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.FILTRAR]) && AtributosEntidad.operaciones.Contains(Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.FILTRAR);
                }
            }
        }
        /// <summary>
        /// Same rule as EdicionMem for ELIMINAR, except that web configuration here is judged from
        /// ConfiguracionUser alone, without the Page check in AplicarConfiguracionWEB.
        /// </summary>
        protected internal bool EliminarMem
        {
            get
            {
                var configWEB = ((ConfiguracionUser != null) && ConfiguracionUser.configuracion_web);
                if (Utilerias.DefinicionEstatusUI(EstatusUI[Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.ELIMINAR]))
                {
                    if (!configWEB)
                        return AtributosEntidad.operaciones.Contains(Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.ELIMINAR);

                    return ((ConfiguracionUser.operaciones).Exists(op => op.id_operacion == (int)Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.ELIMINAR));
                }
                else
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Holds the filter table description in Session under its own prefix plus ID_COMPONENTE;
        /// setting null removes the entry, as the first-request reset in Delta_grid_Load does.
        /// </summary>
        protected internal Delta_webrender.Dynamic.TablaUI TablaControles
        {
            get
            {
                if ((this.Page.Session["DDG_DatoTablaUI" + ID_COMPONENTE]) != null)
                    return ((Delta_webrender.Dynamic.TablaUI)(this.Page.Session["DDG_DatoTablaUI" + ID_COMPONENTE]));
                else
                    return null;
            }
            set
            {
                if ((value == null))
                {
                    this.Page.Session.Remove("DDG_DatoTablaUI" + ID_COMPONENTE);
                }
                else
                {
                    if ((this.Page.Session["DDG_DatoTablaUI" + ID_COMPONENTE] == null))
                        this.Page.Session["DDG_DatoTablaUI" + ID_COMPONENTE] = value;
                    else
                        this.Page.Session["DDG_DatoTablaUI" + ID_COMPONENTE] = value;
                }
            }
        }

        #endregion
    }
}
