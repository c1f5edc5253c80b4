using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using Delta_entidad.Base;
using Fenvimex.Clases;
using Delta_entidad;
using Delta_webrender;
using System.Drawing.Design;
using Delta_entidad.Atributos;
using Delta_entidad.EntidadesControl;
using Fenvimex.Estaticos;

namespace Delta_webControl.DynamicData
{
    /// <summary>
    /// Componente que representa la forma de visualizar un catalogo de entidades en forma de grid, siendo posible realizar acciones
    /// como la inserción, eliminación o modificación de registros de la tabla relacionada a la entidad indicada, incluso es posible
    /// relacionar un catalogo a otro para crear un arbol de datos relacionados, para lograr esto será necesario relacionar el catalogo de
    /// arriba mediante la propiedad DeltaPadre para que de esta forma al seleccionar un registro en el catalogo superior este pueda representar los
    /// registros que contiene en el catalogo hijo. Este componente funciona de una manera universal, ya que la forma en la que representara 
    /// la información está definida por la estructura de la clase de entidad ya que esta contendrá una serie de atributos que definen las 
    /// propiedades necesarias para que el componente genere la interfaz de usuario mediante el uso del componente Delta_webControl.WebControl.DeltaDatoTablaControl 
    /// responsable de dibujar un control adecuado para la captura y modificación de los distintos tipos de datos siendo válidos la totalidad de los valores
    /// numéricos (byte,short,int,int32,int64,etc..) , string, bool y duble. De igual forma soporta globalización mediante un archivo de 
    /// recursos, ya que para asignar el titulo de las columnas o del encabezado del panel de entrada de datos utiliza la etiqueta del atributo aplicado a la 
    /// propiedad de la entidad relacionada con el componente.
    /// </summary>
    public partial class Delta_grid : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        internal Delta_entidad.Base.TipoBase DatoFiltroPanel
        {
            get
            {
                // The filter entity is kept in the user's session under a key made of the control
                // ID, so each user has the filter of his own grid.
                if (Page.Session["DDG_DatoFiltroPanel" + ID_COMPONENTE] == null)
                    return null;
                return (Delta_entidad.Base.TipoBase)Page.Session["DDG_DatoFiltroPanel" + ID_COMPONENTE];
            }
            set {
                if (value == null)
                {
                    // Assigning null removes the session entry instead of storing null; the getter
                    // then returns null.
                    Page.Session.Remove("DDG_DatoFiltroPanel" + ID_COMPONENTE);
                    return;
                }
                Page.Session["DDG_DatoFiltroPanel" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Obtiene un valor de verdad que indica si el componente esta realizando la carga de una información dinamica
        /// es decir que la tabla de datos no ha sido creada previamente en forma de entidad, por lo general esto se presenta
        /// cuando se utilizan los componentes de configuración de usuarios y de asignación de catalogos creados por los
        /// usuarios.
        /// </summary>
        protected internal Boolean EsDinamico
        {
            get
            {
                if (this.ViewState["DDG_Dinamico" + ID_COMPONENTE] == null)
                    return false;
                return (Boolean)this.ViewState["DDG_Dinamico" + ID_COMPONENTE];
            }
            set
            {
                this.ViewState["DDG_Dinamico" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Representa un valor que nos indica si la entidad que utilizara el componente es el equivalente a una consulta
        /// de base de datos.
        /// </summary>
        protected Boolean EsConsulta
        {
            get
            {
                // This is true only when the type is exactly Tabla_consulta; derived types do not
                // count. The type comes from ControlDato when one exists, otherwise from TipoDato.
                return (TipoBaseControl != null) && typeof(Delta_entidad.EntidadesControl.Tabla_consulta) == TipoBaseControl;
            }
        }

        /// <summary>
        /// Obtiene los atributos del tipo de la entidad
        /// </summary>
        protected Delta_entidad.Atributos.AttEntidad AtributosEntidad
        {
            get
            {
                // When the type has no AttEntidad attribute, a default instance is built. Callers
                // therefore never receive null.
                Delta_entidad.Atributos.AttEntidad att = Comun.ObtenerAtributoEntidad<AttEntidad>(_tipo_dato);
                if (att != null)
                    return att;
                return new AttEntidad(null, null, false, 0, true, true);
            }
        }

        /// <summary>
        /// Representa la configuración del usuario
        /// </summary>
        protected internal Delta_entidad.EntidadesControl.Cat_tipo_gral ConfiguracionUser
        {
            get
            {
                if (this.EdoControl != null)
                {
                    return this.EdoControl.DatosConfiguracionDinamica;
                }
                return null;
            }
        }

#region Propiedades
        /*
            ************************
            ******PROPIEDADES*******
            ************************
        */
        /// <summary>
        /// Obtiene la tabla gridview que representa la forma de visualizar la información
        /// </summary>
        public GridView TablaDatos
        {
            get { return grdRegistros; }
        }
        /// <summary>
        /// Obtiene el identificador único el componente
        /// </summary>
        public string ID_COMPONENTE
        {
            get { return this.ID; }
        }
        /// <summary>
        /// Obtiene o establece la entidad con la cual se genera el componente (la entidad actual en la interfaz de usuario)
        /// </summary>
        public Delta_entidad.Base.TipoBase EntidadActual
        {
            get
            {
                if (this.ViewState["DDG_EntidadActualSel" + ID_COMPONENTE] == null)
                    return null;
                return (Delta_entidad.Base.TipoBase)this.ViewState["DDG_EntidadActualSel" + ID_COMPONENTE];
            }
            set
            {
                if (value == null)
                {
                    this.ViewState.Remove("DDG_EntidadActualSel" + ID_COMPONENTE);
                    return;
                }
                this.ViewState["DDG_EntidadActualSel" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Obtiene el tipo de entidad que manejara el componente, este tipo al ser establecido desencadena una serie
        /// de eventos que quitan o añaden funcionalidad a las barras del componente como lo son las de exportar o importar
        /// entre otras.
        /// </summary>
        public Type TipoBaseControl
        {
            get
            {
                if (ControlDato != null)
                    return (Type)ControlDato.TipoEntidadBase;
                return _tipo_dato;
            }
        }

        /// <summary>
        /// Query actualmente ejecutado sobre la lista (solo para propositos de depuración)
        /// </summary>
        public String Query_Ejecutar { get; set; }

        /// <summary>
        /// Obtiene o estable que tipo de información en específico contendra la TablaGral en caso de que el tipo de entidad manejada por el componente siga de manera
        /// rigida el patrón de la entidad Tabla_gral
        /// </summary>
        public int ClaveTipoTabla
        {
            get { return IdTipoGral; }
            set { IdTipoGral = value; }
        }

        /// <summary>
        /// Propiedad de control privada que almacena el rango del listado actual con el cual se esta llenando el grid de información.
        /// Esta propiedad es utilizada por el datasource del control
        /// </summary>
        public dynamic ListaCtrl
        {
            get
            {
                // Like DatoFiltroPanel, the list lives in the user's session under a key built from
                // the control ID, so it is shared across that user's requests only.
                if (Page.Session["DDG_ListadoEntidad" + ID_COMPONENTE] == null)
                    return null;
                return Page.Session["DDG_ListadoEntidad" + ID_COMPONENTE];
            }
            set
            {
                if (value == null)
                {
                    Page.Session.Remove("DDG_ListadoEntidad" + ID_COMPONENTE);
                    return;
                }
                Page.Session["DDG_ListadoEntidad" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Permite saber o establecer si el componente permitira modificar la información del catalogo actualmente visualizado
        /// mediante la captura de datos
        /// </summary>
        public Boolean PermitirEdicion
        {
            get
            {
                return EdicionMem;
            }
            set
            {
                // The setter writes only into EstatusUI and does not call ConfigurarUI, while the
                // getter reads EdicionMem. A value just set may not be visible until the UI state
                // is recomputed.
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.Modificar] = value;
            }
        }

        /// <summary>
        /// Permite saber o establecer si el componente permitira la importación de información utilizando archivos de tipo excel
        /// </summary>
        public Boolean PermitirImportar
        {
            get
            {
                return BtnImportarDatos.Enabled;
            }
            set
            {
                // This setter and the ones for export and add re-run ConfigurarUI at once, and
                // their getters read the button's Enabled state. A getter therefore reflects the
                // result of the configuration, not the value last assigned.
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.Importar] = value;
                ConfigurarUI();
            }
        }

        /// <summary>
        /// Permite saber o establecer si el componente permitira la exportación de información utilizando archivos de tipo excel
        /// </summary>
        public Boolean PermitirEditarExcel
        {
            get
            {
                return btnEditarExcel.Enabled;
            }
            set
            {
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.ExportarEditar] = value;
                ConfigurarUI();
            }
        }

        /// <summary>
        /// Permite saber o establecer si el componente permitira la captura de nuevos registros en el catalogo actual en vizualización
        /// mediante la captura de datos
        /// </summary>
        public Boolean PermitirAgregar
        {
            get
            {
                return btnNuevo.Enabled;
                
            }
            set
            {
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.Agregar] = value;
                ConfigurarUI();
            }
        }

        /// <summary>
        /// Permite saber si el componente permitira la selección de los registros mostrados.
        /// </summary>
        public Boolean PermiteSeleccionar
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Permite saber o establecer si el componente permitira la eliminación de los registros del catalogo actualmente en visualización
        /// </summary>
        public Boolean PermitirEliminar
        {
            get
            {
                return EliminarMem;
            }
            set
            {
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.Eliminar] = value;
            }
        }

        /// <summary>
        /// Permite establecer el valor de la etiqueta que nos agrupara uno o más componentes de clasificación de registro para que de esta forma solo los
        /// componentes tengan asignada una misma etiqueta sean quienes se vean afectados por las inserciones, modificaciones, eliminaciones, etc...
        /// </summary>
        public string Tag
        {
            get 
            { 
                
                // A null, empty or whitespace tag falls back to "GENERAL", so grids without a tag
                // all fall into that one group.
                string tgVal = (string)this.ViewState["Tag_DG"];
                if (string.IsNullOrWhiteSpace(tgVal))
                    return "GENERAL";
                return tgVal;
            }
            set { this.ViewState["Tag_DG"] = value; }
        }

        /// <summary>
        /// Obtiene o establece el valor de la propiedad Text del control label utilizado por el componente para el manejo de mensajes de error 
        /// al usuario.
        /// </summary>
        public string Error
        {
            get
            {
                return lblError.Text;
            }
            set
            {
                lblError.Text = value;
            }
        }

        /// <summary>
        /// Establece un diccionario de parametros con el cual el componente realizara su rango de filtro, es importante utilizar bien esta propiedad ya que
        /// el limite de parametros es dependiente de que tan complicado es el procedimiento almacenado para que deje de ser procesado.
        /// </summary>
        public Dictionary<string, object> ParametrosFiltroLista
        {
            get
            {
                // This property goes through EdoControl without a null check, so it requires
                // EdoControl to exist.
                return EdoControl.ParametrosConsultaGrid;
            }
            set
            {
                EdoControl.ParametrosConsultaGrid = value;
            }
        }

        /// <summary>
        /// Propiedad que nos permite establecer una entidad madre para que de esta forma los registros del componente se vean limitados al rango
        /// que la entidad madre contiene, de modo que si se tiene por asignada este tipo de entidad, el componente limitara el rango de datos del
        /// origen de datos vinculado de manera automática. Un ejemplo de funcionamiento de esta propiedad es cuando llenamos un combo mediante
        /// una entidad que se le asigno la misma tabla gral que a la entidad master, si se llena el combo mediante el filtro al tipo de la tabla gral
        /// el resultado seria que el combo contendria la misma información que el origen de datos de la entidad madre, pero al asignar la entidad madre
        /// mediante esta propiedad la tabla donde se encuentren los valores a filtrar estaran condicionados por la entidad madre, de este modo el listado
        /// del combo limitaria su rango de datos al que corresponda a el mismo que el seleccionado en el combo de la tabla madre
        /// </summary>
        public Delta_entidad.Base.TipoBase EntidadMaster
        {
            get
            {
                if (this.ViewState["DDG_EntidadMaster" + ID_COMPONENTE] == null)
                    return null;
                return (Delta_entidad.Base.TipoBase)this.ViewState["DDG_EntidadMaster" + ID_COMPONENTE];
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        this.ViewState.Remove("DDG_EntidadMaster" + ID_COMPONENTE);
                    }
                    else
                    {
                        this.ViewState["DDG_EntidadMaster" + ID_COMPONENTE] = value;
                    }

                    // Setting the master with the limpiarEntidades flag on only stores or removes
                    // the value; the grid refresh, the filter list rebuild and the new-record
                    // script are skipped.
                    if (!limpiarEntidades)
                    {
                        // RellenarDefault runs both before and after MostrarGrid, so the defaults
                        // are recomputed from any state the grid refresh leaves behind. Removing
                        // either call can leave ParametrosDef out of step with the new master.
                        RellenarDefault();
                        MostrarGrid(true, null);
                        RellenarDefault();
                        ActualizarListadoFiltros();
                        // The new-record button gets a client script built for this instance: the
                        // function name carries this.ID, and both the encrypted ID and the
                        // encrypted JSON of ParametrosDef are baked in now. The script has to be
                        // rebuilt whenever ParametrosDef changes, which is why it is set here
                        // after the defaults are filled.
                        btnNuevo.OnClientClick = "MostrarEdicion_" + this.ID + "(false,'" + Utilerias.Encriptar(this.ID, ConfigProy.claveKey) + "'" +
                                    ",'','" + Utilerias.Encriptar(Utilerias.SerializarJSon(ParametrosDef), ConfigProy.claveKey) + "'); return false;";
                    }
                }
                catch (Exception er)
                {
                    // A failure while applying the master is reported in lblError and not thrown.
                    // The ViewState value set above stays in place even if the refresh fails.
                    lblError.Text = "No se logro establecer la entidad master=" + Utilerias.getMsgError(er);
                }
            }
        }

        /// <summary>
        /// Establece o obtiene un valor String que representa una lista de claves del padre del componente es utilizado cuando se utiliza la relación de catalogo y catalogo
        /// padre
        /// </summary>
        public string ClavesEnlace
        {
            get
            {
                return HClaves.Value;
            }
            set
            {
                HClaves.Value = value;
            }
        }

        /// <summary>
        /// Permite establecer o saber si el componente mostrara el panel de filtro a los catalogos que manejara
        /// </summary>
        public Boolean MostrarFiltro
        {
            get
            {
                return PermitirFiltros;
            }
            set
            {
                EstatusUI[Enumerados.TIPO_OPERACION_GRID.Filtrar] = value;
            }
        }

        /// <summary>
        /// Estable o devuelve un valor de verdad que indica si el componente actualizara los registros visualizados o no al filtrar los
        /// datos por medio del panel de filtro
        /// </summary>
        public Boolean ActualizarAlFiltrar
        {
            get 
            {
                // When nothing is stored, the default is true, so filtering refreshes the grid
                // unless this is turned off explicitly.
                if (this.ViewState["ActualizarFiltrar" + ID_COMPONENTE] == null)
                    return true;
                return (Boolean)this.ViewState["ActualizarFiltrar" + ID_COMPONENTE];
            }
            set 
            {
                this.ViewState["ActualizarFiltrar" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Estable o devuelve un valor de verdad que indica si el componente visualizara o no el menú contextual del catalogo
        /// </summary>
        public Boolean VisualizarMenuContextual
        {
            get
            {
                // Also true by default while unset.
                if (this.ViewState["MenuContextual" + ID_COMPONENTE] == null)
                    return true;
                return (Boolean)this.ViewState["MenuContextual" + ID_COMPONENTE];
            }
            set
            {
                this.ViewState["MenuContextual" + ID_COMPONENTE] = value;
            }
        }

        /// <summary>
        /// Obtiene o establece una referencia a un objeto de la interfaz de usuario para que al abrir el panel de captura de datos se estableza
        /// automaticamente la propiedad valorSeleccionado del objeto de la intefaz de usuario
        /// </summary>
        public string Referencia
        {
            get;
            set;
        }

        /// <summary>
        /// Obtiene o establece la clave del folio al que se tiene referencia en la propiedad Referencia
        /// </summary>
        public int FolioTablaGral
        {
            get;
            set;
        }

        /// <summary>
        /// Obtiene o establece si los datos contenidos en la botonara del control están activo o no
        /// </summary>
        public bool Activo
        {
            get { return pnlBarra.Enabled; }
            set { pnlBarra.Enabled = value; }
        }

#endregion

        /// <summary>
        /// Obtiene o establece el titulo de la tabla de datos que se esta visualizando por medio de componente
        /// </summary>
        public string Titulo
        {
            get { return lbltitulo.Text; }
            set { lbltitulo.Text = value; }
        }

        /// <summary>
        /// Estable o devuelve el tipo de dato que ocupara el componente para dibujarse asi mismo
        /// </summary>
        public string TipoDato
        {
            get 
            {
                if(_tipo_dato==null)
                    return "";
                return _tipo_dato.Name; 
            }
            set
            {
                try
                {
                    // The name is resolved by creating an instance and reading its runtime type.
                    // If creation fails, the exception is swallowed and the previous type stays in
                    // place.
                    _tipo_dato = Comun.CrearInstancia(value).GetType();
                    // Only the exact type TablasGral marks the grid as dynamic. Setting any other
                    // type resets EsDinamico to false.
                    this.EsDinamico = (_tipo_dato) == typeof(Delta_entidad.EntidadesControl.TablasGral);
                }
                catch {}
            }
        }

        /// <summary>
        /// Permite enlazar el catalogo actual a uno superior que al seleccionar un folio del catalogo padre es este quien filtra los datos de este catalogo
        /// que posteriormente se visualizan
        /// </summary>
        public Delta_grid DeltaPadre
        {
            get
            {
                return _padre;
            }
            set
            {
                // The old parent is cleared first, so assigning null leaves the grid unlinked.
                // Triggers added by an earlier parent are not removed from UPanel.
                _padre=null;
                if (value == null)
                    return;
                // Both the parent's selection change and its row deletion are registered as async
                // triggers, so this grid's UpdatePanel refreshes on either event in the parent
                // grid. Assigning the same parent twice adds duplicate triggers and calls
                // AgregarEnlace twice.
                AsyncPostBackTrigger b = new AsyncPostBackTrigger();
                AsyncPostBackTrigger c = new AsyncPostBackTrigger();
                b.ControlID = value.TablaDatos.ID;
                b.EventName = "SelectedIndexChanged";
                c.ControlID = value.TablaDatos.ID;
                c.EventName = "RowDeleting";
                this.UPanel.Triggers.Add(b);
                this.UPanel.Triggers.Add(c);
                // The field is set before AgregarEnlace, so the parent already sees this grid's
                // DeltaPadre pointing back at it while it registers the link.
                _padre = value;
                value.AgregarEnlace(this);
            }
        }

        /// <summary>
        /// Permite obtener la referencia al UpdatePanel que contiene la interface de usuario utilizada en el componente, este control nos puede ser util en 
        /// caso de que queramos enlazar un catalogo real (derivado de DeltaSqlData) con uno de los controles de lista incorporados en la interface de usuario del componente
        /// </summary>
        public UpdatePanel UPanel { get { return this.UpdatePanel1; } }
        /*
            ******************************
            ******MANEJO DE EVENTOS*******
            ******************************
        */

        protected void btnLimpiaFiltro_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The stored filter is cleared before the entity is recreated. The finally
                    // block then disables the clear button even if resetting the controls fails.
                    DatoFiltroPanel = null;
                    //Obtenemos el tipo base a trabajar
                    ControlDato.CrearEntidad();
                    TablaControles.LimpiarTabla(tbFiltro, ControlDato.Dato,"wfiltro");
                    MostrarGrid(ActualizarAlFiltrar, null);
                    // As after the other reloads, the lists of grid values follow the list now shown.
                    ActualizarListadoFiltros();
                }
                catch (Exception er)
                {
                    lblError.Text = "No se logro limpiar el filtro:" + Utilerias.getMsgError(er);
                }
            }
            finally
            {
                btnLimpiaFiltro.Enabled = DatoFiltroPanel != null;
            }
        }
        protected void btnFiltro_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    //Obtenemos el tipo base a trabajar
                    ControlDato.CrearEntidad();
                    object dato = ControlDato.Dato;

                    //Configuramos la interface de usuario
                    (dato as Delta_entidad.Base.TipoBase).FijarConfiguracionDinamica(ControlDato.InformacionUsers);
                                        
                    //Por medio de la interface de usuario rellenamos los valores indicados
                    TablaControles.RellenarEntidad(tbFiltro, ref dato, "wfiltro");
                    DatoFiltroPanel = (Delta_entidad.Base.TipoBase)dato;
                    // With web configuration on, the user configuration's setting decides whether
                    // the grid refreshes; otherwise ActualizarAlFiltrar decides. ConfiguracionUser
                    // can be null when EdoControl is null.
                    MostrarGrid(AplicarConfiguracionWEB ? ConfiguracionUser.actualizar_al_filtrar : ActualizarAlFiltrar , null);
                    ActualizarListadoFiltros();
                }
                catch (Exception er)
                {
                    lblError.Text = "No se logro aplicar el filtro:" + Utilerias.getMsgError(er);
                }
            }
            finally
            {
                // The clear button is enabled only while a filter is stored, including after a
                // failed attempt that left an older filter in place.
                btnLimpiaFiltro.Enabled = DatoFiltroPanel != null;
            }
        }
    }
}
