/*
 * Loads and binds the grdRegistros grid. It first decides whether to reload the list, which is
 * forced when list caching is off, and sets the filter. Read-only grids are handed off at once.
 * Otherwise it fetches either a general-table list or a typed list, or restores the cached
 * ListaCtrl into ControlDato. It then turns the list into a table, formats and binds the grid, and
 * can select a lone row. On postback it re-registers the clicked row button.
 */
using Delta_control;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using Fenvimex.Estaticos;
using Delta_webrender;
using Delta_webrender.Dynamic;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : WebControl, INamingContainer
    {
        #region "Metodos"

        protected internal void MostrarGrid(bool actualizar = false, TipoBase parametros = null, bool soloActualizarBotones = false)
        {
            bool guardarlistaCache = true;
            // Either the entity attribute or, when web configuration applies, the user setting can
            // turn caching off; the list is then reloaded on every call and never stored in
            // ListaCtrl.
            if ((AtributosEntidad != null && AtributosEntidad.guardarListaEnCache == false) || ((AplicarConfiguracionWEB && ConfiguracionUser.guardar_lista_en_cache == false)))
            {
                actualizar = true;
                guardarlistaCache = false;
            }
            // On the first request only, a new instance of the control's type is filled from
            // ParametrosFiltroLista and becomes the initial filter.
            if (parametros == null && ParametrosFiltroLista != null && !Page.IsPostBack)
            {
                parametros = (TipoBase)Comun.CrearInstancia(TipoBaseControl.FullName);
                Comun.RellenarEntidad(this.ParametrosFiltroLista, parametros);
            }
            if (parametros != null)
            {
                DatoFiltro = parametros;
            }
            // Read-only grids skip all loading, formatting and binding below.
            if (this.EsConsulta)
            {
                this.ConfigurarTablaSoloConsulta();
                return;
            }
            Type tipoCTRL = TipoBaseControl;
            // When reloading, ControlDato's current data is cleared before the new list is
            // fetched.
            if (actualizar == true)
            {
                ControlDato.LimpiarDato();
            }

            // For a general table, the record matching type, folio and reference becomes the
            // current entity, and the grid is formatted as ItemGral.
            if (IdTipoGral > 0)
            {
                TablasGral filtro = new TablasGral
                {
                    id_tipo_gral = IdTipoGral,
                    folio = FolioTablaGral,
                    referencia1 = Referencia
                };
                ControlDato.Obtener(filtro);
                EntidadActual = ControlDato.Dato;
                tipoCTRL = typeof(ItemGral);
                Comun.EjecutarMetodoObjGet(ControlDato, "CargarConfiguracionUser", null, IdTipoGral);
            }

            if (actualizar == true)
            {
                if (IdTipoGral > 0)
                {
                    // With caching off the rows are reloaded all the same; only ListaCtrl keeps no copy.
                    ControlDato.ListaDinamica = ControlDato.ObtenerListadoTablaXML(ParametrosFiltroLista);
                    if (guardarlistaCache)
                        ListaCtrl = ControlDato.ListaDinamica;
                }
                else
                {
                    // With no filter set, a blank instance filled with the master parameters is
                    // passed to ObtenerListado instead.
                    if (DatoFiltro == null)
                        EjecutarMetodo("ObtenerListado", new object[] { this.RellenarParametrosMaster((TipoBase)Comun.CrearInstancia(TipoBaseControl.FullName)), 0 });
                    else
                        EjecutarMetodo("ObtenerListado", new object[] { DatoFiltro, 0 });
                    if (guardarlistaCache)
                        ListaCtrl = ControlDato.Lista;
                }

            }
            else if (EsDinamico == false)
                ControlDato.Lista = ListaCtrl;
            else ControlDato.ListaDinamica = ListaCtrl;

            // The data source comes from whichever list was loaded or restored above, narrowed by
            // the filter panel and the fields to draw.
            grdRegistros.DataSource = ControlDato.ListaATabla(MostrarFiltro, DatoFiltroPanel, TablaControles?.listaCamposDibujar, ParametrosFiltroLista);
            AttEntidad attDatoAdd = Utilerias.ObtenerAtributoPropiedad<AttEntidad>(TipoBaseControl) ?? AtributosEntidad;

            // Keys come from the entity attribute, else empty; dynamic lists are keyed by the Fila
            // column.
            var claves = attDatoAdd != null ? attDatoAdd.keys : "";
            if (EsDinamico)
                claves = "Fila";
            // Null leaves row selection off; it is set only when selection is allowed and the
            // operations do not include SIN_SELECCION.
            Nullable<bool> permiteEditar = null;
            if (PermiteSeleccionar && attDatoAdd.operaciones.Contains(Fenvimex.Estaticos.Enumerados.TIPO_OPERACION_GRID.SIN_SELECCION) == false)
                permiteEditar = PermiteSeleccionar;
            ctrlGrid.AplicarFormatoGrid(this.Page, this.GetType(), tipoCTRL, grdRegistros, claves, Comun.ObtenerValorPropiedad<Cat_tipo_gral>(ControlDato, "InformacionUsers"),
                EdicionMem, EliminarMem, permiteEditar, attDatoAdd.operaciones);
            // Auto-selection is considered only on the first request, on a reload, or on a
            // button-only refresh.
            if (!(Page.IsPostBack || Page.IsCallback) || actualizar || soloActualizarBotones)
            {
                // Example: one bound row, none selected, selection allowed; row 0 is selected,
                // bound, then handled as if clicked, with limpiarEntidades false.
                if (grdRegistros.Rows.Count == 1 && grdRegistros.SelectedIndex < 0 && !soloActualizarBotones && PermiteSeleccionar)
                {
                    limpiarEntidades = false;
                    this.grdRegistros.SelectedIndex = 0;
                    grdRegistros.DataBind();
                    this.grdRegistros_SelectedIndexChanged(this.grdRegistros, null);
                }
                else grdRegistros.DataBind();
            }
            else
                grdRegistros.DataBind();
            if (Page.IsPostBack)
            {
                // The rebind replaces the row button (an image input, posted as name.x) that the page
                // already took for the postback, so its command is raised on the new button instead;
                // also when the list is reloaded, as it always is without list caching.
                string boton = Page.Request.Form.AllKeys.FirstOrDefault(k => k != null && k.StartsWith(grdRegistros.UniqueID + "$") && k.EndsWith(".x"));
                // The last two characters are dropped to get the control ID, so a posted key
                // ending in "$btn.x" becomes one ending in "$btn".
                if (boton != null && Page.FindControl(boton.Substring(0, boton.Length - 2)) is IPostBackEventHandler nuevo)
                    Page.RegisterRequiresRaiseEvent(nuevo);
            }
        }

        #endregion

    }
}
