/*
 * An admin user control that shows a filter-list grid only to users with the right global
 * permissions. The base class first loads and adds the control's markup, then dlTipoDatos is
 * looked up among the added controls. On load, the decrypted "tag" query value yields the global
 * states, which must allow the filters action; they also set the grid's add and delete rights, and
 * a positive decrypted "cl" value narrows the list to one filter field.
 */
using System;
using System.Collections.Generic;
using Fenvimex.Clases;
using System.Collections;

namespace Delta_webControl.Admin
{
    public class FrmListaFiltros : BaseUserControl
    {
        internal DynamicData.Delta_grid dlTipoDatos;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Runs after the base call so that the grid from the loaded markup is already among
            // the child controls when it is looked up.
            dlTipoDatos = this.FindControl("dlTipoDatos") as DynamicData.Delta_grid;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string tag = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "tag"), ConfigProy.claveKey);
                Hashtable EstadosGlobales = DynamicData.Delta_grid.ObtenerEstadosGlobales(this.Page, tag);
                if (!DynamicData.Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.UrActionFILTROS, EstadosGlobales))
                {
                    Controls.Clear();
                    Dispose();
                    // Thrown inside the try, so the catch below writes this denial message to the
                    // response in place of the grid.
                    throw new Exception("No tiene permiso para acceder a esta pagina");
                }
                dlTipoDatos.PermitirAgregar = DynamicData.Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.FILTROS_ACTION_PERMITIR_ADD, EstadosGlobales);
                dlTipoDatos.PermitirEliminar = DynamicData.Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.FILTROS_ACTION_PERMITIR_DELETE, EstadosGlobales);
                int id_cat_filtro_campo = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "cl"), ConfigProy.claveKey));
                // A value of zero or less leaves ParametrosFiltroLista as it was; a positive id is
                // stored under the key "id_cat_filtro_campo".
                if (id_cat_filtro_campo > 0)
                {

                    dlTipoDatos.ParametrosFiltroLista = new Dictionary<string, object>();
                    dlTipoDatos.ParametrosFiltroLista["id_cat_filtro_campo"] = id_cat_filtro_campo;
                }
            }
            catch (Exception ex)
            {
                Response.Write("No se logro cargar la página:" + Utilerias.getMsgError(ex));
            }
        }
    }
}
