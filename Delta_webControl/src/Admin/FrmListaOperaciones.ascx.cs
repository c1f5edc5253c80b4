/*
 * Follows the same pattern for the operations list: the base class adds the markup, and
 * dlTipoDatos is then looked up. On load, the decrypted "tag" value yields global states that must
 * allow the operations action. Unlike the filters control, it sets no add or delete rights, and a
 * positive decrypted "cl" value narrows the grid by id_operacion.
 */
using System;
using System.Collections.Generic;
using Fenvimex.Clases;
using System.Collections;

namespace Delta_webControl.Admin
{
    public class FrmListaOperaciones : BaseUserControl
    {
        internal DynamicData.Delta_grid dlTipoDatos;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            dlTipoDatos = this.FindControl("dlTipoDatos") as DynamicData.Delta_grid;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string tag = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "tag"), ConfigProy.claveKey);
                Hashtable EstadosGlobales = DynamicData.Delta_grid.ObtenerEstadosGlobales(this.Page, tag);
                if (!DynamicData.Delta_grid.ObtenerEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.UrActionOPERACIONES, EstadosGlobales))
                {
                    Controls.Clear();
                    Dispose();
                    // Caught below, so the user sees this text through Response.Write.
                    throw new Exception("No tiene permiso para acceder a esta pagina");
                }
                int id_operacion = Comun.Convertir<int>(Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "cl"), ConfigProy.claveKey));
                if (id_operacion > 0)
                {
                    dlTipoDatos.ParametrosFiltroLista = new Dictionary<string, object>();
                    dlTipoDatos.ParametrosFiltroLista["id_operacion"] = id_operacion;
                }
            }
            catch (Exception ex)
            {
                Response.Write("No se logro cargar la página:" + Utilerias.getMsgError(ex));
            }
        }
    }
}
