/*
 * Sets up a grid that lists data types, based on page-wide permissions. The encrypted "tag"
 * request value selects a set of global permission states. Those states decide whether the page
 * opens at all and whether the grid allows adding, editing and deleting. An encrypted "cl" value,
 * when positive, filters the list by column id. Any failure is written to the response instead of
 * escaping.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_webControl.DynamicData;
using Delta_webrender;

namespace Delta_webControl.Admin
{
    public class FrmListaTipos : BaseUserControl
    {
        internal Delta_grid dlTipoDatos;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Looked up after base initialization, when the control tree exists.
            dlTipoDatos = this.FindControl("dlTipoDatos") as Delta_grid;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string tag = Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "tag"), ConfigProy.claveKey);
                Hashtable p_globales = Delta_grid.ObtenerEstadosGlobales(Page, tag);
                if (!Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.PERMITIR_ACCESO, p_globales))
                {
                    // Without access, the control's children are removed and the control is
                    // disposed before throwing, so the grid does not render; the catch below
                    // writes the message to the response.
                    this.Controls.Clear();
                    this.Dispose();
                    throw new Exception("No tiene permiso para acceder a esta pagina");
                }
                else
                {
                    dlTipoDatos.PermitirAgregar = Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.PERMITIR_INSERCION, p_globales);
                    dlTipoDatos.PermitirEdicion = Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.PERMITIR_EDICION, p_globales);
                    dlTipoDatos.PermitirEliminar = Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.PERMITIR_ELIMINACION, p_globales);
                }

                //obtener valor del id de la columna a filtrar
                int id_columna = Fenvimex.Clases.Comun.Convertir<int>(Fenvimex.Clases.Utilerias.DesEncriptar(Fenvimex.Clases.Utilerias.ObtenerValorGET(Page, "cl"), ConfigProy.claveKey));
                // A value of zero or less leaves the list unfiltered.
                if (id_columna > 0)
                {
                    dlTipoDatos.ParametrosFiltroLista = new Dictionary<string, object>();
                    dlTipoDatos.ParametrosFiltroLista["id_tipo_columna"] = id_columna;
                }
            }
            catch (Exception ex)
            {

                Response.Write("No se logro cargar la página:" + Fenvimex.Clases.Utilerias.getMsgError(ex));
            }
        }
    }
}
