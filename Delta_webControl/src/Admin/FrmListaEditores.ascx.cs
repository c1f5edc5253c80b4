/*
 * Admin user control with one grid of editors. It checks the page permission and then sets the
 * grid's add, edit and delete rights from the permission table found through the encrypted "tag"
 * page id. A missing page permission clears the control and writes an error message instead. An
 * encrypted "cl" value can limit the list to one editor id.
 */
using System;
using System.Web.Security;
using System.Web;
using Delta_webControl.DynamicData;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex.Clases;

namespace Delta_webControl.Admin
{
    public class FrmListaEditores : BaseUserControl
    {
        internal Delta_webControl.DynamicData.Delta_grid dlEditores;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.dlEditores = this.FindControl("dlEditores") as Delta_webControl.DynamicData.Delta_grid;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string id_pagina = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "tag"), ConfigProy.claveKey);
                System.Collections.Hashtable estadosPermisos = Delta_grid.ObtenerEstadosGlobales(this.Page, id_pagina);
                // Without page permission, the control's contents are cleared and an exception is
                // thrown, which the catch turns into a written message.
                if (!Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA, estadosPermisos))
                {
                    this.Controls.Clear();
                    this.Dispose();
                    throw new Exception("No tiene permiso para acceder a esta pagina");
                }
                this.dlEditores.PermitirAgregar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_AGREGAR, estadosPermisos);
                this.dlEditores.PermitirEdicion = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_EDITAR, estadosPermisos);
                this.dlEditores.PermitirEliminar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_BORRAR, estadosPermisos);

                // "cl" is decrypted with the same key pair as "tag" before it is converted to an
                // int.
                int id_editor = Comun.Convertir<int>( Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "cl"),ConfigProy.claveKey));
                // Only a positive id filters the list; 0 or a negative value leaves the full
                // editor list.
                if (id_editor > 0)
                {
                    this.dlEditores.ParametrosFiltroLista = new System.Collections.Generic.Dictionary<string, object>();
                    this.dlEditores.ParametrosFiltroLista["id_editor"] = id_editor;
                }
            }
            catch (Exception ex)
            {
                Response.Write("No se logro cargar la página:" + Utilerias.getMsgError(ex));
            }
        }
    }
}
