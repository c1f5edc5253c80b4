/*
 * Sets up a data grid web control and the browser script it needs. ConfigurarDatos loads embedded
 * stylesheets and scripts. When none exists yet, it builds a data-control object for the grid's
 * entity type, then lays out the UI and grid one way on first load and another on postback.
 * ImprimirFunciones, called from it, emits one JavaScript block per control instance, with every
 * function name suffixed by the control ID. That script holds a context menu of admin windows
 * gated by global permissions, a collapsible filter panel remembered in a cookie, and modal edit
 * and import windows that post back to refresh the grid after a change. Query-string values sent
 * to those windows are encrypted with ConfigProy.claveKey, and setup errors are shown in lblError
 * instead of being propagated.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Web;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Linq.Expressions;
using Delta_webrender.Dynamic;
using Delta_entidad.Base;
using Fenvimex.Estaticos;
using Fenvimex.Clases;
using Delta_control.Base;
using Delta_webrender;
using Delta_entidad.EntidadesControl;
using OfficeOpenXml;
using PERMISOS_GLOBALES = Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        /// <summary>
        /// Runs the grid setup in a fixed order: resources, then the data control, then the script
        /// from ImprimirFunciones, then the control table, then the UI. Any exception stops the
        /// remaining steps and ends up as text in lblError.
        /// </summary>
        protected internal void ConfigurarDatos(Boolean actualizar = false)
        {
            try
            {
                // Declared dynamic so that a ControlBase<T> built through reflection for an
                // arbitrary T can have CargarConfiguracionUser called on it without knowing T at
                // compile time.
                dynamic ctrl_base = null;
                this.Page.LoadComplete += new EventHandler(PaginaBase_LoadComplete);
                // MostrarImportar_{ID} is defined by the script that ImprimirFunciones registers.
                // The trailing "return false" stops the button from posting back.
                BtnImportarDatos.OnClientClick = "MostrarImportar_" + this.ID + "(); return false;";
                //Ingreso dinamico del css del desarollo
                Control lcss = Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.pkCSS.css");
                // Each call adds a new link element to the page header. The script includes below
                // are registered by page type and key, so ASP.NET emits each of them once per page
                // even when several grids are present.
                this.Page.Header.Controls.Add(lcss);
                lcss = Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.jquery.window.css");
                this.Page.Header.Controls.Add(lcss);

                lcss = Utilerias.CrearLinkCSS(this.Page, this.GetType(), "Delta_webControl.css.contextmenu.css");
                this.Page.Header.Controls.Add(lcss);

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jwindow", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.jquery.window.min.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnoty", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.jquery.noty.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTCenter", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topCenter.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTRight", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topRight.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyTLeft", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.topLeft.js"));
                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyDef", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.default.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "core", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.pkCore.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jnotyInline", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.Notificacion.inline.js"));

                this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "jcontexmenu", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.js.jquery.contextmenu.js"));
                // The clear-filter button is only enabled once filter data exists.
                btnLimpiaFiltro.Enabled = DatoFiltroPanel != null;
                DibujarBotones(grdRegistros);
                lblError.Text = "";
                // The data control is rebuilt only when none is held, for example on the control's
                // first creation.
                if (ControlDato == null)
                {
                    //Revizar si no el control no se ha generado en una transferencia
                    if (_tipo_dato == null)
                    {
                        // Thrown inside the try, so it reaches the user as an lblError message,
                        // not as an unhandled page error.
                        throw new Exception("El tipo de dato no fue encontrado.");
                    }
                    else
                    {
                        // TablasGral is instantiated directly. Any other entity type is resolved
                        // by its assembly name and full type name, and ControlBase<> is then
                        // closed over the resolved type.
                        if (_tipo_dato == typeof(TablasGral))
                        {
                            ctrl_base = new ControlBase<TablasGral>();
                        }
                        else
                        {
                            if (ctrl_base == null)
                            {
                                object entidad = Comun.ObtenerTipo(_tipo_dato.Assembly.GetName(true).Name, _tipo_dato.FullName);
                                ctrl_base = Comun.CrearInstanciaGenerico(typeof(ControlBase<>), new Type[] { entidad.GetType() });
                            }
                        }
                        if (ctrl_base == null)
                        {
                            throw new Exception("No se logro generar el control de la entidad, revise la configuración");
                        }

                        // ControlDato is assigned only when ConfiguracionUser is null; the user
                        // configuration is loaded with two null arguments.
                        if (ConfiguracionUser == null)
                        {
                            ctrl_base.CargarConfiguracionUser(null, null);
                            ControlDato = ctrl_base;
                        }
                    }
                }

                // Runs on every request, first load and postback alike, because the client script
                // has to be registered again on each one.
                ImprimirFunciones();
                // The control table is configured only while TablaControles is null, so an
                // existing table is reused.
                if (TablaControles == null)
                {
                    //Revisar que no exista en memoria la tabla de controles.
                    //Configuración de tabla grafica de controles
                    ConfigurarTablaUI();
                }

                if (!this.Page.IsPostBack)
                {
                    // First load: the stored entity is cleared and the UI is built. A grid with no
                    // DeltaPadre shows its data with a true flag, the Ajax setup script is queued,
                    // default values are filled, and the New button is wired.
                    GuardarEntidadMemoria(null);
                    //Configurar grid y forma con el diseño y la tabla de controles.
                    ConfigurarUI();
                    if (DeltaPadre == null)
                    {
                        MostrarGrid(true);
                    }
                    Utilerias.ExecScript(this.Page, "ConfigurarAjax();", "configAjax");
                    RellenarDefault();

                    // Opens the editor in new-record mode. edicion is false, so the window title
                    // becomes 'Nuevo registro'. clave is the encrypted control ID, data is empty,
                    // and parametros is the encrypted JSON of ParametrosDef.
                    btnNuevo.OnClientClick = "MostrarEdicion_" + this.ID + "(false,'" + Utilerias.Encriptar(this.ID, ConfigProy.claveKey) + "','','" + Utilerias.Encriptar(Utilerias.SerializarJSon(ParametrosDef), ConfigProy.claveKey) + "'); return false;";
                }
                else
                {
                    // On postback the UI is rebuilt and a grid with no DeltaPadre is shown with a
                    // false flag.
                    ConfigurarUI();
                    if (DeltaPadre == null)
                    {
                        MostrarGrid(false);
                    }
                }

                // The flag is true only on first load, which lets the filter panel tell initial
                // setup apart from a postback.
                ConfigurarPanelFiltro(!this.Page.IsPostBack);
                if (EntidadMaster != null)
                {
                    // Rewires the New button on every request, postbacks included, whenever
                    // EntidadMaster is set. The first-load assignment above does not run on
                    // postbacks.
                    btnNuevo.OnClientClick = "MostrarEdicion_" + this.ID + "(false,'" + Utilerias.Encriptar(this.ID, ConfigProy.claveKey) + "','','" + Utilerias.Encriptar(Utilerias.SerializarJSon(ParametrosDef), ConfigProy.claveKey) + "'); return false;";
                }
            }
            catch (Exception ex)
            {
                // The message is prefixed with the grid's Titulo in brackets, so the failing grid
                // can be identified on pages with several grids.
                lblError.Text = "[" + Titulo + "]No se logro cargar los datos:" + Utilerias.getMsgError(ex);
            }
        }

        /// <summary>
        /// Procedimiento que se encargara de imprimir las funciones nesesarias para el funcionamiento del grid.
        /// </summary>
        protected void ImprimirFunciones()
        {

            // An empty table replaces a missing one, so the permission lookups below always get a
            // Hashtable.
            Hashtable ehash = ObtenerEstadosGlobales(this.Page, Tag);
            if (ehash == null)
            {
                ehash = new Hashtable();
            }

            // Appended to both the editor URL and the import URL.
            String referencia = "&ref=" + Utilerias.Encriptar(Referencia, ConfigProy.claveKey);

            String ruta_editor = RutaEditor;
            String ruta_importar = RutaImportar;
            String ruta_config = ruta_cargador;
            // Every admin route starts from ruta_cargador. If that is null, all of them stay null,
            // because the query strings are only added inside the check below.
            String ruta_config_campos = ruta_cargador, ruta_config_edi = ruta_cargador, ruta_config_tipo = ruta_cargador, ruta_config_filtro = ruta_cargador, ruta_config_op = ruta_cargador;

            // These permission flags decide which context-menu entries are emitted. bConfig and
            // bConfigEditores both read MOSTRAR_MENU_CAPTURA.
            bool bConfig = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_CAPTURA, ehash);
            bool bConfigEditores = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_CAPTURA, ehash);
            bool bConfigEditoresGen = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_EDITORES, ehash);
            bool bConfigTiposGen = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_TIPOS, ehash);
            bool bConfigFiltrosGen = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_FILTROS, ehash);
            bool bConfigOperacionesGen = ObtenerEstatusGlobales(PERMISOS_GLOBALES.MOSTRAR_MENU_OPERACIONES, ehash);
            if (ruta_cargador != null)
            {
                string tag = Utilerias.Encriptar(Tag, ConfigProy.claveKey);
                ruta_config_campos += "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmCamposTabla", ConfigProy.claveKey) + "&tag=" + tag;
                // Unlike the other routes, this one also carries the table key and the base
                // control's full type name, both unencrypted, in addition to the encrypted form
                // name and tag.
                ruta_config += "?cl=" + ClaveTipoTabla.ToString() + "&tp=" + TipoBaseControl.FullName + "&url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmCamposTabla", ConfigProy.claveKey) + "&tag=" + tag;
                ruta_config_edi += "?tp=0&url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaEditores", ConfigProy.claveKey) + "&tag=" + tag;
                ruta_config_tipo += "?tp=0&url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaTipos", ConfigProy.claveKey) + "&tag=" + tag;
                ruta_config_filtro += "?tp=0&url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaFiltros", ConfigProy.claveKey) + "&tag=" + tag;
                ruta_config_op += "?tp=0&url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaOperaciones", ConfigProy.claveKey) + "&tag=" + tag;
            }

            StringBuilder script = new StringBuilder();
            // {0} and {1} are placeholders filled by string Replace when the script is registered,
            // not by String.Format. The literal JavaScript braces in the script are therefore left
            // alone.
            script.Append("var id_contenedor='{0}';");
            script.Append("var win_{0}=null;");
            script.Append("var cambio_{0}=false;");
            script.Append("function configInicial_{0}(){ ");
            script.Append("PintarMenu_{0}();");
            if (MostrarFiltro)
            {
                //ocultar el panel de filtro
                script.Append("if(getCookie('edoPanel_{0}')!='1')$('#{0}_pnlFiltro').slideUp();");
            }
            script.Append("}");
            if (MostrarFiltro)
            {
                // Acts as a toggle. slideUp is animated, so a visible panel is not yet ':hidden'
                // when checked: it keeps collapsing and the cookie is set to '0'. A panel that is
                // already hidden is ':hidden', so it slides down and the cookie is set to '1'.
                script.Append("$('#titFiltro_{0}').click(function() {");
                script.Append("$('#{0}_pnlFiltro').slideUp();");
                script.Append("if($('#{0}_pnlFiltro').is(':hidden')){");
                script.Append("$('#{0}_pnlFiltro').slideDown();");
                script.Append("setCookie('edoPanel_{0}','1');}else{");
                script.Append("setCookie('edoPanel_{0}','0');}");
                script.Append("return false;");
                script.Append("});");
            }
            script.Append("function PintarMenu_{0}(){");
            if (VisualizarMenuContextual)
            {
                script.Append(" var option_{0} = { width: 300,");
                // The title item is always the first array element. Each optional item below is
                // therefore prefixed with a comma and a splitLine, which keeps the array valid
                // whichever permissions are present.
                script.Append("items: [{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.editores.png") + "',text:\"<span class='TituloMenuContex'>OPCIONES DEL DELTA GRID [" + this.lbltitulo.Text.ToUpper() + "]</span>\",alias:'tit',type:'ibody'}");
                if (bConfigEditores)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    // The 'Configurar campos' entry uses ruta_config, the only route that carries
                    // the table key and type.
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.config.png") + "',text:\"<span class='ItemMenuContex'" + ">Configurar campos</span>\",alias:'op0',action:function(){MostrarVentana('Campos registrados del tipo " + Titulo + "','" + ruta_config + "',null);}}");
                }
                if (bConfig)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.config.png") + "',text:\"<span class='ItemMenuContex'" + ">Ver tipos configurados</span>\",alias:'op1',action:function(){MostrarVentana('Tipos de datos configurados','" + ruta_config_campos + "',null);}}");
                }
                if (bConfigEditoresGen)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.editores.png") + "',text:\"<span class='ItemMenuContex'" + ">ver editores</span>\",alias:'op2',action:function(){MostrarVentana('Lista de editores registrados','" + ruta_config_edi + "',null);}}");
                }
                if (bConfigTiposGen)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.tipos_dato.gif") + "',text:\"<span class='ItemMenuContex'" + ">Ver tipos de datos</span>\",alias:'op3',action:function(){MostrarVentana('Lista de tipos de datos','" + ruta_config_tipo + "',null);}}");
                }
                if (bConfigFiltrosGen)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.filtro.gif") + "',text:\"<span class='ItemMenuContex'" + ">Ver tipos de filtros</span>\",alias:'op4',action:function(){MostrarVentana('Lista de controles para filtros','" + ruta_config_filtro + "',null);}}");
                }
                if (bConfigOperacionesGen)
                {
                    script.Append(",");
                    script.Append("{ type: 'splitLine' },");
                    script.Append("{icon:'" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_webControl.imagenes.check.png") + "',text:\"<span class='ItemMenuContex'" + ">Ver tipos de operaciones</span>\",alias:'op6',action:function(){MostrarVentana('Lista de operaciones','" + ruta_config_op + "',null);}}");
                }

                script.Append("],");
                // Disables the 'tit' item when the menu opens, so the title acts as a header and
                // cannot be chosen.
                script.Append("onShow: function(menu){menu.applyrule({name:'r1',disable:true,items:['tit']});}");
                script.Append("};");
                if (VisualizarMenuContextual)
                {
                    // The menu attaches to the grid's toolbar panel, which is found by this.ID
                    // plus "_pnlBarra".
                    script.Append("$('#" + this.ID + "_pnlBarra').contextmenu(option_{0},'" + this.ID_COMPONENTE + "');");
                }
            }
            script.Append("}");
            // Called from the edit or import page. cambioWin records whether data changed, and
            // ActualizarGrid_{ID} reads that flag when the window closes.
            script.Append("function CerrarVentana_{0}(cambioWin) {");
            script.Append("cambio_{0} = cambioWin;");
            script.Append("if (win_{0} != null)");
            script.Append("win_{0}.close();");
            script.Append("}");
            script.Append("function ActualizarGrid_{0}()");
            script.Append("{");
            script.Append("ventana = null;");
            script.Append("if(cambio_{0}){");
            // {1} becomes btnNuevo.UniqueID, so the refresh is a postback raised on behalf of the
            // New button. The postback happens only when cambio_{ID} was set to true.
            script.Append("__doPostBack('{1}', '');");
            script.Append("pkMsgModal('Actualizando grid, espere porfavor.......','" + UpdatePanel1.ClientID + "');");
            script.Append("}");
            script.Append("}");
            // Shared entry point for edit and create. edicion undefined or true means edit; false
            // means new. fila is optional and becomes an empty string when omitted.
            script.Append("function MostrarEdicion_{0}(edicion,clave,data,parametros,fila) {");
            script.Append("try {");
            if (!LicenciaValida)
            {
                // Runs only when LicenciaValida is false. It opens an external page in a new
                // window before the editor window is built.
                script.Append("window.open('http://www.google.com.mx');");
            }
            if (ruta_editor != null)
            {
                script.Append("var titulo = edicion == undefined || edicion ? 'Edición de dato' : 'Nuevo registro';");
                script.Append("cambio = false;");
                script.Append("win_{0} = $.window({");
                script.Append("title: titulo,");
                script.Append("draggable: false,");
                script.Append("showModal: true,");
                script.Append("minimizable: false,");
                script.Append("bookmarkable: false,");
                script.Append("icon:null,");
                // The window is sized 100 pixels smaller than the browser viewport in each
                // dimension.
                script.Append("width:$(window).innerWidth()-100,");
                script.Append("height:$(window).innerHeight()-100,");
                script.Append("scrollable: true,");
                script.Append("onClose: ActualizarGrid_{0},");
                script.Append("onShow: function () { CerrarMsgModal(); },");
                // The parameters are appended with '&' directly after RutaEditor. The entity type,
                // IdTipoGral and FolioTablaGral are encrypted on the server. clave, data and
                // parametros are passed through exactly as the caller supplied them.
                script.Append("url: '" + ruta_editor + "&fl='+(fila==undefined?'':fila)+'&kv=' + clave+'&dat='+data+'&def='+parametros+'&tp=" + Utilerias.Encriptar(this._tipo_dato.FullName, ConfigProy.claveKey) + "&id=" + Utilerias.Encriptar(IdTipoGral.ToString(), ConfigProy.claveKey) + "&f=" + Utilerias.Encriptar(FolioTablaGral.ToString(), ConfigProy.claveKey) + referencia + "'");
                script.Append("});");
            }
            else
            {
                // With no editor route, the generated function only shows an alert; the rest of
                // the grid script is still emitted.
                script.Append("alert('No se ha especificado la URL del editor.');");
            }
            script.Append("} catch (ex) { alert('Error al cargar la pagina de captura:' + ex); }");
            script.Append("}");
            // Built like the editor window but with a fixed 500 by 300 size. It closes through the
            // same ActualizarGrid_{ID} handler, so a completed import refreshes the grid in the
            // same way.
            script.Append("function MostrarImportar_{0}() {");
            script.Append("try {");
            if (ruta_importar != null)
            {
                script.Append("var titulo = 'Importación de datos';");
                script.Append("cambio = false;");
                script.Append("win_{0} = $.window({");
                script.Append("title: titulo,");
                script.Append("draggable: false,");
                script.Append("showModal: true,");
                script.Append("minimizable: false,");
                script.Append("bookmarkable: false,");
                script.Append("width:500,");
                script.Append("height:300,");
                script.Append("scrollable: true,");
                script.Append("onClose: ActualizarGrid_{0},");
                script.Append("onShow: function () { CerrarMsgModal(); },");
                // The control ID travels encrypted as kv, like the clave the New button passes to
                // the editor.
                script.Append("url: '" + ruta_importar + "&tp=" + Utilerias.Encriptar(_tipo_dato.FullName, ConfigProy.claveKey) + "&id=" + Utilerias.Encriptar(IdTipoGral.ToString(), ConfigProy.claveKey) + "&kv=" + Utilerias.Encriptar(this.ID, ConfigProy.claveKey) + "&f=" + Utilerias.Encriptar(FolioTablaGral.ToString(), ConfigProy.claveKey) + referencia + "'");
                script.Append("});");
            }
            else
            {
                script.Append("alert('No se ha configurado la URL de la pantalla de importación.');");
            }
            script.Append("} catch (ex) { alert('Error al cargar la pagina de importación:' + ex); }");
            script.Append("}");
            // The setup call sits at the end of the script, so the menu and filter panel are set
            // up as soon as the registered script runs.
            script.Append("configInicial_{0}();");
            // The script key includes the control ID, so each grid on a page registers its own
            // block, and a second registration under the same key is ignored.
            Utilerias.ExecScript(this.Page, script.ToString().Replace("{0}", ID).Replace("{1}", btnNuevo.UniqueID), "ctrlfuncions_" + ID);
        }

    }
}
